/*
 * Plays the first-person rig from Scenes.Kit and Scenes.Player through axis, key and mouse input.
 * It covers walking, sprint and crouch, mouse look, the flashlight, ladders, each Interactable
 * type, melee weapons, health and death, and footsteps. Item places a thin Interactable at camera
 * height straight ahead, where a click reaches it. Results are read from transforms, component
 * fields, Engine.Gui and the "sound: clip" lines in Engine.Log, which Times turns into frame
 * timestamps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Takes the messages a Trigger sends.
class Bell : MonoBehaviour
{
    /// <summary>
    /// Messages are appended in order, each followed by a space: Count(3) adds "3 " and Weigh(2f)
    /// adds "2f ".
    /// </summary>
    public string heard = "";
    void Ring() => heard += "ring ";
    void Count(int n) => heard += n + " ";
    void Weigh(float f) => heard += f + "f ";
    void Say(string s) => heard += s + " ";
}

public class PlayerTests
{
    /// <summary>
    /// A new instance per test, so each test starts from a reset engine.
    /// </summary>
    public PlayerTests() => Engine.Reset();

    // The kit and the player standing on the floor, the camera at (0, 1.8, 0) looking along +z.
    static GameObject Rig(float y = 1)
    {
        // y 1 stands the player on the floor; a larger y drops it, as the fall test does with 8.
        Scenes.Kit();
        var player = Scenes.Player();
        player.transform.position = new Vector3(0, y, 0);
        return player;
    }

    // An Interactable at camera height, within reach ahead.
    static Interactable Item(Interactable.Type type, string name = "Item", float z = 1.5f)
    {
        // At height 1.8 and z 1.5 the box sits in the middle of the view and within reach.
        var item = Scenes.Box(name, new Vector3(0, 1.8f, z), new Vector3(0.5f, 0.5f, 0.2f)).AddComponent<Interactable>();
        item.objectType = type;
        return item;
    }

    static bool Shown(string text) => Engine.Gui.Any(g => g.Text == text);
    /// <summary>
    /// Counts every logged play of one clip, so tests compare totals before and after an action.
    /// </summary>
    static int Sounds(string clip) => Engine.Log.Count(l => l == "sound: " + clip);
    // The times at which the clip sounds while frames run.
    static List<float> Times(string clip, float seconds)
    {
        // Each pass runs one frame and records Time.time if the clip's count rose during it, so
        // gaps between entries give the step interval.
        var times = new List<float>();
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            int n = Sounds(clip);
            Engine.Frame();
            if (Sounds(clip) > n) times.Add(Time.time);
        }
        return times;
    }

    /// <summary>
    /// Walk, sprint, tired and crouch states show as different maxForwardSpeed values.
    /// </summary>
    static float Speed(GameObject p) => p.GetComponent<CharacterMotor>().movement.maxForwardSpeed;
    /// <summary>
    /// GUI bars are told apart by their exact width.
    /// </summary>
    static bool Drawn(string kind, float width) => Engine.Gui.Any(g => g.Kind == kind && g.Rect.width == width);

    [Fact]
    public void AxesWalkSprintTiresThenCoolsCrouchStaysUnderARoofMouseTurns()
    {
        var p = Rig();
        var cam = Camera.main.transform;
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        // A second of walking covers about 4 units.
        Assert.Equal(4, p.transform.position.z, 0.1);
        // The camera bob has moved the camera off its rest position (0, 0.8, 0).
        Assert.NotEqual(new Vector3(0, 0.8f, 0), cam.localPosition);
        Engine.Press("LeftShift");
        Engine.Run(1);
        // A second of sprint brings z to 15.9, i.e. 11.9 units in that second.
        Assert.Equal(15.9, p.transform.position.z, 0.1);
        // The stamina bar is 200 wide, and its fill label at y 1016 is narrower because stamina is
        // draining.
        Assert.True(Drawn("Box", 200) && Engine.Gui.Any(g => g.Kind == "Label" && g.Rect.y == 1016 && g.Rect.width < 200));
        Engine.Run(1.1f);
        // By 2.1 s of sprint the player is tired: speed back to 4 and the bar hidden.
        Assert.Equal(4, Speed(p));
        Assert.False(Drawn("Box", 200));
        Engine.Release("LeftShift");
        Engine.Tap("LeftShift");
        // While tired, a fresh shift tap keeps speed at 4, even after stopping and starting again.
        Assert.Equal(4, Speed(p));
        Engine.SetAxis("Vertical", 0);
        Engine.Frame();
        Engine.SetAxis("Vertical", 1);
        Engine.Tap("LeftShift");
        Assert.Equal(4, Speed(p));
        Engine.Run(2);
        Engine.Press("LeftShift");
        Engine.Frame();
        // After two seconds of rest, holding shift gives 12 again.
        Assert.Equal(12, Speed(p));
        Engine.Release("LeftShift");
        Engine.Frame();

        Engine.SetAxis("Vertical", 0);
        p.transform.position = new Vector3(0, 1, 0);
        var roof = Scenes.Box("Roof", new Vector3(0, 1.3f, 0), new Vector3(2, 0.2f, 2));
        var cc = p.GetComponent<CharacterController>();
        Engine.Hold("C", 3);
        // Under the roof at 1.3, holding C shrinks the controller from 2 to 2/3 and halves speed
        // to 2.
        Assert.Equal(2 / 3f, cc.height, 0.01);
        Assert.Equal(2, Speed(p));
        Object.Destroy(roof);
        Engine.Hold("C", 0.1f);
        Engine.Run(3);
        // With the roof gone, one short tap of C lets the player stand: height 2 and speed 4 after
        // 3 s.
        Assert.Equal(2, cc.height);
        Assert.Equal(4, Speed(p));

        Engine.SetAxis("Mouse X", 1);
        Engine.SetAxis("Mouse Y", 1);
        Engine.Frame();
        // One frame of Mouse X 1 turns the body 15°. Mouse Y 1 pitches the camera to 345, which is
        // -15 wrapped into 0–360.
        Assert.Equal(15, p.transform.localEulerAngles.y, 0.1);
        Assert.Equal(345, cam.localEulerAngles.x, 0.1);
    }

    [Fact]
    public void OwnedFlashlightTogglesDrainsWithABarFlickersFromFiveDiesAtZeroFocusesWhileHeld()
    {
        var p = Rig();
        var move = p.GetComponent<FPSControllerExtended>();
        move.flashlightTime = 8;
        var light = GameObject.Find("Flashlight").GetComponent<Light>();
        Engine.Tap("F");
        // Without haveFlashlight, F does nothing.
        Assert.False(move.isFlash);
        move.haveFlashlight = true;
        Engine.Tap("F");
        Engine.Run(1);
        Engine.Tap("F");
        Assert.False(move.isFlash);
        Engine.Tap("F");
        Engine.Run(1.5f);
        Assert.True(move.isFlash);
        // counter falls from flashlightTime while the light is on; the second tap pair turned it
        // off again.
        Assert.Equal(6, move.counter);
        Assert.True(light.intensity > 0.5f);
        // The full bar's width of 8 matches flashlightTime, and the label at x 1440, narrower than
        // 8, shows the charge left.
        Assert.True(Drawn("Box", 8) && Engine.Gui.Any(g => g.Kind == "Label" && g.Rect.x == 1440 && g.Rect.width < 8));
        Engine.Press("R");
        Engine.Frame();
        // Holding R focuses the beam: spotAngle 0 and intensity above 1. Releasing R brings back
        // the 30° beam.
        Assert.Equal(0, light.spotAngle);
        Assert.True(light.intensity > 1);
        Engine.Release("R");
        Engine.Frame();
        Assert.Equal(30, light.spotAngle);
        bool flickered = false;
        // Flicker shows as the light disabled on only some frames, so 100 frames are sampled.
        for (int i = 0; i < 100; i++) { Engine.Frame(); flickered |= !light.enabled; }
        Assert.True(flickered);
        // Five more seconds empty it: the light goes dim and off, and F cannot relight it.
        Engine.Run(5);
        Assert.False(move.isFlash);
        Assert.True(light.intensity < 0.1f);
        Engine.Tap("F");
        Assert.False(move.isFlash);
        Engine.Tap("F");
        Assert.False(move.isFlash);
    }

    [Fact]
    public void TouchingALadderAndHoldingTheKeyClimbsItWithStepsAndWeaponsHiddenThenStepsOffOnTop()
    {
        var p = Rig();
        // Yaw 90 faces +x, toward the ladder at x 1. The loft beyond has its top at y 3.
        p.transform.localEulerAngles = new Vector3(0, 90, 0);
        Scenes.Box("Ladder", new Vector3(1, 1.5f, 0), new Vector3(0.2f, 3, 1), "Ladder");
        Scenes.Box("Loft", new Vector3(2.1f, 2.75f, 0), new Vector3(2, 0.5f, 2));
        p.GetComponent<MeleeHandler>().weapons[0].have = true;
        Engine.Tap("Alpha1");
        var axe = Camera.main.transform.Find("Weapons").Find("Axe").gameObject;
        Assert.True(axe.activeSelf);
        Engine.SetAxis("Vertical", 1);
        // A 0.2 s walk puts the player against the ladder; climbing then needs only E held.
        Engine.Run(0.2f);
        Engine.SetAxis("Vertical", 0);
        Engine.Press("E");
        Engine.Run(1);
        Assert.True(p.GetComponent<FPSControllerExtended>().isLadder);
        // One second of climbing lifts the player from 1 to 2, and the drawn axe is hidden on the
        // ladder.
        Assert.Equal(2, p.transform.position.y, 0.05);
        Assert.False(axe.activeSelf);
        Engine.Run(2.5f);
        Engine.Release("E");
        Engine.Run(0.5f);
        // After release the player stands on the loft: top 3 plus half the 2-unit controller gives
        // y 4. x past 1.5 shows the step-off, and the motor is re-enabled.
        Assert.Equal(4, p.transform.position.y, 0.01);
        Assert.True(p.transform.position.x > 1.5f);
        Assert.True(p.GetComponent<CharacterMotor>().enabled);
        Assert.True(Sounds("ladder step") >= 5);
    }

    [Fact]
    public void RightClickOnAnInteractableShowsItsExamineTextAsASubtitle()
    {
        Rig();
        Item(Interactable.Type.Static).examineText = "A rusty pipe.";
        Engine.Frame();
        // Looking at the item shows the examine cursor.
        Assert.True(Shown("examine cursor"));
        Engine.Tap("Mouse1");
        // A right click shows examineText over the subtitle background, and it clears within 3 s.
        Assert.True(Shown("A rusty pipe.") && Shown("subtitle background"));
        Engine.Run(3);
        Assert.False(Shown("A rusty pipe."));
    }

    [Fact]
    public void HeldObjectHangsOnTheGrabPointRightClickThrowsAPullObjectIsDraggedWithItsSound()
    {
        var p = Rig();
        var rock = Item(Interactable.Type.Physical_Grab, "Rock").gameObject;
        var body = rock.AddComponent<Rigidbody>();
        Engine.Press("Mouse0");
        Engine.Frame();
        // Holding Mouse0 joins the rock to the body on the rig's FixedJoint object and turns off
        // its gravity so it hangs.
        Assert.Equal(GameObject.Find("FixedJoint").GetComponent<Rigidbody>(), rock.GetComponent<FixedJoint>().connectedBody);
        Assert.False(body.useGravity);
        Engine.Tap("Mouse1");
        Assert.Null(rock.GetComponent<FixedJoint>());
        // A right click while holding throws: joint removed, gravity back on, and speed above 5
        // along the view.
        Assert.True(body.useGravity && body.velocity.z > 5);
        Engine.Release("Mouse0");
        Engine.Frame();
        // The rock is moved aside so it does not block the crate.
        rock.transform.position = new Vector3(5, 0, 5);

        var crate = Item(Interactable.Type.Physical_Grab, "Crate");
        crate.isPull = true;
        crate.dragSpeed = 1.5f;
        crate.dragSfx = Scenes.Clip("scrape");
        crate.gameObject.AddComponent<Rigidbody>();
        var sound = crate.gameObject.AddComponent<AudioSource>();
        Engine.Press("Mouse0");
        Engine.Frame();
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        // While pulling, the walk speed becomes dragSpeed 1.5. In a second the player reaches 1.5
        // and the crate moves from 1.5 to 3, keeping its gap.
        Assert.Equal(1.5, p.transform.position.z, 0.05);
        Assert.Equal(3, crate.transform.position.z, 0.05);
        // The drag sound is started only once and keeps playing.
        Assert.True(sound.isPlaying && Sounds("scrape") == 1);
        Engine.Release("Mouse0");
        Engine.Frame();
        // Release unparents the crate, stops its sound and restores speed 4.
        Assert.Null(crate.transform.parent);
        Assert.False(sound.isPlaying);
        Assert.Equal(4, Speed(p));
    }

    [Fact]
    public void KeyUnlocksTheDoorThatThenOpensAndClosesAPhysicalDoorSwingsToItsAngle()
    {
        Rig();
        var door = Item(Interactable.Type.Door, "Door");
        door.locked = true;
        door.examineText = "Locked.";
        door.doorLocked = Scenes.Clip("rattle");
        door.unlockSfx = Scenes.Clip("unlock");
        door.openedText = "It opens.";
        door.doorOpenAnimation = "open";
        door.doorOpenSfx = Scenes.Clip("creak");
        door.closeAnimation = "close";
        door.closeSfx = Scenes.Clip("slam");
        var anim = door.gameObject.AddComponent<Animation>();
        foreach (var name in new[] { "open", "close" }) anim.AddClip(new AnimationClip(name, 1), name);
        Engine.Tap("Mouse0");
        // Clicking the locked door plays doorLocked and shows examineText.
        Assert.True(Sounds("rattle") == 1 && Shown("Locked."));
        // The key at z 1 stands in front of the door, so the next click takes it; keyTargetName
        // names the door object.
        var key = Item(Interactable.Type.Key_Pickup, "Key", 1);
        key.keyTargetName = "Door";
        key.keyPickupSfx = Scenes.Clip("keys");
        Engine.Tap("Mouse0");
        Assert.True(!door.locked && !key && Sounds("keys") == 1);
        Engine.Tap("Mouse0");
        // The first click after unlocking plays unlockSfx and shows openedText, but the door stays
        // closed.
        Assert.True(Sounds("unlock") == 1 && Shown("It opens.") && door.isClosed);
        Engine.Tap("Mouse0");
        Assert.True(anim.IsPlaying("open") && Sounds("creak") == 1 && !door.isClosed);
        Engine.Tap("Mouse0");
        // A click during the 1 s open clip is ignored; once the clip ends, a click closes the
        // door.
        Assert.True(anim.IsPlaying("open") && !door.isClosed);
        Engine.Run(1);
        Engine.Tap("Mouse0");
        Assert.True(anim.IsPlaying("close") && Sounds("slam") == 1 && door.isClosed);

        Object.Destroy(door.gameObject);
        var gate = Item(Interactable.Type.Door, "Gate");
        gate.physicalDoor = true;
        gate.openClockwise = true;
        gate.openForce = 90;
        gate.minAngle = 10;
        gate.maxAngle = 90;
        gate.doorOpenSfx = Scenes.Clip("gate creak");
        // The gate starts at minAngle 10. Holding Mouse0 and pushing Mouse Y swings it on a
        // HingeJoint.
        gate.transform.localEulerAngles = new Vector3(0, 10, 0);
        gate.gameObject.AddComponent<Rigidbody>();
        gate.gameObject.AddComponent<AudioSource>();
        Engine.Frame();
        Engine.Press("Mouse0");
        Engine.SetAxis("Mouse Y", 1);
        Engine.Run(0.5f);
        // After 0.5 s it is at 53.2; one second later it rests at maxAngle 90 and the joint is
        // removed.
        Assert.Equal(53.2, gate.transform.localEulerAngles.y, 0.1);
        Assert.True(gate.GetComponent<HingeJoint>() && Sounds("gate creak") == 1);
        Engine.Run(1);
        Assert.Equal(90, gate.transform.localEulerAngles.y, 0.01);
        Assert.Null(gate.GetComponent<HingeJoint>());
    }

    [Fact]
    public void PickupsHealUpTo100AddBatteryTimeGiveTheFlashlightAndTheWeaponAndGo()
    {
        var p = Rig();
        var types = new[] { Interactable.Type.First_Aid_Kit, Interactable.Type.First_Aid_Kit, Interactable.Type.Battery_recharge, Interactable.Type.Flashlight, Interactable.Type.Weapon };
        // Items sit at z 0.8, 1.05, 1.3, 1.55 and 1.8, so each click takes the nearest one left.
        var items = types.Select((t, i) => Item(t, t.ToString() + i, 0.8f + 0.25f * i)).ToArray();
        foreach (var kit in items.Take(2)) { kit.healthAmount = 30; kit.healthPickupSfx = Scenes.Clip("medkit"); }
        items[2].batteryRechargeTime = 50;
        items[2].pickupSfx = Scenes.Clip("battery");
        items[3].flashlightPickupSfx = Scenes.Clip("flashlight pickup");
        items[4].weaponName = "Axe";
        var health = p.GetComponent<HealthComponent>();
        var move = p.GetComponent<FPSControllerExtended>();
        health.health = 50;
        Engine.Tap("Mouse0");
        Assert.Equal(80, health.health);
        Engine.Tap("Mouse0");
        // Two kits of 30 on 50 health: 80, then 110 capped to 100.
        Assert.Equal(100, health.health);
        Engine.Tap("Mouse0");
        // With batteryRechargeTime 50, counter and flashlightTime both reach 150.
        Assert.Equal(150, move.counter);
        Assert.Equal(150, move.flashlightTime);
        Engine.Tap("Mouse0");
        Assert.True(move.haveFlashlight);
        Engine.Tap("Mouse0");
        Assert.True(p.GetComponent<MeleeHandler>().weapons[0].have);
        // Every picked-up item is destroyed.
        Assert.All(items, i => Assert.False(i));
        Assert.True(Sounds("medkit") == 2 && Sounds("battery") == 1 && Sounds("flashlight pickup") == 1);
    }

    [Fact]
    public void ADocumentIsShownPausedAndFiledThenReadAgainFromTheInventory()
    {
        var p = Rig();
        var doc = Item(Interactable.Type.Document, "Letter");
        doc.documentName = "A letter";
        doc.examineText = "Dear John";
        doc.pauseGame = true;
        doc.readSfx = Scenes.Clip("paper");
        doc.documentwidth = 400;
        doc.documentHeight = 300;
        var renderer = doc.gameObject.AddComponent<Renderer>();
        Engine.Frame();
        Engine.Tap("Mouse0");
        // Reading shows the text, plays readSfx and, with pauseGame, stops time.
        Assert.True(Shown("Dear John") && Sounds("paper") == 1 && Time.timeScale == 0);
        // The document moves under the player's Documents child with its renderer off, so it
        // leaves the world but stays in the inventory.
        Assert.Equal(p.transform.Find("Documents"), doc.transform.parent);
        Assert.False(renderer.enabled);
        Engine.Tap("Mouse0");
        Assert.False(Shown("Dear John"));
        Assert.Equal(1, Time.timeScale);
        Engine.Tap("I");
        Assert.True(Shown("My Documents") && Shown("A letter") && Time.timeScale == 0);
        Engine.Click(960, 85);
        // Clicking the entry reopens the text and plays the sound again; Escape then closes only
        // the text.
        Assert.True(Shown("Dear John") && Sounds("paper") == 2);
        Engine.Tap("Escape");
        Assert.True(Shown("A letter") && !Shown("Dear John"));
        Engine.Tap("I");
        Assert.False(Shown("My Documents"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ATriggerRunsItsEffectsForItsCountACameraCutShowsItsCameraUntilEscape()
    {
        var p = Rig();
        var lever = Item(Interactable.Type.Trigger, "Lever");
        lever.triggerCount = 4;
        lever.muteAudio = true;
        lever.playAudio = Scenes.Clip("clunk");
        lever.playAnimation = new AnimationClip("pull", 1);
        lever.isLight = true;
        lever.callFunction = "Ring";
        var anim = lever.gameObject.AddComponent<Animation>();
        anim.AddClip(lever.playAnimation, "pull");
        var bulb = new GameObject("Bulb").AddComponent<Light>();
        bulb.transform.parent = lever.transform;
        var bell = lever.gameObject.AddComponent<Bell>();
        var music = Camera.main.GetComponent<AudioSource>();
        music.clip = Scenes.Clip("ambience");
        music.loop = true;
        music.Play();
        Engine.Tap("Mouse0");
        // The first of four uses stops the camera's music, plays clunk and the pull clip, and
        // switches the child light off. callFunction with no parameter sends Ring.
        Assert.True(!music.isPlaying && Sounds("clunk") == 1 && anim.IsPlaying("pull") && !bulb.enabled);
        Assert.Equal("ring ", bell.heard);
        lever.muteAudio = false;
        lever.musicclip = Scenes.Clip("music");
        lever.loopAudio = true;
        // The next uses send the parameter parsed from its string as int, float and string.
        foreach (var (call, type, value) in new[] { ("Count", Interactable.msgtype.Int, "3"), ("Weigh", Interactable.msgtype.Float, "2"), ("Say", Interactable.msgtype.String, "hi") })
        {
            lever.callFunction = call;
            lever.parameterType = type;
            lever.parameterValue = value;
            Engine.Tap("Mouse0");
        }
        Assert.Equal("ring 3 2f hi ", bell.heard);
        // Four uses toggled the light off, on, off, on; with muteAudio off the looped musicclip
        // now plays.
        Assert.True(music.isPlaying && music.loop && music.clip.name == "music" && bulb.enabled);
        // triggerCount is spent after four uses, so this fifth click does nothing.
        Engine.Tap("Mouse0");
        Assert.True(Sounds("clunk") == 4 && lever.triggerCount == 0);

        // The window at z 1 stands in front of the lever, so clicks reach it.
        var window = Item(Interactable.Type.Camera_Cut, "Window", 1);
        window.examineText = "The yard.";
        var yard = new GameObject("Yard Camera").AddComponent<Camera>();
        yard.enabled = false;
        yard.transform.parent = window.transform;
        Engine.Tap("Mouse1");
        // A right click turns on the child camera at depth 2, shows examineText and stops all
        // movement.
        Assert.True(yard.enabled && yard.depth == 2 && Shown("The yard."));
        Assert.False(p.GetComponent<CharacterMotor>().enabled || p.GetComponent<FPSControllerExtended>().enabled);
        Engine.Tap("Escape");
        // Escape switches the cut camera off and gives control back.
        Assert.True(!yard.enabled && !Shown("The yard.") && p.GetComponent<CharacterMotor>().enabled);
    }

    [Fact]
    public void AHighlightableInViewGetsTheOutlineAndItsShaderBackWhenTheViewLeaves()
    {
        Rig();
        var vase = Item(Interactable.Type.Static, "Vase");
        vase.isHighlightable = true;
        vase.highlightColor = Color.green;
        var material = vase.gameObject.AddComponent<Renderer>().material;
        var jar = Item(Interactable.Type.Static, "Jar");
        jar.transform.position = new Vector3(0.5f, 1.8f, 1.5f);
        jar.isHighlightable = true;
        var jarMaterial = jar.gameObject.AddComponent<Renderer>().material;
        Engine.Frame();
        // The vase straight ahead takes the outline shader in its highlightColor.
        Assert.Equal("Toon/Basic Outline", material.shader.name);
        Assert.Equal(Color.green, material.GetColor("_OutlineColor"));
        Engine.SetAxis("Mouse X", 1);
        Engine.Frame();
        Engine.SetAxis("Mouse X", 0);
        Engine.Frame();
        Assert.Equal("Toon/Basic Outline", jarMaterial.shader.name);
        // One frame of Mouse X turns the view 15° right. The jar at x 0.5 takes the outline, and
        // the vase is back on Standard.
        Assert.Equal("Standard", material.shader.name);
        Engine.SetAxis("Mouse X", 1);
        Engine.Run(0.1f);
        // Turning further leaves the jar out of view, and its shader is restored.
        Assert.Equal("Standard", jarMaterial.shader.name);
    }

    [Fact]
    public void TheWeaponKeyDrawsAndHolstersAClickSwingsAndHitsTheTargetAfterTheDelay()
    {
        var p = Rig();
        p.GetComponent<MeleeHandler>().weapons[0].have = true;
        var axe = Camera.main.transform.Find("Weapons").Find("Axe").gameObject;
        var anim = axe.GetComponent<Animation>();
        var ghoul = Scenes.Box("Ghoul", new Vector3(0, 1.8f, 1.5f), Vector3.one, "Flesh");
        ghoul.layer = 9;
        var enemy = ghoul.AddComponent<EnemyHealth>();
        // Health 40 takes two hits of 20.
        enemy.health = 40;
        Engine.Tap("Alpha1");
        // Alpha1 draws the axe with its withdraw clip and draw sound; it idles after 0.5 s.
        Assert.True(axe.activeSelf && anim.IsPlaying("withdraw") && Sounds("axe draw") == 1);
        Engine.Run(0.5f);
        Assert.True(anim.IsPlaying("idle"));
        Engine.Tap("Mouse0");
        Assert.True(anim.IsPlaying("swing") && Sounds("axe swing") == 1);
        Engine.Run(1.3f);
        Assert.Equal(40, enemy.health);
        Engine.Run(0.2f);
        // The hit lands between 1.3 and 1.5 s after the click, taking 40 to 20.
        Assert.Equal(20, enemy.health);
        Assert.Equal(1, Sounds("axe hit"));
        Engine.Run(1);
        Engine.Tap("Mouse0");
        Engine.Run(1.6f);
        // The second swing takes the last 20 and the ghoul is destroyed.
        Assert.False(ghoul);
        Engine.Tap("Alpha1");
        Assert.True(axe.activeSelf);
        Engine.Run(0.5f);
        Engine.Tap("Alpha1");
        Engine.Run(0.5f);
        // The axe is still active right after the next tap, and inactive 0.5 s after the tap that
        // follows.
        Assert.False(axe.activeSelf);
    }

    [Fact]
    public void AfterAnAxeSwingPastTheKnifesOneTheKnifeIsDrawnAndOnlyAWalkAnimationStopsTheCameraBob()
    {
        var p = Rig();
        var melee = p.GetComponent<MeleeHandler>();
        var axe = melee.weapons[0];
        axe.have = true;
        axe.walkAnim = new AnimationClip("walk", 1);
        // Keeps the axe's first attack and adds chop and hack, each 2 s long.
        axe.attackAnim = new[] { axe.attackAnim[0], new AnimationClip("chop", 2), new AnimationClip("hack", 2) };
        var weapons = Camera.main.transform.Find("Weapons");
        var axeAnim = weapons.Find("Axe").GetComponent<Animation>();
        foreach (var clip in axe.attackAnim.Skip(1).Append(axe.walkAnim)) axeAnim.AddClip(clip, clip.name);
        // The knife has no walkAnim and only one attack.
        var knife = new MeleeHandler.weaponS { name = "Knife", inputKey = KeyCode.Alpha2, have = true, idleAnim = new AnimationClip("knife idle", 1), attackAnim = new[] { new AnimationClip("stab", 1) } };
        melee.weapons = new[] { axe, knife };
        var model = new GameObject("Knife");
        model.transform.parent = weapons;
        var knifeAnim = model.AddComponent<Animation>();
        knifeAnim.AddClip(knife.idleAnim, "knife idle");
        knifeAnim.AddClip(knife.attackAnim[0], "stab");
        var cam = Camera.main.transform;
        Engine.Tap("Alpha1");
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        Assert.True(axeAnim.IsPlaying("walk"));
        // While walking with a walkAnim playing, the camera stays at rest (0, 0.8, 0).
        Assert.Equal(new Vector3(0, 0.8f, 0), cam.localPosition);
        Engine.SetAxis("Vertical", 0);
        // Swings repeat 2.1 s apart until the axe plays an attack other than swing; one more wait
        // lets it finish.
        do { Engine.Run(2.1f); Engine.Tap("Mouse0"); } while (axeAnim.IsPlaying("swing"));
        Engine.Run(2.1f);
        // The knife is drawn while the last axe attack was past the knife's only one, and no
        // exception may be logged.
        Engine.Tap("Alpha2");
        Engine.Run(0.5f);
        Assert.True(model.activeSelf && knifeAnim.IsPlaying("knife idle"));
        Assert.DoesNotContain(Engine.Log, l => l.StartsWith("exception"));
        Engine.SetAxis("Vertical", 1);
        Engine.Run(1);
        // With no walk clip, walking bobs the camera again.
        Assert.NotEqual(new Vector3(0, 0.8f, 0), cam.localPosition);
    }

    [Fact]
    public void FallsAndHurtsCostHealthWithTheHurtLayoutAtZeroThePlayerDiesAndTheSceneReloads()
    {
        GameObject p = null;
        // The builder reassigns p on every load, so after a reload p names the new player.
        Engine.AddScene("Cellar", () => p = Rig(8));
        Engine.LoadScene("Cellar");
        var health = p.GetComponent<HealthComponent>();
        Engine.Run(1);
        // The fall from y 8 costs 5 health, plays hurt, and shows both the hurt layout and the
        // health text.
        Assert.Equal(95, health.health);
        Assert.Equal(1, Sounds("hurt"));
        Assert.Equal("hurt layout", GameObject.Find("HurtLayout").GetComponent<GUITexture>().texture.name);
        Assert.True(Shown("Health: 95"));
        p.SendMessage("SubtractHealth", 1f);
        Engine.Run(0.1f);
        p.SendMessage("SubtractHealth", 1f);
        Engine.Run(0.4f);
        // Health is now 93, and 0.4 s after the last hurt the layout is gone.
        Assert.Null(GameObject.Find("HurtLayout"));
        p.GetComponent<HealthGui>().guiType = HealthGui.htype.Graphical;
        Engine.Frame();
        // In graphical mode the box is 100 wide and the label 93, matching health.
        Assert.True(Drawn("Box", 100) && Drawn("Label", 93));
        p.GetComponent<MeleeHandler>().weapons[0].have = true;
        Engine.Tap("Alpha1");
        p.SendMessage("SubtractHealth", 93f);
        Engine.Frame();
        // Health 0 plays die, takes away control and hides the drawn axe.
        Assert.True(Sounds("die") == 1 && !p.GetComponent<CharacterMotor>().canControl && !p.GetComponent<FPSControllerExtended>().enabled);
        Assert.False(Camera.main.transform.Find("Weapons").Find("Axe").gameObject.activeSelf);
        Engine.Run(5);
        Assert.NotNull(GameObject.Find("HurtLayout"));
        Assert.Equal(1, Engine.Log.Count(l => l == "scene loaded: Cellar"));
        Engine.Run(1);
        // The scene reloads between 5 and 6 s after death, and the new player has 100.
        Assert.Equal(2, Engine.Log.Count(l => l == "scene loaded: Cellar"));
        Assert.Equal(100, p.GetComponent<HealthComponent>().health);
    }

    [Fact]
    public void FootstepsFollowTheSurfaceAndTheGaitJumpAndFlashlightSound()
    {
        var p = Rig();
        // z -25 keeps the player on the default concrete while walking.
        p.transform.position = new Vector3(0, 1, -25);
        // The boards' top is -0.45 + 0.5 = 0.05, so a player at 1.05 stands on them.
        Scenes.Box("Boards", new Vector3(10, -0.45f, 8), new Vector3(4, 1, 20), "Wood");
        p.GetComponent<FPSControllerExtended>().haveFlashlight = true;
        Engine.Run(1);
        float floor = p.transform.position.y;
        Engine.Tap("Jump");
        // The second tap comes while airborne and makes no sound.
        Engine.Tap("Jump");
        Assert.True(Sounds("jump") == 1 && p.transform.position.y > floor + 0.2f);
        Engine.Tap("F");
        Assert.Equal(1, Sounds("flashlight click"));
        Engine.Run(1);
        Engine.SetAxis("Vertical", 1);
        var walk = Times("concrete step", 1.3f);
        Engine.Press("LeftShift");
        var run = Times("concrete step", 1.5f);
        Engine.Release("LeftShift");
        Engine.Frame();
        p.transform.position = new Vector3(10, 1.05f, 0);
        Assert.NotEmpty(Times("wood step", 1));
        Engine.Press("C");
        var crouch = Times("wood step", 2);
        // Steps come every 0.5 s walking, 0.3 s sprinting and 0.8 s crouched on wood.
        Assert.Equal(0.5, walk[1] - walk[0], 0.01);
        Assert.Equal(0.3, run[1] - run[0], 0.01);
        Assert.Equal(0.8, crouch[1] - crouch[0], 0.01);
    }
}
