using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in's world is static: the tests run one at a time, each from an empty world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds what the scenes would hold, from an empty world with the boot scene's Loader and
/// SoundManager, and lets the stand-in's loop run the game's scripts.
/// </summary>
public class GameTests
{
    private readonly Loader loader;
    private readonly SoundManager sounds;

    public GameTests()
    {
        World.Clear();
        GameObject boot = new GameObject { tag = "Loader" };
        loader = boot.AddComponent<Loader>();
        loader.Black = boot.AddComponent<Image>();
        sounds = boot.AddComponent<SoundManager>();
        sounds.drone = boot.AddComponent<AudioSource>();
        sounds.bubbleStretching = boot.AddComponent<AudioSource>();
        sounds.bubblePopping = boot.AddComponent<AudioSource>();
        sounds.bubbleMeeting = boot.AddComponent<AudioSource>();
        sounds.bigBubblePopping = boot.AddComponent<AudioSource>();
    }

    // Job 1: scene sequence. A fade of 1 s takes 51 steps of 0.02 s, as the sum of floats runs.
    [Fact]
    public void LoaderFadesThroughTheScenesInOrder()
    {
        Assert.Equal(new[] { "Menu" }, SceneManager.loaded);
        loader.LoadStart();
        World.Step(25);
        Assert.InRange(loader.Black.color.a, 0.4f, 0.6f);
        Assert.Equal(new[] { "Menu" }, SceneManager.loaded);
        World.Step(26);
        Assert.Equal(new[] { "Dialogue 1" }, SceneManager.loaded);
        World.Step(51);
        Assert.Equal(0f, loader.Black.color.a);

        string[] next = { "Level 1", "Dialogue 2", "Level 2", "Dialogue 3", "Level 3", "Dialogue 4", "Level 4", "Dialogue 5", "Level 5", "Ending" };
        for (int i = 0; i < next.Length; i++)
        {
            // The drone plays until "Dialogue 5" (i = 7) is loaded.
            Assert.Equal(i <= 7, sounds.drone.isPlaying);
            loader.LoadNext();
            World.Step(51);
            Assert.Equal(new[] { next[i] }, SceneManager.loaded);
        }
    }
}
