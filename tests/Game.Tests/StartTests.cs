using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so resetting the engine here keeps earlier
    /// tests' state out.
    /// </summary>
    public StartTests() => Engine.Reset();

    [Fact]
    public void TheReadmeSessionPlaysTheFirstLevelThroughToTheLevelChoice()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        var output = new StringWriter();
        Engine.RunConsole(new StringReader("click 1000 420\nclick 1000 240\nclick 1600 950\nclick 1600 950\nwait 0.1\n"
            + "axis Vertical 1\nwait 3\naxis Vertical 0\nwait 3.5\nscreen\njump\nquit\nwait 1\n"), output);
        // Only log lines starting with "scene" are compared, so exactly these three loads must
        // occur, in this order.
        Assert.Equal(new[] { "scene loaded: MainMenu", "scene loaded: Level1", "scene loaded: LevelChoice" }, Engine.Log.FindAll(l => l.StartsWith("scene")));
        Assert.Contains("Button (850.5, 300, 320, 120) \"Level2\"", output.ToString());
        // Carriage returns are stripped so this check passes with Windows or Unix line endings.
        Assert.EndsWith("unknown command: jump\n", output.ToString().Replace("\r", ""));
    }
}
