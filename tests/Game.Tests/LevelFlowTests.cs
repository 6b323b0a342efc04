using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelFlowTests
{
    public LevelFlowTests() => Engine.Reset();

    static GameObject Box(string name, Vector3 at, bool trigger = false)
    {
        var g = new GameObject(name);
        g.transform.position = at;
        g.AddComponent<Collider>().isTrigger = trigger;
        return g;
    }

    [Fact]
    public void EndLevelFadesSavesAndLoadsTheNextLevel()
    {
        PlayerPrefs.SetInt("level", 1);
        var end = Box("End", new Vector3(0, 1, 3), true).AddComponent<EndLevel>();
        end.levelNumber = 1;
        end.fade = new Texture2D(4, 4) { name = "fade" };
        var player = new GameObject("Player");
        player.transform.position = new Vector3(0, 1, 0);
        var controller = player.AddComponent<CharacterController>();
        Engine.Frame();
        controller.Move(new Vector3(0, 0, 3));
        Engine.Frame();
        Assert.Contains(Engine.Gui, g => g.Kind == "Texture" && g.Text == "fade");
        Assert.Equal(2, PlayerPrefs.GetInt("level"));
        Engine.Run(2.9f);
        Assert.Equal(-1, Engine.LoadedLevel);
        Engine.Run(0.2f);
        Assert.Equal(2, Engine.LoadedLevel);
    }
}
