/*
 * Drives menu, pause, navigation, link and press-button components through GUI clicks, key taps
 * and direct calls. The tests check the loaded level, Time.timeScale, drawn GUI elements and lines
 * written to Engine.Log. The link plugins print from native code, so NativeOut captures the
 * process's stdout around a call by swapping file descriptors with libc.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ControlFreak2;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static Build;
using static Scenes;

public class MenuTests
{
    public MenuTests() => Engine.Reset();

    /// <summary>
    /// Builds one slide per texture name, in the given order.
    /// </summary>
    static MenuManager.slideShowClass Slides(params string[] names) => new() { imageSlides = names.Select(Tex).ToArray() };

    [Fact]
    public void MenuManagerListsUnlockedLevelsRunsTheirSlidesAndLoads()
    {
        // Saved progress 2 unlocks the first two of the three levels.
        PlayerPrefs.SetInt("level", 2);
        var menu = new GameObject("Menu").AddComponent<MenuManager>();
        menu.levelStrings = new[] { "Level1", "Level2", "Level3" };
        menu.imageClass = new[] { Slides("1a"), Slides("2a", "2b"), Slides("3a") };
        menu.loadTexture = Tex("loading");
        Engine.Frame();
        // Controls opens a box with a Return button, and Return goes back to the buttons that
        // follow.
        Click("Controls");
        Assert.True(Engine.Gui.Any(g => g.Kind == "Box") && Drawn("Return"));
        Click("Return");
        Click("Exit");
        Assert.Contains("quit", Engine.Log);
        Click("Play");
        Assert.True(Drawn("Level1") && Drawn("Level2") && !Drawn("Level3") && Drawn("Return"));
        // A chosen level plays its slides, and Next advances through them. Next on the last slide
        // shows loadTexture and loads the level's string, with no exception logged along the way.
        Click("Level2");
        Assert.True(Drawn("2a"));
        Click("Next");
        Assert.True(Drawn("2b"));
        Click("Next");
        Assert.True(Drawn("loading"));
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("exception"));
    }

    [Fact]
    public void MenuManagerLevelSelectAndLastLevel()
    {
        var list = new GameObject("List").AddComponent<MenuManager>();
        (list.levelSelect, list.levelStrings) = (true, new[] { "Level1", "Level2" });
        Engine.Frame();
        // With levelSelect set and no saved value, one frame writes 1, so only Level1 is offered
        // and there is no Return button.
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.True(Drawn("Level1") && !Drawn("Level2") && !Drawn("Return"));
        // Disabling the list keeps its buttons out of the next menu's GUI.
        list.gameObject.SetActive(false);
        var last = new GameObject("Last").AddComponent<MenuManager>();
        (last.lastLevel, last.imageClass) = (true, new[] { Slides("end 1", "end 2") });
        Engine.Frame();
        Click("Next");
        Assert.True(Drawn("end 2"));
        Click("Next");
        // lastLevel plays its slides, then loads "Insanity 0" without any levelStrings.
        Assert.Equal("Insanity 0", Application.loadedLevelName);
    }

    [Fact]
    public void MenuManager2LastLevelLoadsLevel0()
    {
        var last = new GameObject("Last").AddComponent<MenuManager2>();
        (last.lastLevel, last.imageClass) = (true, new[] { new MenuManager2.slideShowClass { imageSlides = new[] { Tex("end") } } });
        Engine.Frame();
        Assert.True(Drawn("end"));
        Click("Next");
        Assert.Equal("Level0", Application.loadedLevelName);
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("exception"));
    }

    [Fact]
    public void MainMenuPoisonShowsAnAdAndQuits()
    {
        var menu = new GameObject("Menu").AddComponent<MainMenuPoison>();
        menu.MMSound = new GameObject("Menu Sound");
        Engine.Frame();
        menu.PlayGame();
        // The ad line is the last entry written; the menu sound stays on and time keeps running.
        Assert.Equal("ad shown", Engine.Log.Last());
        Assert.True(menu.MMSound.activeSelf && Time.timeScale == 1);
        menu.QuitGame();
        Assert.Equal("quit", Engine.Log.Last());
    }

    [Fact]
    public void PauseMenuOpensAndClosesWithEscapeTabAndResume()
    {
        var pause = new GameObject("Pause").AddComponent<PauseMenu>();
        (pause.pauseMenu, pause.LevelSound) = (Hidden("Pause Menu"), new GameObject("Level Sound"));
        Engine.Frame();
        // The first frame logs the Android call showChap(0).
        Assert.Contains("android: currentActivity.showChap(0)", Engine.Log);
        Engine.Tap("Escape");
        // Escape shows the menu, silences LevelSound and stops time; a second Escape undoes all
        // three.
        Assert.True(pause.pauseMenu.activeSelf && !pause.LevelSound.activeSelf && Time.timeScale == 0);
        Engine.Tap("Escape");
        Assert.True(!pause.pauseMenu.activeSelf && pause.LevelSound.activeSelf && Time.timeScale == 1);
        Engine.Tap("Tab");
        Assert.True(pause.pauseMenu.activeSelf && Time.timeScale == 0);
        pause.ResumeGame();
        Assert.True(!pause.pauseMenu.activeSelf && pause.LevelSound.activeSelf && Time.timeScale == 1);
        Engine.Tap("Escape");
        // MainMenu from a paused state loads "level0" and sets timeScale back to 1.
        pause.MainMenu();
        Assert.True(Application.loadedLevelName == "level0" && Time.timeScale == 1);
    }

    [Fact]
    public void PauseScriptPausesAndItsButtonsResumeOrGoToTheMenu()
    {
        var pause = new GameObject("Pause").AddComponent<PauseScript>();
        CFScreen.lockCursor = true;
        Engine.Frame();
        Engine.Tap("Escape");
        // Pausing also unlocks the cursor.
        Assert.True(pause.pause && Time.timeScale == 0 && !CFScreen.lockCursor);
        Click("Return");
        Assert.True(!pause.pause && Time.timeScale == 1 && !Drawn("Main Menu"));
        Engine.Tap("Escape");
        Click("Main Menu");
        float time = Time.time;
        Engine.Run(0.1f);
        // Time.time rising after the load shows the game is no longer paused.
        Assert.True(Engine.LoadedLevel == 0 && Time.time > time);
    }

    [Fact]
    public void BackButtonLoadsNextLevel()
    {
        var back = new GameObject("Back").AddComponent<BackButton>();
        back.nextLevel = "MenuLevel";
        back.BackButtonMenu();
        Assert.Equal("MenuLevel", Application.loadedLevelName);
    }

    [Fact]
    public void NextSlideButtonAsksTheActivityAndSwapsTheSlides()
    {
        var next = new GameObject("Next").AddComponent<NextSlideButton>();
        (next.slideImage, next.slide2Image, next.oldSlideLevel, next.nextSlideLevel) = (new GameObject("1"), Hidden("2"), new GameObject("Old"), Hidden("New"));
        next.ButtonNextSlide();
        Assert.Contains("android: currentActivity.showChap(0)", Engine.Log);
        // One call logs the Android call and swaps both pairs: the active objects are hidden and
        // the hidden ones shown.
        Assert.True(!next.slideImage.activeSelf && next.slide2Image.activeSelf && !next.oldSlideLevel.activeSelf && next.nextSlideLevel.activeSelf);
    }

    /// <summary>
    /// libc descriptor calls used only by NativeOut.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int to);
    [DllImport("libc")] static extern int close(int fd);

    /// <summary>What native code printed to the process's stdout during the call.</summary>
    static string NativeOut(Action call)
    {
        var path = Path.GetTempFileName();
        using (var file = File.OpenWrite(path))
        {
            // dup keeps a copy of descriptor 1, stdout, and dup2 points 1 at the temp file through
            // the file's handle. finally restores and closes the copy even if the call throws. The
            // file is read only after the using block closes it.
            int saved = dup(1);
            dup2((int)file.SafeFileHandle.DangerousGetHandle(), 1);
            try { call(); } finally { dup2(saved, 1); close(saved); }
        }
        var text = File.ReadAllText(path);
        File.Delete(path);
        return text;
    }

    [Theory, InlineData(typeof(Link), "https://www.crazygames.com/"), InlineData(typeof(Link2), "http://www.portal.example/play/horror.html")]
    public void LinksOpenTheirAddressInThePage(Type type, string url)
    {
        dynamic link = new GameObject("Link").AddComponent(type);
        link.OpenLinkJS();
        // OpenLinkJS logs the window.open script; the plugin call instead prints a line, with a
        // trailing newline, to native stdout.
        Assert.Equal($"page script: window.open(\"{url}\")", Engine.Log.Last());
        Assert.Equal($"page: open window {url}\n", NativeOut(() => link.OpenLinkJSPlugin()));
    }

    [Fact]
    public void PressHandlerFiresOnPressWhenThePointerGoesDown()
    {
        var handler = new GameObject("Button").AddComponent<PressHandler>();
        bool pressed = false;
        handler.OnPress.AddListener(() => pressed = true);
        // A pointer-down event alone fires OnPress.
        handler.OnPointerDown(new PointerEventData());
        Assert.True(pressed);
    }
}
