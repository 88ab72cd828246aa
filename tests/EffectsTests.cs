/*
 * Checks visual helpers frame by frame: the circle wipe and a scale tween, the pickup spin-away, a
 * prompt turning with the camera, the crosshair following the mouse, collision and trigger relays
 * filtered by tag, and colliders switched by masks. Tests overwrite fields such as event wiring
 * and tags through Engine.Set, and Event wraps a counter in a UnityEvent to show how often a relay
 * fires.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class EffectsTests
{
    static Vector3 Pos(string name) => Play.Find(name).transform.position;

    [Fact]
    public void TweensAndFacing()
    {
        Play.Start();
        var wipe = Play.Get<CircleWipeHandler>("CircleWipe");
        var rect = Play.Get<RectTransform>("CircleWipe");
        // The wipe still animates with timeScale 0, so it does not run on scaled time.
        Time.timeScale = 0;
        wipe.TransitionEnter();
        Assert.True(rect.sizeDelta.x > 3900f);
        Play.Frames(15);
        // Enter shrinks the wipe from about 4000 across; exit restarts it below 100 and grows it
        // back to exactly 4000 within 31 frames.
        Assert.InRange(rect.sizeDelta.x, 1f, 3999f);
        wipe.TransitionExit();
        Assert.True(rect.sizeDelta.x < 100f);
        Play.Frames(31);
        Assert.Equal(4000f, rect.sizeDelta.x);
        Time.timeScale = 1;

        var sign = Play.Find("Sign").transform;
        int completed = 0;
        Engine.Set(Play.Get<TweenToScale>("Sign"), "onTweenComplete", Event(() => completed++));
        Play.Get<TweenToScale>("Sign").Activate();
        Play.Frames(8);
        // At 8 of 16 frames, x lies between its start and the 0.9 it ends on; the completion event
        // fires once, at the end.
        Assert.InRange(sign.localScale.x, 0.61f, 0.89f);
        Play.Frames(8);
        Assert.Equal((0.9f, 1.2f, 1), (sign.localScale.x, sign.localScale.y, completed));

        // Picking up the red mask spins its pickup away.
        Play.Frames(30, "d");
        Play.Frames(1, "e");
        var pickup = Play.Find("redPickup");
        Play.Frames(15);
        Assert.NotEqual(Quaternion.identity, pickup.transform.rotation);
        Play.Frames(16);
        // After 31 frames the pickup has shrunk to zero and its renderer is off, but the object
        // stays active for about 31 more frames.
        Assert.Equal(Vector3.zero, pickup.transform.localScale);
        Assert.False(pickup.GetComponent<SpriteRenderer>().enabled);
        Assert.True(pickup.activeSelf);
        Play.Frames(31);
        Assert.False(pickup.activeSelf);

        var camera = Play.Find("Main Camera").transform;
        camera.rotation = Quaternion.Euler(0, 0, 30);
        Play.Frames(1);
        var prompt = Play.Find("Prompt").transform.rotation * Vector3.up;
        var up = camera.rotation * Vector3.up;
        // After a 30-degree roll, the prompt's up axis matches the camera's.
        Assert.Equal((up.x, up.y), (prompt.x, prompt.y));

        Play.Frames(1, Play.Mouse(new Vector3(2, 1)));
        Assert.Equal(2f, Pos("Crosshair").x, 3);
        Assert.Equal(1f, Pos("Crosshair").y, 3);
    }

    static UnityEvent Event(UnityAction call)
    {
        var e = new UnityEvent();
        e.AddListener(call);
        return e;
    }

    [Fact]
    public void RelaysFireForTheirTagOrAny()
    {
        Play.Start();
        var enemy = Play.Find("Enemy").transform;
        var goal = Play.Get<EventOnCollision>("Goal");
        int exits = 0;
        Engine.Set(goal, "OnCollisionExit", Event(() => exits++));
        enemy.position = new Vector3(7.35f, -2.5f);
        Play.Frames(2);
        enemy.position = new Vector3(6, 2);
        Play.Frames(2);
        // The enemy lacks the goal's collisionTag, so touching and leaving the goal fires no exit.
        Assert.Equal(0, exits);

        // An empty collisionTag lets any object count.
        Engine.Set(goal, "collisionTag", "");
        enemy.position = new Vector3(7.35f, -2.5f);
        Play.Frames(2);
        enemy.position = new Vector3(6, 2);
        Play.Frames(2);
        Assert.Equal(1, exits);
        Play.Frames(60);
        // With the tag emptied, the enemy's touch also leads to the Menu scene 60 frames later.
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        Play.Start();
        var fall = Play.Get<EventOnTrigger>("FallZone");
        Engine.Set(fall, "OnTriggerExit", Event(() => exits++));
        Play.Find("Enemy").transform.position = new Vector3(0, -7);
        Play.Frames(2);
        Play.Find("Enemy").transform.position = new Vector3(0, 2);
        Play.Frames(2);
        // exits still holds 1 from the goal, so the enemy's visit to the fall zone adds nothing.
        Assert.Equal(1, exits);
        Play.Find("Player").transform.position = new Vector3(1, -7);
        Play.Frames(2);
        Assert.Equal(Pos("Checkpoint0"), Pos("Player"));
        Play.Frames(2);
        Assert.Equal(4, exits); // the player's body, interactor and shooting range are all tagged Player
    }

    [Fact]
    public void OlderMaskHelpers()
    {
        Play.Start();
        var split = Play.Find("SplitPlatform").transform;
        // Four equal pieces span a unit width: piece i is centred at (i + 0.5) / 4 - 0.5, so piece
        // 0 sits at -0.375, and each piece is 0.25 wide.
        Assert.Equal(new[] { -0.375f, -0.125f, 0.125f, 0.375f }, split.Cast<Transform>().Select(t => t.localPosition.x));
        Assert.All(split.Cast<Transform>(), t => Assert.Equal(0.25f, t.localScale.x));

        var box = Play.Get<BoxCollider2D>("SmallBox");
        Assert.False(box.isTrigger);
        Play.Find("mask1").transform.position = new Vector3(-6, 0);
        Play.Frames(2);
        // mask1 over the box makes it passable; adding mask2 makes it solid again.
        Assert.True(box.isTrigger);
        Play.Find("mask2").transform.position = new Vector3(-6, 3);
        Play.Frames(2);
        Assert.False(box.isTrigger);

        var section = Play.Get<BoxCollider2D>("InteractableSection");
        Assert.True(section.enabled);
        Play.Find("mask").transform.position = new Vector3(-2, 0.5f);
        Play.Frames(2);
        Assert.True(section.enabled && section.isTrigger);
        Play.Find("mask").transform.position = new Vector3(-2, 3);
        Play.Frames(2);
        // Moving the mask away turns the section solid again.
        Assert.False(section.isTrigger);

        var negmask = Play.Find("mask2");
        Assert.Same(negmask.GetComponent<SpriteRenderer>().sprite, negmask.GetComponent<SpriteMask>().sprite);
    }
}
