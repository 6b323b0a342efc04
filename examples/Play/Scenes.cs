// The scenes of the build list, as a designer would lay them out in the editor: 0 the main menu,
// 1 one level with the player kit, 2 the level choice. Art is missing: textures and clips are blank
// placeholders with names.
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("MainMenu", () => Menu(false));
        Engine.AddScene("Level1", Level);
        Engine.AddScene("LevelChoice", () => Menu(true));
    }

    public static Texture2D Tex(string name) => new Texture2D(32, 32) { name = name };
    public static AudioClip Clip(string name) => new AudioClip(name, 0.5f);

    public static GameObject Box(string name, Vector3 at, Vector3 size, string tag = "Untagged", Transform parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.localPosition = at;
        g.AddComponent<Collider>().size = size;
        return g;
    }

    static void Menu(bool levelSelect)
    {
        var menu = new GameObject("Menu").AddComponent<MenuManager>();
        menu.levelSelect = levelSelect;
        menu.levelStrings = new[] { "Level1", "Level2", "Level3" };
        menu.imageClass = menu.levelStrings.Select(n => new MenuManager.slideShowClass { imageSlides = new[] { Tex(n + " slide 1"), Tex(n + " slide 2") } }).ToArray();
        menu.loadTexture = Tex("loading");
    }

    /// <summary>The floor, the flashlight and the subtitles that every level with the player kit holds.</summary>
    public static void Kit()
    {
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60), "Concrete");
        new GameObject("Flashlight").AddComponent<Light>().intensity = 0;
        new GameObject("Subtitles").AddComponent<SubtitleManager>().backgroundTexture = Tex("subtitle background");
    }

    /// <summary>The player kit, standing at the origin: controller, camera, weapons and grab point.</summary>
    public static GameObject Player()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterController>();
        player.AddComponent<CharacterMotor>();
        player.AddComponent<MouseLook>();
        var move = player.AddComponent<FPSControllerExtended>();
        move.sprintKey = KeyCode.LeftShift;
        move.crouchKey = KeyCode.C;
        move.crouchSpeed = 2;
        move.flashlightKey = KeyCode.F;
        move.flashlightFocusKey = KeyCode.R;
        move.ladderKey = KeyCode.E;
        move.ladderTag = "Ladder";
        move.sprintImage = Tex("stamina");
        move.flashlightImage = Tex("battery");
        var look = player.AddComponent<FPInteraction>();
        look.defaultCursor = Tex("cursor");
        look.examineCursor = Tex("examine cursor");
        look.grabUseCursor = Tex("grab cursor");
        look.pickupCursor = Tex("pickup cursor");
        look.examineTextTime = 3;
        player.AddComponent<SampleInventory>();
        var sounds = player.AddComponent<SoundsManager>();
        sounds.concreteFootsteps = Clip("concrete step");
        sounds.woodFootsteps = Clip("wood step");
        sounds.metalFootsteps = Clip("metal step");
        sounds.grassFootsteps = Clip("grass step");
        sounds.ladderFootsteps = Clip("ladder step");
        sounds.dieSfx = Clip("die");
        sounds.hurtSfx = Clip("hurt");
        sounds.jumpSfx = Clip("jump");
        sounds.flashlightSfx = Clip("flashlight click");
        player.AddComponent<HealthComponent>().hurtLayout = Tex("hurt layout");
        player.AddComponent<HealthGui>();
        var axe = new MeleeHandler.weaponS
        {
            name = "Axe", withdrawAnim = new AnimationClip("withdraw", 0.5f), idleAnim = new AnimationClip("idle", 1),
            attackAnim = new[] { new AnimationClip("swing", 2) }, hitSfx = Clip("axe hit"), withdrawSfx = Clip("axe draw"),
            attackSfx = Clip("axe swing"), hitLayer = 1 << 9
        };
        player.AddComponent<MeleeHandler>().weapons = new[] { axe };
        player.AddComponent<AudioSource>();
        new GameObject("Documents").transform.parent = player.transform;

        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.parent = player.transform;
        camera.transform.localPosition = new Vector3(0, 0.8f, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseLook>();
        camera.AddComponent<AudioSource>();
        var weapons = new GameObject("Weapons");
        var model = new GameObject("Axe");
        model.transform.parent = weapons.transform;
        weapons.transform.parent = camera.transform;
        weapons.transform.localPosition = Vector3.zero;
        var animation = model.AddComponent<Animation>();
        foreach (var clip in new[] { axe.withdrawAnim, axe.idleAnim, axe.attackAnim[0] }) animation.AddClip(clip, clip.name);
        var grab = new GameObject("FixedJoint");
        grab.transform.parent = camera.transform;
        grab.transform.localPosition = new Vector3(0, 0, 1.5f);
        grab.AddComponent<Rigidbody>().isKinematic = true;
        return player;
    }

    static Interactable Item(string name, Interactable.Type type, Vector3 at, string text)
    {
        var item = Box(name, at, new Vector3(0.5f, 0.5f, 0.5f)).AddComponent<Interactable>();
        item.objectType = type;
        item.examineText = text;
        return item;
    }

    static void Level()
    {
        Kit();
        var player = Player();
        var pages = player.transform.Find("Main Camera").gameObject.AddComponent<PageScript2>();
        pages.levelNumber = 1;
        pages.fade = Tex("fade");
        pages.textureIcon = Tex("page icon");
        pages.pickupSound = Clip("page pickup");
        var start = new GameObject("PlayerStart").AddComponent<PlayerStart>();
        start.transform.position = new Vector3(0, 1, 0);
        start.originalPlayerPrefab = Engine.Prefab(player);
        Box("Page 1", new Vector3(-3, 1.8f, 5), new Vector3(0.3f, 0.3f, 0.1f), "Page");
        Box("Page 2", new Vector3(3, 1.8f, 5), new Vector3(0.3f, 0.3f, 0.1f), "Page");
        Item("Crate", Interactable.Type.Static, new Vector3(-1.5f, 1.8f, 1), "An old crate, nailed shut.");
        Item("Flashlight Item", Interactable.Type.Flashlight, new Vector3(1.5f, 1.8f, 1), "A flashlight.").flashlightPickupSfx = Clip("flashlight pickup");
        var battery = Item("Battery", Interactable.Type.Battery_recharge, new Vector3(1.5f, 1.8f, 3), "A battery.");
        battery.batteryRechargeTime = 50;
        battery.pickupSfx = Clip("battery pickup");
        new GameObject("Pause").AddComponent<PauseScript>();
        var end = Box("End", new Vector3(0, 1, 10), new Vector3(4, 2, 1));
        end.GetComponent<Collider>().isTrigger = true;
        var endLevel = end.AddComponent<EndLevel>();
        endLevel.levelNumber = 1;
        endLevel.fade = Tex("fade");
    }
}
