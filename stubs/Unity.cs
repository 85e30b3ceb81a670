// Stands in for the Unity engine, which cannot run here; it is no part of the game. It holds only
// what the scripts, the example and the tests call, and plays the engine's part plainly: a world of
// objects that World.Step() runs a frame at a time, calling the scripts' own methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Time
    {
        // One fixed step a frame: FixedUpdate and Update see the same length.
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class Object
    {
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        public static void Destroy(Object obj) => obj.destroyed = true;

        // A destroyed object compares equal to null, as the engine's do.
        public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public class GameObject : Object
    {
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
        {
            transform = new Transform { gameObject = this };
            World.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        // Awake runs when a component is added to an active object, or when its object is activated.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeSelf)
            {
                (component as MonoBehaviour)?.Wake();
            }
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => behaviour.Wake());
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindWithTag(string tag) => World.objects.FirstOrDefault(o => o.activeSelf && !o.destroyed && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        internal override bool Gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // The object's own components and those of everything under it.
        public T[] GetComponentsInChildren<T>() => transform.Below().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        private readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent) => parent.children.Add(this);

        internal IEnumerable<Transform> Below() => children.SelectMany(child => child.Below()).Prepend(this);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake;
        internal bool started;
        internal readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Runs to the first yield at once; World.Step resumes it once a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        public void StopAllCoroutines() => coroutines.Clear();

        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
        }

        // The engine finds Awake, Start, FixedUpdate, Update and OnTriggerEnter2D by name, private or not.
        internal void Send(string message, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public void SetTrigger(string name) => parameters[name] = 1f;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.ContainsKey(name);
        public float GetFloat(string name) => parameters[name];
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Component
    {
    }

    public class Collider2D : Component
    {
    }

    // Only MenuBubble's unused delay builds one; nothing here waits on it.
    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    // The host's part of the engine: the world of objects and its frame loop.
    public static class World
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Empties the world and its scenes, so that a run starts afresh.
        public static void Clear()
        {
            objects.Clear();
            touching.Clear();
            SceneManager.loaded.Clear();
        }

        public static void Step(int frames = 1)
        {
            for (int frame = 0; frame < frames; frame++)
            {
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                Send("FixedUpdate");
                Collide();
                Send("Update");
                foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                {
                    behaviour.coroutines.RemoveAll(routine => !routine.MoveNext());
                }
            }
        }

        private static T[] Live<T>() => objects.Where(o => o.activeSelf && !o.destroyed).SelectMany(o => o.components.OfType<T>()).ToArray();

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
            {
                behaviour.Send(message);
            }
        }

        // Two colliders that start to overlap, as boxes from position and localScale, trigger both.
        private static void Collide()
        {
            Collider2D[] colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    (Collider2D, Collider2D) pair = (colliders[i], colliders[j]);
                    if (!Overlap(colliders[i].transform, colliders[j].transform))
                    {
                        touching.Remove(pair);
                    }
                    else if (touching.Add(pair))
                    {
                        Trigger(colliders[i], colliders[j]);
                        Trigger(colliders[j], colliders[i]);
                    }
                }
            }
        }

        private static bool Overlap(Transform a, Transform b) =>
            Math.Abs(a.position.x - b.position.x) * 2 < a.localScale.x + b.localScale.x &&
            Math.Abs(a.position.y - b.position.y) * 2 < a.localScale.y + b.localScale.y;

        private static void Trigger(Collider2D collider, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in collider.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Send("OnTriggerEnter2D", other);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive
    }

    // Scenes are names here: what they hold is built by the host.
    public static class SceneManager
    {
        public static readonly HashSet<string> loaded = new HashSet<string>();

        public static void LoadScene(string name, LoadSceneMode mode) => loaded.Add(name);
        public static void UnloadSceneAsync(string name) => loaded.Remove(name);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

// MenuBubble names this namespace and uses nothing from it.
namespace UnityEngine.Rendering
{
}
