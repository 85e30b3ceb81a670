/*
 * Builds scenes by hand and checks the game's scripts against the frame loop in World, where each
 * Step is 0.02 s of game time. The constructor empties the static world and rebuilds the boot
 * objects, so each test starts from the Menu scene with the drone ready to play on the first step.
 * Helpers build a bubble, a DirtyBoi level, orbs, dirt pieces and a dialogue panel as their scenes
 * would hold them, and tests then drive them with pointer calls and counted steps. Most checks
 * rely on destroyed objects comparing equal to null and on Animator.GetBool reporting any
 * parameter that has been set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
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
    private readonly PointerEventData pointer = new PointerEventData();

    public GameTests()
    {
        // Without this, objects, colliders still marked as touching, and loaded scenes from an
        // earlier test would carry over, because World and SceneManager keep them in static
        // fields.
        World.Clear();
        GameObject boot = new GameObject { tag = "Loader" };
        // The boot object is active, so AddComponent runs Loader's Awake here, before Black is
        // assigned; that Awake is why Menu is already loaded before any step.
        loader = boot.AddComponent<Loader>();
        loader.Black = boot.AddComponent<Image>();
        sounds = boot.AddComponent<SoundManager>();
        sounds.drone = boot.AddComponent<AudioSource>();
        sounds.bubbleStretching = boot.AddComponent<AudioSource>();
        sounds.bubblePopping = boot.AddComponent<AudioSource>();
        sounds.bubbleMeeting = boot.AddComponent<AudioSource>();
        sounds.bigBubblePopping = boot.AddComponent<AudioSource>();
    }

    // A fade of 1 s takes 51 steps of 0.02 s, as the sum of floats runs.
    [Fact]
    public void LoaderFadesThroughTheScenesInOrder()
    {
        // No step has run yet: Menu comes from Loader's Awake alone.
        Assert.Equal(new[] { "Menu" }, SceneManager.loaded);
        loader.LoadStart();
        World.Step(25);
        // 25 steps are 0.5 s, halfway through the 1 s fade to black, so alpha is near 0.5.
        Assert.InRange(loader.Black.color.a, 0.4f, 0.6f);
        Assert.Equal(new[] { "Menu" }, SceneManager.loaded);
        World.Step(26);
        Assert.Equal(new[] { "Dialogue 1" }, SceneManager.loaded);
        World.Step(51);
        // The 51 steps after the switch fade the black back to clear.
        Assert.Equal(0f, loader.Black.color.a);

        string[] next = { "Level 1", "Dialogue 2", "Level 2", "Dialogue 3", "Level 3", "Dialogue 4", "Level 4", "Dialogue 5", "Level 5", "Ending" };
        for (int i = 0; i < next.Length; i++)
        {
            // The drone plays until "Dialogue 5" (i = 7) is loaded.
            Assert.Equal(i <= 7, sounds.drone.isPlaying);
            loader.LoadNext();
            World.Step(51);
            // Only one scene is loaded at a time, so each step forward unloads the one before.
            Assert.Equal(new[] { next[i] }, SceneManager.loaded);
        }
    }

    [Fact]
    public void MenuBubbleClickStartsTheGameOnce()
    {
        Animator bubAnimator = new GameObject().AddComponent<Animator>();
        GameObject menu = new GameObject();
        Animator animator = menu.AddComponent<Animator>();
        MenuBubble menuBubble = menu.AddComponent<MenuBubble>();
        menuBubble.bubAnimator = bubAnimator;
        menuBubble.OnPointerClick(pointer);
        // GetBool is true once a trigger is set, so these checks show that the click fired both
        // animations and the pop sound.
        Assert.True(animator.GetBool("Pop") && bubAnimator.GetBool("WakeUp") && sounds.bigBubblePopping.isPlaying);
        // 102 steps are two 51-step fades.
        World.Step(102);
        Assert.Equal(new[] { "Dialogue 1" }, SceneManager.loaded);

        // A second click starts nothing more: the black stays clear.
        menuBubble.OnPointerClick(pointer);
        World.Step(10);
        // A second start would have begun a fade to black and raised the alpha within these 10
        // steps.
        Assert.Equal(0f, loader.Black.color.a);
    }

    // The bubble at the bottom of a level, at its scene scale 0.2.
    private static MainBubble Bubble()
    {
        GameObject bubble = new GameObject();
        // Overlap treats localScale as a box size, so a bubble at y 0 with scale 0.2 reaches
        // DirtyBoi (scale 1 at y 3) only when it is above y 2.4, since (0.2 + 1) / 2 = 0.6.
        bubble.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        bubble.AddComponent<Animator>();
        bubble.AddComponent<Collider2D>();
        return bubble.AddComponent<MainBubble>();
    }

    // Waits for the bubble to grow in, presses it for a step, releases it and lets it fly.
    private void Shoot(MainBubble bubble)
    {
        // 100 steps are well past the 23-step grow-in, so the press counts.
        World.Step(100);
        bubble.OnPointerDown(pointer);
        // One step of holding leaves the scale near 0.2, so the collision bounds above still hold.
        World.Step(1);
        bubble.OnPointerUp(pointer);
        World.Step(20);
    }

    // Grow-in takes 23 steps, inflating 0.2 to 0.5 about 100.
    [Fact]
    public void BubbleGrowsInflatesWhileHeldAndLaunchesOnRelease()
    {
        MainBubble bubble = Bubble();
        World.Step(23);
        Assert.Equal(0.2f, bubble.transform.localScale.x);
        bubble.OnPointerDown(pointer);
        World.Step(150);
        // The scale stops near 0.5 even when the hold lasts longer.
        Assert.InRange(bubble.transform.localScale.x, 0.5f, 0.503f);
        Assert.True(sounds.bubbleStretching.isPlaying);
        bubble.OnPointerUp(pointer);
        World.Step(10);
        Assert.False(sounds.bubbleStretching.isPlaying);
        // 10 steps are 0.2 s of flight at 2 units, so the bubble rises 10 units a second.
        Assert.Equal(2f, bubble.transform.position.y, 3);

        // Unhit, it is back at its start after 5 s of flight.
        World.Step(240);
        // After 250 steps, which is 5 s, the bubble is near y 50 and has not yet been reset.
        Assert.True(bubble.transform.position.y > 49);
        World.Step(1);
        Assert.Equal(0f, bubble.transform.position.y);
    }

    [Fact]
    public void BubbleReleasedBeforeItHasGrownLaunchesNothing()
    {
        MainBubble bubble = Bubble();
        // The press comes before the 23-step grow-in ends, so it is ignored.
        bubble.OnPointerDown(pointer);
        World.Step(10);
        bubble.OnPointerUp(pointer);
        World.Step(30);
        Assert.Equal(0f, bubble.transform.position.y);
        Assert.False(sounds.bubbleStretching.isPlaying);
    }

    // A dirt piece as DirtyBoi holds it.
    private static Dirt Piece()
    {
        GameObject piece = new GameObject();
        piece.AddComponent<SpriteRenderer>();
        piece.AddComponent<Animator>();
        return piece.AddComponent<Dirt>();
    }

    // DirtyBoi with three dirt pieces, above the bubble.
    private static DirtyBoi Level()
    {
        GameObject boi = new GameObject { tag = "DirtyBoi" };
        boi.transform.position = new Vector3(0, 3, 0);
        boi.AddComponent<Collider2D>();
        // DirtyBoi is added to an inactive object so its Awake waits until dirt is assigned;
        // SetActive(true) then wakes it with its pieces in place.
        boi.SetActive(false);
        DirtyBoi dirtyBoi = boi.AddComponent<DirtyBoi>();
        dirtyBoi.dirt = new[] { Piece(), Piece(), Piece() };
        boi.SetActive(true);
        return dirtyBoi;
    }

    [Fact]
    public void BubbleHittingDirtyBoiCleansPopsAndRespawns()
    {
        MainBubble bubble = Bubble();
        DirtyBoi dirtyBoi = Level();
        Shoot(bubble);
        // One plain shot removes the last piece first and leaves the one before it.
        Assert.True(dirtyBoi.dirt[2] == null && dirtyBoi.dirt[1] != null);
        Assert.True(sounds.bubblePopping.isPlaying && bubble.GetComponent<Animator>().GetBool("DoPop"));

        // It respawns 1.5 s (76 steps) after popping, 8 steps into those 20.
        World.Step(60);
        // 60 steps after the shot, the popped bubble has not yet respawned and is still away from
        // its start.
        Assert.True(bubble.transform.position.y > 2);
        World.Step(10);
        Assert.Equal(0f, bubble.transform.position.y);

        Shoot(bubble);
        Shoot(bubble);
        // Three shots clear all three pieces.
        Assert.DoesNotContain(dirtyBoi.dirt, piece => piece != null);
        World.Step(51);
        // The loader was never moved past Menu in this world, so ending the level brings in the
        // scene after Menu.
        Assert.Equal(new[] { "Dialogue 1" }, SceneManager.loaded);
    }

    [Fact]
    public void DirtyBoiSkipsDestroyedPiecesAndEndsWithPowerLeftOver()
    {
        DirtyBoi dirtyBoi = Level();
        Dirt[] dirt = dirtyBoi.dirt;
        Object.Destroy(dirt[2].gameObject);
        // Piece 2 is already destroyed, so a hit of 1 passes over it and removes piece 1.
        dirtyBoi.Hit(1);
        Assert.True(dirt[1] == null && dirt[0] != null);
        // A hit of 3 with one piece left uses up more power than it needs and still ends the
        // level.
        dirtyBoi.Hit(3);
        Assert.True(dirt[0] == null);
        World.Step(51);
        Assert.Equal(new[] { "Dialogue 1" }, SceneManager.loaded);

        // An empty first entry is no dirt left: removing the last live piece above it ends the level.
        dirtyBoi = Level();
        Object.Destroy(dirtyBoi.dirt[0].gameObject);
        dirtyBoi.Hit(2);
        World.Step(51);
        // The first level already moved the loader to Dialogue 1, so this second level ending
        // moves on to Level 1.
        Assert.Equal(new[] { "Level 1" }, SceneManager.loaded);
    }

    // An orb in the bubble's path, below DirtyBoi.
    private static OrbScript Orb(int value)
    {
        GameObject orb = new GameObject { tag = "Orb" };
        // At y 1.5 with scale 1, the orb overlaps a bubble of scale 0.2 that is between y 0.9 and
        // 2.1, which a rising bubble passes through before it reaches DirtyBoi.
        orb.transform.position = new Vector3(0, 1.5f, 0);
        orb.AddComponent<Collider2D>();
        OrbScript orbScript = orb.AddComponent<OrbScript>();
        orbScript.value = value;
        return orbScript;
    }

    [Fact]
    public void PositiveOrbRaisesThePowerAndExplodes()
    {
        MainBubble bubble = Bubble();
        DirtyBoi dirtyBoi = Level();
        OrbScript orb = Orb(1);
        Shoot(bubble);
        Assert.True(orb == null);
        // With the orb of value 1, one shot removes two pieces, where a plain shot removes one.
        Assert.True(dirtyBoi.dirt[2] == null && dirtyBoi.dirt[1] == null && dirtyBoi.dirt[0] != null);
    }

    [Fact]
    public void NegativeOrbPopsAWeakBubbleThatThenIgnoresOrbs()
    {
        MainBubble bubble = Bubble();
        DirtyBoi dirtyBoi = Level();
        OrbScript first = Orb(-1);
        OrbScript second = Orb(-1);
        Shoot(bubble);
        Assert.True(sounds.bubbleMeeting.isPlaying && sounds.bubblePopping.isPlaying);
        // Both orbs sit at the same spot and start to overlap the bubble in the same frame, yet
        // only the first is used up.
        Assert.True(first == null && second != null);
        // The popped bubble never reaches DirtyBoi, so all its pieces remain.
        Assert.DoesNotContain(dirtyBoi.dirt, piece => piece == null);
    }

    [Fact]
    public void DirtFadesWithItsLifeAndIsCleanAtZero()
    {
        Dirt dirt = Piece();
        World.Step();
        // GetFloat throws for a parameter that was never set, so this also shows that Offset is
        // set by the first step.
        Assert.InRange(dirt.GetComponent<Animator>().GetFloat("Offset"), 0f, 1f);
        Assert.False(dirt.Clean(75));
        // After 75 is cleaned, alpha 0.25 is what remains of a full alpha of 1.
        Assert.Equal(0.25f, dirt.GetComponent<SpriteRenderer>().color.a);
        Assert.True(dirt.Clean(50));
        Assert.Equal(0f, dirt.GetComponent<SpriteRenderer>().color.a);
    }

    // A dialogue canvas: the panel, with its Image and FadePanel, and a text under it.
    private static FadePanel Panel()
    {
        GameObject canvas = new GameObject();
        GameObject panel = new GameObject();
        GameObject text = new GameObject();
        // SetParent links canvas, panel and text, so GetComponentsInChildren on the canvas reaches
        // the text two levels below.
        panel.transform.SetParent(canvas.transform);
        text.transform.SetParent(panel.transform);
        panel.AddComponent<Image>();
        text.AddComponent<TextMeshProUGUI>();
        FadePanel fadePanel = panel.AddComponent<FadePanel>();
        fadePanel.canvas = canvas.AddComponent<Canvas>();
        // One step runs the panel's Start.
        World.Step();
        return fadePanel;
    }

    private static void AssertShown(FadePanel panel, bool shown)
    {
        float alpha = shown ? 1f : 0f;
        Assert.Equal(shown, panel.canvas.gameObject.activeSelf);
        Assert.Equal(alpha, panel.GetComponent<Image>().color.a);
        // The search starts at the canvas and walks down, so the text's component is the only one
        // found.
        Assert.Equal(alpha, panel.canvas.GetComponentsInChildren<TextMeshProUGUI>()[0].color.a);
    }

    [Fact]
    public void FadePanelFadesOutAndInAndSwapsSprites()
    {
        FadePanel panel = Panel();
        panel.FadeOut();
        World.Step(51);
        AssertShown(panel, false);
        panel.FadeIn();
        World.Step(51);
        AssertShown(panel, true);

        panel.characterPanel = new Sprite();
        panel.playerPanel = new Sprite();
        panel.SetCharacterPanel();
        Assert.Same(panel.characterPanel, panel.GetComponent<Image>().sprite);
        panel.SetPlayerPanel();
        Assert.Same(panel.playerPanel, panel.GetComponent<Image>().sprite);
    }

    [Fact]
    public void FadeInDuringFadeOutLeavesThePanelShown()
    {
        FadePanel panel = Panel();
        panel.FadeOut();
        World.Step(25);
        // FadeIn starts while FadeOut is still running at alpha near 0.5.
        panel.FadeIn();
        World.Step(51);
        AssertShown(panel, true);
    }

    // 7 s sad take 351 steps, 5 s of cry 251.
    [Fact]
    public void EndingCriesThanksAndSleeps()
    {
        GameObject bub = new GameObject();
        // Inactive until its fields are set, so Ending's Awake sees them.
        bub.SetActive(false);
        Animator animator = bub.AddComponent<Animator>();
        Ending ending = bub.AddComponent<Ending>();
        ending.bubbleAnimator = new GameObject().AddComponent<Animator>();
        ending.thanksBox = new GameObject().AddComponent<Image>();
        ending.thanksText = new GameObject().AddComponent<TextMeshProUGUI>();
        bub.SetActive(true);
        World.Step(340);
        Assert.False(animator.GetBool("Cry"));
        World.Step(11);
        // The cry begins between steps 340 and 351, matching the 351 steps of 7 s.
        Assert.True(animator.GetBool("Cry"));

        // No thanks before halfway through the cry, then they fade in.
        World.Step(120);
        // 120 steps into the cry is 2.4 s, still short of half the 5 s.
        Assert.Equal(0f, ending.thanksBox.color.a);
        World.Step(100);
        // By 220 steps into the cry, 4.4 s, the thanks have fully faded in.
        Assert.True(ending.thanksBox.color.a == 1 && ending.thanksText.color.a == 1);
        Assert.False(animator.GetBool("Sleep"));
        World.Step(32);
        // At 252 steps the 5 s cry, 251 steps, is over.
        Assert.True(animator.GetBool("Sleep") && ending.bubbleAnimator.GetBool("Create"));

        World.Step(51);
        // The thanks then fade out over one more 1 s fade.
        Assert.InRange(ending.thanksBox.color.a, 0f, 0.001f);
        Assert.InRange(ending.thanksText.color.a, 0f, 0.001f);
    }
}
