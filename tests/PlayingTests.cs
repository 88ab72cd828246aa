/*
 * Exercises play inside the level: walking and jumping with their sounds, obstacle hits and the
 * heart display, picking up masks and dragging them by mouse or gamepad, the colour platforms the
 * masks reveal, mask recall keys, checkpoints and the fall back to a checkpoint. Each test starts
 * the level with Play.Start, which runs past the opening cover, and then drives the player by
 * passing key, mouse and pad words to Play.Frames. World points become mouse words through
 * Play.Mouse. PickUpRedAndGreen and Drag hold the input sequences that several tests share.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayingTests
{
    /// <summary>
    /// Gives the live position of the first active object with that name, so it must be called
    /// again after anything moves.
    /// </summary>
    static Vector3 Pos(string name) => Play.Find(name).transform.position;

    /// <summary>Walks to the red and then the green pickup and presses E at each.</summary>
    static void PickUpRedAndGreen()
    {
        // 30 frames of walking right reach the red pickup and 20 more reach the green one. The 60
        // idle frames let the pickup notifications play out.
        Play.Frames(30, "d");
        Play.Frames(1, "e");
        Play.Frames(20, "d");
        Play.Frames(1, "e");
        Play.Frames(60);
    }

    static void Drag(string mask, Vector3 to)
    {
        // Click on the mask, keep the click held for 20 frames while moving to the target, then
        // release there with a click-free frame.
        Play.Frames(1, Play.Mouse(Pos(mask)), "click");
        Play.Frames(20, Play.Mouse(to), "click");
        Play.Frames(1, Play.Mouse(to));
    }

    [Fact]
    public void WalkAndJump()
    {
        Play.Start();
        var body = Play.Get<Rigidbody2D>("Player");
        var sfx = Play.Get<AudioSource>("SoundManager");
        Play.Frames(30, "d");
        Assert.True(Pos("Player").x > -5.5f);

        // The player starts at x -6. One Space press plays a clip whose name starts with Jump.
        Play.Frames(1, "space");
        Assert.StartsWith("Jump", sfx.clip.name);
        Play.Frames(10);
        Assert.True(Pos("Player").y > -2.2f);
        float vy = body.linearVelocity.y;
        Play.Frames(1, "space");
        // A second Space while airborne adds no lift, so upward speed keeps falling.
        Assert.True(body.linearVelocity.y < vy, "Space in the air does nothing");

        var movement = Play.Get<Player_movement>("Player");
        while (!movement.is_grounded) Play.Frames(1);
        Assert.Equal("Land", sfx.clip.name);
        Assert.True(sfx.isPlaying);
        // Landing plays the Land clip and leaves the player resting at y -2.5.
        Assert.Equal(-2.5f, Pos("Player").y, 1);
    }

    [Fact]
    public void ThirdObstacleHitRestartsTheLevel()
    {
        Play.Start();
        var hearts = Play.Find("Hearts").transform;
        Play.Frames(150, "d");
        // After the first hit only heart child 1 is active. After the second, only child 2 is.
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => hearts.GetChild(i).gameObject.activeSelf));
        // Backing off 30 frames and walking 90 frames right runs into the obstacle again.
        Play.Frames(30, "a");
        Play.Frames(90, "d");
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => hearts.GetChild(i).gameObject.activeSelf));
        var player = Play.Find("Player");
        Play.Frames(30, "a");
        Play.Frames(90, "d");
        // The third hit logs a death and brings up the cover. After 40 frames a new Player stands
        // at x -6 with Heart0 shown again.
        Assert.Contains("you died", Play.Take());
        Assert.True(Play.Find("Cover").activeSelf);
        Play.Frames(40);
        Assert.NotSame(player, Play.Find("Player"));
        Assert.Equal(-6f, Pos("Player").x, 2);
        Assert.True(Play.Find("Heart0").activeSelf);
    }

    [Fact]
    public void PickUpMask()
    {
        Play.Start();
        Play.Frames(30, "d");
        var mask = Play.Get<mask_controller>("mask_1");
        // A mask's controller stays disabled until its pickup is used. Then the mask snaps to the
        // player and a notification names it, while mask_2 stays disabled.
        Assert.False(mask.enabled);
        Play.Frames(1, "e");
        Assert.True(mask.enabled);
        Assert.Equal(Pos("Player").x, Pos("mask_1").x, 1);
        Assert.True(Play.Find("redMask").activeSelf);
        Assert.Equal("Picked up the red mask", Play.Find("NotificationTemplate(Clone)").GetComponentInChildren<TMPro.TextMeshProUGUI>().text);
        Assert.False(Play.Get<mask_controller>("mask_2").enabled);
    }

    [Fact]
    public void DragTopMostMask()
    {
        Play.Start();
        PickUpRedAndGreen();
        var red = Pos("mask_1");
        var green = Pos("mask_2");
        // Pressing on a mask lights it and plays the charge sound. Holding and moving for 20
        // frames carries only that mask and starts the hum.
        Play.Frames(1, Play.Mouse(red), "click");
        Assert.Contains("MaskCharge", Play.Playing());
        Assert.True(Play.Find("redMaskLight").activeSelf);
        Play.Frames(20, Play.Mouse(new Vector3(2, -3.5f)), "click");
        Assert.Equal(2f, Pos("mask_1").x, 2);
        Assert.Equal(green.x, Pos("mask_2").x, 2);
        Assert.Contains("MaskHum", Play.Playing());

        // Releasing plays the disperse sound, stops the hum and turns the light off. Later mouse
        // movement without a click leaves the mask in place.
        Play.Frames(1, Play.Mouse(new Vector3(2, -3.5f)));
        Assert.Contains("MaskDisperse", Play.Playing());
        Assert.DoesNotContain("MaskHum", Play.Playing());
        Assert.False(Play.Find("redMask").transform.GetChild(0).gameObject.activeSelf);
        Play.Frames(10, Play.Mouse(new Vector3(5, 0)));
        Assert.Equal(2f, Pos("mask_1").x, 2);

        // Where masks overlap, the one with the higher sorting order is taken.
        var overlap = green + new Vector3(0.5f, 0);
        Drag("mask_1", overlap);
        // Red now sits half a unit from green, under the press point, and green's sorting order is
        // raised to 1, so green is the one lifted.
        Play.Find("mask_2").GetComponent<SpriteRenderer>().sortingOrder = 1;
        Drag("mask_2", new Vector3(-2, 1));
        Assert.Equal(overlap.x, Pos("mask_1").x, 2);
        Assert.Equal(-2f, Pos("mask_2").x, 2);

        // Gamepad: the right stick moves mask_<choice>; the trigger cycles the choice.
        Play.Frames(30, "pad", "rstick=1,0");
        Assert.Equal(overlap.x + 2.5f, Pos("mask_1").x, 1);
        Assert.Equal(-2f, Pos("mask_2").x, 2);
        Play.Frames(1, "pad", "rtrigger");
        // After the trigger switches to mask_2, 300 frames of stick-down stop at y -4.5. That is
        // pixel row 0 in Play.Mouse's mapping, the bottom edge of the screen.
        Play.Frames(300, "pad", "rstick=0,-1");
        Assert.Equal(-4.5f, Pos("mask_2").y, 2);
    }

    [Fact]
    public void OnlyTheDraggedMaskLightsUpAndSounds()
    {
        Play.Start();
        PickUpRedAndGreen();
        var redLight = Play.Find("redMask").transform.GetChild(0).gameObject;
        var greenLight = Play.Find("greenMask").transform.GetChild(0).gameObject;
        var empty = Play.Mouse(new Vector3(4, 2));
        // A click on empty space lights nothing and sounds nothing, on press or release.
        Play.Frames(1, empty, "click");
        Assert.False(redLight.activeSelf || greenLight.activeSelf);
        Assert.DoesNotContain("MaskCharge", Play.Playing());
        Play.Frames(1, empty);
        Assert.DoesNotContain("MaskDisperse", Play.Playing());

        // A release before the hum has started keeps it from starting.
        var red = Play.Mouse(Pos("mask_1"));
        Play.Frames(1, red, "click");
        Assert.True(redLight.activeSelf);
        Assert.False(greenLight.activeSelf);
        // Held for 6 frames in all and then released, which is too short for the hum that 20 held
        // frames started.
        Play.Frames(5, red, "click");
        Play.Frames(30, red);
        Assert.DoesNotContain("MaskHum", Play.Playing());

        // A mask named without '_' still drags while a gamepad is connected.
        Play.Find("mask_1").name = "redmask";
        var to = new Vector3(2, -3.5f);
        // Clears the log so the final check covers only this drag.
        Play.Take();
        Play.Frames(1, Play.Mouse(Pos("redmask")), "click", "pad");
        Play.Frames(20, Play.Mouse(to), "click", "pad");
        Play.Frames(1, Play.Mouse(to), "pad");
        Assert.Equal(2f, Pos("redmask").x, 2);
        Assert.DoesNotContain("Error", Play.Take());
    }

    [Fact]
    public void ColourPlatformsNeedAllTheirBits()
    {
        Play.Start();
        PickUpRedAndGreen();
        Drag("mask_1", new Vector3(3, -3.5f));
        var orange = Play.Find("Sections").transform.GetChild(2).gameObject;
        Play.Frames(2);
        // The red mask alone leaves the orange section without collision or visibility: default
        // layer, trigger collider, zero alpha. Section 1 stays solid.
        Assert.Equal(LayerMask.NameToLayer("Default"), orange.layer);
        Assert.True(orange.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(0f, orange.GetComponent<SpriteRenderer>().color.a);
        Assert.False(Play.Find("Sections").transform.GetChild(1).GetComponent<BoxCollider2D>().isTrigger);

        var player = Play.Find("Player").transform;
        // The player set over the hidden tile falls through it.
        player.position = new Vector3(3.5f, -2.4f);
        Play.Frames(20);
        Assert.True(player.position.y < -2.7f, "a hidden tile lets the player fall");
        player.position = new Vector3(-6, -2.5f);

        Drag("mask_2", new Vector3(3, -3.5f));
        Play.Frames(2);
        // With both masks over it, the orange section becomes solid, visible ground that the
        // player stands on at y -2.5.
        Assert.Equal(LayerMask.NameToLayer("Ground"), orange.layer);
        Assert.False(orange.GetComponent<BoxCollider2D>().isTrigger);
        Assert.Equal(1f, orange.GetComponent<SpriteRenderer>().color.a);
        player.position = new Vector3(2.5f, -2.4f);
        Play.Frames(30);
        Assert.Equal(-2.5f, player.position.y, 2);

        // At resolution 2 each tile's collider covers its half-unit tile.
        var sprite = Play.Get<SpriteRenderer>("RedPlatform").sprite;
        var fine = new GameObject("FinePlatform");
        fine.transform.position = new Vector3(-6, 0);
        fine.transform.localScale = new Vector3(2, 1, 1);
        fine.AddComponent<SpriteRenderer>().sprite = sprite;
        fine.AddComponent<BoxCollider2D>().isTrigger = true;
        var render = fine.AddComponent<RenderPlatform>();
        // A platform scaled 2 by 1 at 2 tiles per unit gives 4 × 2 = 8 tiles, each half a unit
        // square.
        render.resolution = 2;
        render.sectionSprite = sprite;
        render.sectionsparent = new GameObject("FineSections").transform;
        Play.Frames(1);
        var tiles = Play.Find("FineSections").transform.Cast<Transform>();
        Assert.Equal(8, tiles.Count());
        Assert.All(tiles, t => Assert.Equal(new Vector3(0.5f, 0.5f), t.GetComponent<BoxCollider2D>().bounds.size));
    }

    [Fact]
    public void RecallMasksAndCheckpoints()
    {
        Play.Start();
        PickUpRedAndGreen();
        Drag("mask_1", new Vector3(2, -3.5f));
        Drag("mask_2", new Vector3(3, -3.5f));
        var blue = Pos("mask_3");
        // Key 1 brings mask_1 to the player and leaves mask_2 where it was. Key 3 leaves the blue
        // mask, which was never picked up, where it lies.
        Play.Frames(1, "1");
        Assert.Equal(Pos("Player").x, Pos("mask_1").x, 2);
        Assert.Equal(3f, Pos("mask_2").x, 2);
        Play.Frames(1, "2");
        Play.Frames(1, "3");
        Assert.Equal(Pos("Player").x, Pos("mask_2").x, 2);
        Assert.Equal(blue, Pos("mask_3"));

        Drag("mask_1", new Vector3(2, -3.5f));
        var checkpoints = Play.Get<CheckpointHandler>("Checkpoints");
        // Teleporting also moves both held masks to the checkpoint, but not the blue one.
        checkpoints.TeleportToCheckpoint(1);
        Assert.Equal(Pos("Checkpoint1"), Pos("Player"));
        Assert.Equal(Pos("Checkpoint1"), Pos("mask_1"));
        Assert.Equal(Pos("Checkpoint1"), Pos("mask_2"));
        Assert.Equal(blue, Pos("mask_3"));

        Play.Take();
        checkpoints.TeleportToCheckpoint(2);
        checkpoints.TeleportToCheckpoint(-1);
        // IDs 2 and -1 each log one out-of-range warning, and the player stays at checkpoint 1.
        Assert.Equal(2, Play.Take().Split("Warning: Checkpoint ID out of range!").Length - 1);
        Assert.Equal(Pos("Checkpoint1"), Pos("Player"));
    }

    [Fact]
    public void FallingIntoTheGapReturnsToCheckpointZero()
    {
        Play.Start();
        // Placed at x 1, the player drops into the gap and is returned to Checkpoint0 within 60
        // frames.
        Play.Find("Player").transform.position = new Vector3(1, -2.5f);
        Play.Frames(60);
        Assert.Equal(Pos("Checkpoint0"), Pos("Player"));
    }
}
