/*
 * Plays level endings, triggers, respawns, player spawning, camera follow and subtitles on the
 * Engine test host. The tests check saved progress in PlayerPrefs, the loaded level, drawn GUI
 * text and object state. Build supplies unit boxes, a tagged player and a button click on top of
 * the shared Scenes helpers. Each test builds its scene, then lets time pass with Engine.Frame or
 * Engine.Run. Timed events are bracketed by two runs, one just short of the expected moment and
 * one just past it. Engine state is static, so each test resets it and the assembly attribute
 * stops tests running in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Build;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Scene pieces the tests share, laid out as a designer would.</summary>
static class Build
{
    /// <summary>
    /// A one-unit Scenes.Box whose collider is a trigger only when asked, so the same helper makes
    /// both solid props and trigger volumes.
    /// </summary>
    public static GameObject Box(string name, Vector3 at, bool trigger = false, string tag = "Untagged")
    {
        var g = Scenes.Box(name, at, Vector3.one, tag);
        g.GetComponent<Collider>().isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Tagged "Player" so tag checks match it. Tests carry it into trigger boxes with
    /// CharacterController.Move rather than by setting its position.
    /// </summary>
    public static CharacterController Player(Vector3 at)
    {
        var g = new GameObject("Player") { tag = "Player" };
        g.transform.position = at;
        return g.AddComponent<CharacterController>();
    }

    /// <summary>
    /// Created inactive, so a test can see a script switch it on.
    /// </summary>
    public static GameObject Hidden(string name) { var g = new GameObject(name); g.SetActive(false); return g; }
    /// <summary>
    /// Matches exact text in Engine.Gui; texture draws are matched by texture name, so Tex("fade")
    /// is found as "fade".
    /// </summary>
    public static bool Drawn(string text) => Engine.Gui.Any(g => g.Text == text);

    /// <summary>Clicks the immediate-mode button with this text, then runs a frame to draw what follows.</summary>
    public static void Click(string text)
    {
        // Last takes the latest-drawn button with that text and throws if there is none, so a
        // missing button fails here. The click lands on the rect's centre: a rect at x 100 with
        // width 200 is clicked at x 200.
        var r = Engine.Gui.Last(g => g.Kind == "Button" && g.Text == text).Rect;
        Engine.Click(r.x + r.width / 2, r.y + r.height / 2);
        Engine.Frame();
    }
}

public class LevelFlowTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so every test starts from a reset engine.
    /// </summary>
    public LevelFlowTests() => Engine.Reset();

    // Each end finishes the level at the saved progress, and again as a replay once a later level is unlocked.
    static IEnumerable<object[]> Saved(IEnumerable<int> levels) => levels.SelectMany(n => new[] { new object[] { n, n }, new object[] { n, 20 } });
    /// <summary>
    /// Levels 1 to 14 give two rows each, e.g. (1, 1) and (1, 20): 28 cases of the ending entered
    /// by walking in.
    /// </summary>
    public static IEnumerable<object[]> Ends => Saved(Enumerable.Range(1, 14));
    /// <summary>
    /// Levels 15, 16 and 17 end on the Use key instead: six cases.
    /// </summary>
    public static IEnumerable<object[]> UseEnds => Saved(Enumerable.Range(15, 3));
    /// <summary>
    /// Finds the ending class by name in the game assembly: level 1 is EndLevel, level 7 is
    /// EndLevel7.
    /// </summary>
    static System.Type End(int n) => typeof(EndLevel).Assembly.GetType(n == 1 ? "EndLevel" : "EndLevel" + n);

    [Theory, MemberData(nameof(Ends))]
    public void EndLevelFadesSavesAndLoadsTheNextLevel(int n, int saved)
    {
        PlayerPrefs.SetInt("level", saved);
        // dynamic lets the test set fields on whichever ending class End(n) returned.
        dynamic end = Box("End", new Vector3(0, 1, 3), true).AddComponent(End(n));
        end.levelNumber = n;
        end.fade = Tex("fade");
        var controller = Player(new Vector3(0, 1, 0));
        // The first frame lets the components initialise before the player walks 3 units into the
        // trigger.
        Engine.Frame();
        controller.Move(new Vector3(0, 0, 3));
        Engine.Frame();
        Assert.True(Drawn("fade"));
        // Progress only rises: at n 3 with saved 3 the key becomes 4, with saved 20 it stays 20.
        Assert.Equal(System.Math.Max(n + 1, saved), PlayerPrefs.GetInt("level"));
        // The load falls between 2.9 and 3.1 seconds after the fade; -1 means nothing has loaded
        // yet.
        Engine.Run(2.9f);
        Assert.Equal(-1, Engine.LoadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(n + 1, Engine.LoadedLevel);
    }

    [Theory, MemberData(nameof(UseEnds))]
    public void EndLevelWithUseFadesSavesAndLoads(int n, int saved)
    {
        PlayerPrefs.SetInt("level", saved);
        dynamic end = Box("End", Vector3.zero, true).AddComponent(End(n));
        end.levelNumber = n;
        end.fade = Tex("fade");
        Player(Vector3.zero);
        Engine.Run(1);
        // Standing inside the trigger for a second does nothing until Use is tapped.
        Assert.False(Drawn("fade"));
        Engine.Tap("Use");
        Assert.True(Drawn("fade"));
        Assert.Equal(System.Math.Max(n + 1, saved), PlayerPrefs.GetInt("level"));
        Engine.Run(3);
        Assert.Equal(n + 1, Engine.LoadedLevel);
    }

    [Fact]
    public void UnlockTriggersFadeRaiseLevelAndLoadOnFadeComplete()
    {
        // This pair reads and writes the "Level" key with a capital L, not the "level" key the
        // other endings use.
        PlayerPrefs.SetInt("Level", 1);
        // The enter trigger fires on entry at z 3; the end trigger at z 6 also needs Use.
        var enter = Box("Enter", new Vector3(0, 0, 3), true).AddComponent<EnterUnlockLevel>();
        var end = Box("End", new Vector3(0, 0, 6), true).AddComponent<EndUnlockLevel>();
        (enter.releasedLevel, enter.nextLevel, enter.animator) = (3, "Cave", enter.gameObject.AddComponent<Animator>());
        (end.releasedLevel, end.nextLevel, end.animator) = (4, "Bunker", end.gameObject.AddComponent<Animator>());
        var player = Player(Vector3.zero);
        Engine.Frame();
        player.Move(new Vector3(0, 0, 3));
        Engine.Frame();
        // Entering sets the animator's FadeOut flag and raises the saved value to releasedLevel.
        Assert.True(enter.animator.GetBool("FadeOut"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        player.Move(new Vector3(0, 0, 3));
        Engine.Frame();
        Assert.False(end.animator.GetBool("FadeOut"));
        Engine.Tap("Use");
        Assert.True(end.animator.GetBool("FadeOut"));
        Assert.Equal(4, PlayerPrefs.GetInt("Level"));
        // The scene load waits for OnFadeComplete, sent here by hand; it loads nextLevel by name.
        enter.gameObject.SendMessage("OnFadeComplete");
        Assert.Equal("Cave", Application.loadedLevelName);
        // ButtonMenu loads "MenuLevel" whatever nextLevel holds.
        end.ButtonMenu();
        Assert.Equal("MenuLevel", Application.loadedLevelName);
    }

    [Theory, InlineData(false, "LevelChooseScene", 3), InlineData(true, "Slide1", 7)]
    public void LevelManagerEndsTheLevelOnceTheFleshIsKilled(bool isLast, string next, int saved)
    {
        PlayerPrefs.SetInt("level", saved);
        var enemy = new GameObject("Enemy") { tag = "Flesh" };
        // Health 30 against hits of 20: the first hit leaves 10 and the enemy alive, the second
        // kills it.
        enemy.AddComponent<EnemyHealth>().health = 30;
        var manager = new GameObject("Manager").AddComponent<LevelManager>();
        (manager.levelNumber, manager.isLast, manager.fadeTexture) = (3, isLast, Tex("fade"));
        Engine.Run(4);
        enemy.SendMessage("GotHit", 20f, SendMessageOptions.DontRequireReceiver);
        Engine.Frame();
        Assert.True(enemy);
        enemy.SendMessage("GotHit", 20f, SendMessageOptions.DontRequireReceiver);
        // The enemy is gone but no fade yet; the fade comes between 2.9 and 3.1 seconds after the
        // kill.
        Engine.Run(2.9f);
        Assert.False(enemy || Drawn("fade"));
        Engine.Run(0.2f);
        Assert.True(Drawn("fade"));
        // levelNumber 3 saves 4 unless saved is higher: saved 7 stays 7.
        Assert.Equal(System.Math.Max(4, saved), PlayerPrefs.GetInt("level"));
        Engine.Run(2.8f);
        // The scene changes between 2.8 and 3.1 seconds after the fade, to LevelChooseScene or,
        // when isLast, Slide1.
        Assert.Equal("", Application.loadedLevelName);
        Engine.Run(0.3f);
        Assert.Equal(next, Application.loadedLevelName);
    }

    [Theory, InlineData(0), InlineData(5)]
    public void PageScript2CollectsPresentsAndEndsTheLevel(int saved)
    {
        PlayerPrefs.SetInt("level", saved);
        // A new object faces +z from the origin, so the pages at z 2 and z 4 lie straight ahead.
        var pages = new GameObject("Camera").AddComponent<PageScript2>();
        (pages.levelNumber, pages.fade, pages.textureIcon, pages.pickupSound) = (1, Tex("fade"), Tex("icon"), Clip("pickup"));
        Box("Page 1", new Vector3(0, 0, 2), tag: "Page");
        Box("Page 2", new Vector3(0, 0, 4), tag: "Page");
        Engine.Frame();
        Assert.True(Drawn("icon"));
        // Each Use takes one page, plays pickupSound and counts it out of the two "Page"-tagged
        // boxes.
        Engine.Tap("Use");
        Assert.Contains("sound: pickup", Engine.Log);
        Assert.True(Drawn("Collected 1/2 Presents") && !Drawn("fade"));
        Engine.Tap("Use");
        // Taking the last page starts the fade and shows the final message in the same frame.
        Assert.True(Drawn("fade") && Drawn("Collected 2/2 Presents") && Drawn("All Presents Collected"));
        // levelNumber 1 saves 2 unless saved is higher.
        Assert.Equal(System.Math.Max(2, saved), PlayerPrefs.GetInt("level"));
        // Build index 6 loads between 4.8 and 5.1 seconds after the last page.
        Engine.Run(4.8f);
        Assert.Equal(-1, Engine.LoadedLevel);
        Engine.Run(0.3f);
        Assert.Equal(6, Engine.LoadedLevel);
    }

    [Fact]
    public void ObjectiveScriptCollectsPhotosThenShowsTheSevenObjects()
    {
        var photos = new GameObject("Camera").AddComponent<ObjectiveScript>();
        photos.pickupSound = Clip("pickup");
        var shown = Enumerable.Range(1, 7).Select(i => Hidden("Obj" + i)).ToArray();
        // Fills ObjTrigger, ObjTrigger2 … ObjTrigger7 by reflection. i + 1 is summed before the
        // string is joined, so i 1 gives "ObjTrigger2", not "ObjTrigger11".
        for (int i = 0; i < 7; i++) typeof(ObjectiveScript).GetField("ObjTrigger" + (i > 0 ? i + 1 + "" : "")).SetValue(photos, shown[i]);
        Box("Photo", new Vector3(0, 0, 2), tag: "Photo");
        Engine.Frame();
        Engine.Tap("Use");
        Assert.Contains("sound: pickup", Engine.Log);
        Assert.True(Drawn("Collected 1/1 Photos"));
        const string all = "All Photos Collected. Go To The Asylum Entrance!";
        // At 3.5 s the message shows with all seven still hidden; by 4.5 s all are active, and by
        // 6.5 s the message is gone.
        Engine.Run(3.5f);
        Assert.True(Drawn(all) && !shown.Any(g => g.activeSelf));
        Engine.Run(1);
        Assert.True(Drawn(all) && shown.All(g => g.activeSelf));
        Engine.Run(2);
        Assert.False(Drawn(all));
    }

    [Fact]
    public void ObjectiveScript2CollectsDvdsShowsTheObjectAndClearsTheText()
    {
        var dvds = new GameObject("Camera").AddComponent<ObjectiveScript2>();
        (dvds.pickupSound, dvds.ObjTrigger) = (Clip("pickup"), Hidden("Bunker"));
        Box("DVD", new Vector3(0, 0, 2), tag: "DVD");
        Engine.Frame();
        Engine.Tap("Use");
        Assert.Contains("sound: pickup", Engine.Log);
        Assert.True(Drawn("Collected 1/1 DVDs"));
        const string all = "All DVDs Collected. Get Back To The Bunker Entrance!";
        // Same timing with one object: hidden at 3.5 s, shown by 4.5 s, message cleared by 6.5 s.
        Engine.Run(3.5f);
        Assert.True(Drawn(all) && !dvds.ObjTrigger.activeSelf);
        Engine.Run(1);
        Assert.True(dvds.ObjTrigger.activeSelf);
        Engine.Run(2);
        Assert.False(Drawn(all));
    }

    [Fact]
    public void TextTriggersShowTextWhenThePlayerEnters()
    {
        var t1 = Box("T1", new Vector3(0, 0, 3), true).AddComponent<TextTriggerNew1>();
        var t1a = Box("T1a", new Vector3(0, 0, 3), true).AddComponent<TextTriggerNew1a>();
        (t1.textObject, t1.waitTime, t1a.textObject, t1a.waitTime) = (new GameObject("Text 1"), 2, new GameObject("Text 1a"), 2);
        var player = Player(Vector3.zero);
        Engine.Frame();
        // New GameObjects start active, so inactive text here means the triggers hid it at start.
        Assert.False(t1.textObject.activeSelf || t1a.textObject.activeSelf);
        player.Move(new Vector3(0, 0, 3));
        Engine.Frame();
        Assert.True(t1.textObject.activeSelf && t1a.textObject.activeSelf);
        // After waitTime the two kinds part. TextTriggerNew1 destroys its text and itself, while
        // New1a only hides the text and stays; Unity's null comparison reports the destroyed ones.
        Engine.Run(2);
        Assert.True(t1.textObject == null && t1 == null);
        Assert.True(t1a && !t1a.textObject.activeSelf);
    }

    [Fact]
    public void TextTriggersShowTextWhenThePlayerHoldsUse()
    {
        var t2 = Box("T2", Vector3.zero, true).AddComponent<TextTriggerNew2>();
        var t3 = Box("T3", Vector3.zero, true).AddComponent<TextTriggerNew3>();
        (t2.textObject, t2.waitTime, t3.textObject, t3.waitTime) = (new GameObject("Text 2"), 2, new GameObject("Text 3"), 2);
        Player(Vector3.zero);
        Engine.Run(1);
        Assert.False(t2.textObject.activeSelf || t3.textObject.activeSelf);
        Engine.Tap("Use");
        Assert.True(t2.textObject.activeSelf && t3.textObject.activeSelf);
        // The Use-key pair splits the same way: New2 only hides its text, New3 destroys both.
        Engine.Run(2);
        Assert.True(t2 && !t2.textObject.activeSelf);
        Assert.True(t3.textObject == null && t3 == null);
    }

    [Fact]
    public void FalseTriggersHideTheirTargetAndGo()
    {
        var enter = Box("Enter", new Vector3(0, 0, 5), true).AddComponent<NewEnterTriggerFalse>();
        enter.ObjTrigger = new GameObject("Wall");
        // A solid crate with a Rigidbody overlaps the enter trigger. The player never reaches z 5,
        // so the crate alone sets it off.
        Box("Crate", new Vector3(0, 0, 5)).AddComponent<Rigidbody>();
        var use = Box("Use", Vector3.zero, true).AddComponent<NewTriggerFalse>();
        use.ObjTrigger = new GameObject("Door");
        Player(Vector3.zero);
        Engine.Run(1);
        // The destroyed component's C# fields stay readable, so its ObjTrigger can still be
        // checked.
        Assert.True(enter == null && !enter.ObjTrigger.activeSelf);
        Assert.True(use && use.ObjTrigger.activeSelf);
        Engine.Tap("Use");
        Assert.True(use == null && !use.ObjTrigger.activeSelf);
    }

    [Fact]
    public void SlenderRespawnsFiveSecondsAfterItIsGone()
    {
        var respawn = new GameObject("Respawn").AddComponent<SlenderRespawn>();
        (respawn.slenderMan, respawn.slenderTag) = (Engine.Prefab(new GameObject("Slender")), "Slender");
        var slender = new GameObject("Slender");
        // While the scene's Slender exists, no clone appears even after 6 s.
        Engine.Run(6);
        Assert.Null(GameObject.Find("Slender(Clone)"));
        Object.Destroy(slender);
        // The clone appears between 4.9 and 5.1 seconds after the object is destroyed, placed at y
        // -100.
        Engine.Run(4.9f);
        Assert.Null(GameObject.Find("Slender(Clone)"));
        Engine.Run(0.2f);
        var copy = GameObject.Find("Slender(Clone)");
        Assert.Equal(new Vector3(0, -100, 0), copy.transform.position);
        // Destroying the clone does not bring a new one on the next frame.
        Object.Destroy(copy);
        Engine.Frame();
        Assert.Null(GameObject.Find("Slender(Clone)"));
    }

    [Fact]
    public void PlayerStartSpawnsThenMovesThePersistentPlayer()
    {
        var prefab = new GameObject("Player") { tag = "Player" };
        prefab.AddComponent<Persistent>();
        Engine.Prefab(prefab);
        void Start(float x)
        {
            var start = new GameObject("Start").AddComponent<PlayerStart>();
            (start.transform.position, start.originalPlayerPrefab) = (new Vector3(x, 0, 0), prefab);
        }
        // Each scene's builder places a PlayerStart at its own x.
        Engine.AddScene("A", () => Start(1));
        Engine.AddScene("B", () => Start(2));
        Engine.LoadScene("A");
        Engine.Frame();
        var player = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal(new Vector3(1, 0, 0), player.transform.position);
        Engine.LoadScene("B");
        Engine.Frame();
        // After B loads there is still exactly one Player, the same object, moved to B's start.
        Assert.Same(player, GameObject.FindGameObjectsWithTag("Player").Single());
        Assert.Equal(new Vector3(2, 0, 0), player.transform.position);
    }

    [Fact]
    public void CameraFollowKeepsItsHeight()
    {
        var target = new GameObject("Target");
        var follow = new GameObject("Camera").AddComponent<CameraFollow>();
        (follow.Target, follow.transform.position) = (target.transform, new Vector3(0, 10, 0));
        target.transform.position = new Vector3(3, 1, 4);
        Engine.Frame();
        // x and z follow the target while y stays 10: target (3, 1, 4) puts the camera at (3, 10,
        // 4).
        Assert.Equal(new Vector3(3, 10, 4), follow.transform.position);
    }

    [Fact]
    public void SubtitleShowsOverItsBackgroundForTexttime()
    {
        var subs = new GameObject("Subtitles").AddComponent<SubtitleManager>();
        subs.backgroundTexture = Tex("background");
        // One frame runs before text is set; the coroutine is then started by name.
        Engine.Frame();
        (subs.text, subs.texttime) = ("A noise upstairs.", 2);
        subs.StartCoroutine("textCount");
        Engine.Frame();
        // The background is drawn first, so the text sits over it.
        Assert.Equal(new[] { "background", "A noise upstairs." }, Engine.Gui.Select(g => g.Text));
        Engine.Run(2);
        // Once texttime has passed, nothing is drawn at all.
        Assert.Empty(Engine.Gui);
    }
}
