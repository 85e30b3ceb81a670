// Plays Unity's part for one run of the game, building only what the scenes would hold,
// from boot through the menu, the first dialogue and the first level, until "Dialogue 2" is loaded.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

PointerEventData pointer = new PointerEventData();

// Boot: the Loader with its Black, and the SoundManager with its AudioSources. Loader's Awake loads Menu.
GameObject boot = new GameObject { tag = "Loader" };
Loader loader = boot.AddComponent<Loader>();
loader.Black = boot.AddComponent<Image>();
SoundManager sounds = boot.AddComponent<SoundManager>();
sounds.drone = boot.AddComponent<AudioSource>();
sounds.bubbleStretching = boot.AddComponent<AudioSource>();
sounds.bubblePopping = boot.AddComponent<AudioSource>();
sounds.bubbleMeeting = boot.AddComponent<AudioSource>();
sounds.bigBubblePopping = boot.AddComponent<AudioSource>();
RunUntil("Menu");

// Menu: the menu bubble is clicked once.
GameObject menu = new GameObject();
menu.AddComponent<Animator>();
MenuBubble menuBubble = menu.AddComponent<MenuBubble>();
menuBubble.bubAnimator = new GameObject().AddComponent<Animator>();
menuBubble.OnPointerClick(pointer);
RunUntil("Dialogue 1");

// Dialogue 1: its content moves on when the dialogue is done.
loader.LoadNext();
RunUntil("Level 1");

// Level 1: DirtyBoi with three dirt pieces, an orb of value 1 in the bubble's path, the bubble below.
GameObject boi = new GameObject { tag = "DirtyBoi" };
boi.transform.position = new Vector3(0, 3, 0);
boi.AddComponent<Collider2D>();
boi.SetActive(false);
DirtyBoi dirtyBoi = boi.AddComponent<DirtyBoi>();
dirtyBoi.dirt = new Dirt[3];
for (int i = 0; i < dirtyBoi.dirt.Length; i++)
{
    GameObject piece = new GameObject();
    piece.AddComponent<SpriteRenderer>();
    piece.AddComponent<Animator>();
    dirtyBoi.dirt[i] = piece.AddComponent<Dirt>();
}
boi.SetActive(true);

GameObject orb = new GameObject { tag = "Orb" };
orb.transform.position = new Vector3(0, 1.5f, 0);
orb.AddComponent<Collider2D>();
orb.AddComponent<OrbScript>().value = 1;

GameObject bubbleObject = new GameObject();
bubbleObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
bubbleObject.AddComponent<Animator>();
bubbleObject.AddComponent<Collider2D>();
MainBubble bubble = bubbleObject.AddComponent<MainBubble>();

// The bubble grows in, then is pressed, held and released, again after each pop and respawn.
World.Step(30);
for (int shot = 0; shot < 10 && !SceneManager.loaded.Contains("Dialogue 2"); shot++)
{
    bubble.OnPointerDown(pointer);
    World.Step(30);
    bubble.OnPointerUp(pointer);
    World.Step(130);
}
RunUntil("Dialogue 2");

// Runs frames until the scene is loaded; the run fails when a minute of the game passes without it.
void RunUntil(string scene)
{
    for (int frame = 0; !SceneManager.loaded.Contains(scene); frame++)
    {
        if (frame == 3000)
        {
            Console.WriteLine("Scene not reached: " + scene);
            Environment.Exit(1);
        }
        World.Step();
    }
    Console.WriteLine("Scene loaded: " + scene);
}
