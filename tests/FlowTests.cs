/*
 * Checks the game's flow around play: the cover sliding on start and on scene change, the loading
 * order and its log, win, lose and restart routing, pause, interaction prompts, dialogue typing,
 * the notification cap and the clock. Most tests begin with Play.Start, which sends console output
 * to a fresh log, starts the engine on the level scenes and steps a number of frames. Assertions
 * reach scene objects by name through Play.Find and Play.Get, and read the log through Play.Take,
 * which also empties it. Input words go to Program.Press before the frames of each Play.Frames
 * call run.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class FlowTests
{
    /// <summary>
    /// Read again on every access, so it reflects scene switches made during earlier frames.
    /// </summary>
    static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    [Fact]
    public void StartSlidesTheCoverAway()
    {
        // Zero frames are stepped, so the cover can be seen before it has moved.
        Play.Start(0);
        var cover = Play.Get<RectTransform>("Cover");
        Assert.Equal("Level", Scene);
        // Timeline: the cover holds at x 0 through frame 60, is mid-slide by frame 90 and is at
        // 1920 and hidden by frame 130, which is Play.Start's default frame count.
        Play.Frames(60);
        Assert.True(cover.gameObject.activeSelf);
        Assert.Equal(0f, cover.anchoredPosition.x);
        Play.Frames(30);
        Assert.InRange(cover.anchoredPosition.x, 1f, 1919f);
        Play.Frames(40);
        Assert.False(cover.gameObject.activeSelf);
        Assert.Equal(1920f, cover.anchoredPosition.x);
        // The loading text has faded to full transparency by then.
        Assert.Equal(0f, Play.Get<TextMeshProUGUI>("LoadingText").color.a);
    }

    [Fact]
    public void LoadingInitialisesEachSystemInOrder()
    {
        Play.Start(1);
        var log = Play.Take();
        string[] steps = { "Loading SoundManager...", "SoundManager loaded successfully.", "Loading MusicManager...", "MusicManager loaded successfully.", "All objects loaded." };
        // Sorting the steps by where they occur in the log must give back the listed order. A
        // later step missing from the log gets index -1, sorts to the front and fails the check.
        Assert.Equal(steps.OrderBy(log.IndexOf), steps);
        // Every clip assigned to an AudioSource has finished loading once loading is logged as
        // done.
        Assert.All(Object.FindObjectsOfType<AudioSource>().Select(a => a.clip).Where(c => c != null), c => Assert.Equal(AudioDataLoadState.Loaded, c.loadState));
        // Start(1) plus 58 frames is frame 59, with no exit message yet. Two more frames, frame
        // 61, bring it, so the exit comes on frame 60 or 61.
        Play.Frames(58);
        Assert.DoesNotContain("Exiting loading screen...", Play.Take());
        Play.Frames(2);
        Assert.Contains("Exiting loading screen...", Play.Take());
    }

    [Fact]
    public void LoadingSkipsObjectsWithoutASystem()
    {
        // This test supplies its own scene builder, so it sets up the log that Play.Start would
        // otherwise create.
        Play.Log = new System.IO.StringWriter();
        System.Console.SetOut(Play.Log);
        // The builder puts Player, which is not an IGameSystem, at the front of the private
        // objectsToLoad list before loading runs.
        Engine.Start(("Level", () =>
        {
            Level.Build();
            var loading = Object.FindFirstObjectByType<LoadingManager>();
            ((System.Collections.Generic.List<GameObject>)Play.Field(loading, "objectsToLoad")).Insert(0, Play.Find("Player"));
        }));
        Play.Frames(1);
        // The bad entry is reported, and loading still reaches its final message.
        Assert.Contains("Warning: Object Player does not implement IGameSystem.", Play.Log.ToString());
        Assert.Contains("All objects loaded.", Play.Log.ToString());
    }

    [Fact]
    public void SceneFlow()
    {
        Play.Start();
        // The scene that loads is Menu, not the Level that RestartLevel reloads. So a RestartLevel
        // made while a transition is already under way does not take it over.
        GameManager.Instance.WinGame();
        GameManager.Instance.LoseGame();
        GameManager.Instance.RestartLevel();
        var cover = Play.Get<RectTransform>("Cover");
        Assert.True(cover.gameObject.activeSelf);
        Assert.Equal(-1920f, cover.anchoredPosition.x);
        // With time scale at zero the cover still moves, so the transition runs on unscaled time.
        Time.timeScale = 0;
        Play.Frames(30);
        Assert.InRange(cover.anchoredPosition.x, -1919f, -1f);
        Play.Frames(31);
        Assert.Equal("Menu", Scene);
        // Menu sits at build index 1.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);

        Play.Start();
        GameManager.Instance.LoseGame();
        Play.Frames(61);
        Assert.Equal("Menu", Scene);

        Play.Start();
        var player = Play.Find("Player");
        GameManager.Instance.RestartLevel();
        Play.Frames(61);
        Assert.Equal("Level", Scene);
        // A restart builds a new Player object rather than resetting the old one.
        Assert.NotSame(player, Play.Find("Player"));

        // An unknown scene name logs an error and leaves the current scene running.
        SceneManager.Instance.LoadScene("Nowhere");
        Play.Frames(61);
        Assert.Contains("Error: Scene 'Nowhere' couldn't be loaded", Play.Take());
        Assert.Equal("Level", Scene);
        SceneManager.Instance.QuitGame();
        Assert.False(Engine.Running);
    }

    [Fact]
    public void EscapeTogglesPause()
    {
        Play.Start();
        var clock = Play.Get<TextMeshProUGUI>("ClockText");
        // One Escape frame shows the pause screen and stops time.
        Play.Frames(1, "escape");
        Assert.True(Play.Find("Pause").activeSelf);
        Assert.Equal(0f, Time.timeScale);
        var time = clock.text;
        // While paused, input moves nothing: the player stays at its start x of -6 and the clock
        // text is frozen.
        Play.Frames(30, "d");
        Assert.Equal(-6f, Play.Find("Player").transform.position.x, 2);
        Assert.Equal(time, clock.text);

        Play.Frames(1);
        Play.Frames(1, "escape");
        // Find only sees active objects, so null means the pause screen is no longer active.
        Assert.Null(Play.Find("Pause"));
        Assert.True(Play.Find("GameScreen").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Play.Frames(30, "d");
        Assert.True(Play.Find("Player").transform.position.x > -5.9f);
    }

    [Fact]
    public void InteractShowsThePromptOfTheClosest()
    {
        Play.Start();
        var prompt = Play.Get<TextMeshProUGUI>("PromptText");
        Assert.False(prompt.enabled);
        Play.Frames(25, "d");
        Assert.True(prompt.enabled);
        Assert.Equal("[E]: Pick up red mask", prompt.text);
        // The prompt text sits two levels below the pickup it belongs to.
        Assert.Equal("redPickup", prompt.transform.parent.parent.name);

        // Walking on until the green pickup is the closer one moves the prompt to it.
        Play.Frames(15, "d");
        Play.Frames(30);
        Assert.Equal("[E]: Pick up green mask", prompt.text);
        Assert.Equal("greenPickup", prompt.transform.parent.parent.name);

        // With removePromptAfterInteract the sign's prompt goes until the player leaves and comes back.
        Play.Get<CheckpointHandler>("Checkpoints").TeleportToCheckpoint(1);
        Play.Find("Player").transform.position = new Vector3(6.5f, -2.5f);
        Play.Frames(2);
        Assert.Equal("[E]: Read", prompt.text);
        Play.Frames(1, "e");
        Assert.False(prompt.enabled);
        Assert.True(Play.Find("DialogueCanvas").activeSelf);
        // Stepping to x 5.5 leaves the sign's range. Returning brings the removed prompt back.
        Play.Find("Player").transform.position = new Vector3(5.5f, -2.5f);
        Play.Frames(2);
        Play.Find("Player").transform.position = new Vector3(6.5f, -2.5f);
        Play.Frames(2);
        Assert.True(prompt.enabled);
        Assert.Equal("[E]: Read", prompt.text);
    }

    [Fact]
    public void DialogueTypesSkipsAndCloses()
    {
        Play.Start();
        var dialogue = DialogueManager.Instance;
        var text = (TextMeshProUGUI)Play.Field(dialogue, "dialogueText");
        // An empty message shows nothing, and Enter still closes the canvas.
        dialogue.ShowDialogue("");
        Assert.Equal("", text.text);
        Play.Frames(200);
        Play.Frames(1, "enter");
        Assert.Null(Play.Find("DialogueCanvas"));

        const string message = "Masks reveal what their colours cover.";
        dialogue.ShowDialogue(message);
        Play.Frames(10);
        // After 10 frames the text is a non-empty prefix shorter than the 38-character message, so
        // typing is still under way.
        Assert.True(message.StartsWith(text.text) && text.text.Length is > 0 and < 38, text.text);
        // A second ShowDialogue while one is typing is dropped, as the final full text shows.
        dialogue.ShowDialogue("Dropped");
        // Enter during typing completes the text instead of closing.
        Play.Frames(1, "enter");
        Play.Frames(1);
        Assert.Equal(message, text.text);
        var indicator = Play.Get<UnityEngine.UI.Image>("SkipIndicator");
        Assert.True(indicator.enabled);
        // The skip indicator blinks: off 35 frames after it appears, back on after 60 more, and
        // off once the dialogue closes.
        Play.Frames(35);
        Assert.False(indicator.enabled);
        Play.Frames(60);
        Assert.True(indicator.enabled);
        Play.Frames(1, "enter");
        Assert.Null(Play.Find("DialogueCanvas"));
        Play.Frames(31);
        Assert.False(indicator.enabled);
    }

    [Fact]
    public void NotificationsAreCappedAtFive()
    {
        Play.Start();
        // Of six notifications only the first five are kept, in order, and the sixth is discarded.
        for (int i = 0; i < 6; i++) NotificationManager.Instance.ShowNotification("n" + i);
        var container = Play.Find("NotificationCanvas").transform.GetChild(0);
        Assert.Equal(new[] { "n0", "n1", "n2", "n3", "n4" },
            container.Cast<Transform>().Select(t => t.GetComponentInChildren<TextMeshProUGUI>().text));
        Play.Frames(125);
        // Within 125 frames every notification has been removed, after which new ones can be shown
        // again.
        Assert.Equal(0, container.childCount);
        NotificationManager.Instance.ShowNotification("again", 0.5f);
        Assert.Equal(1, container.childCount);
    }

    [Fact]
    public void ClockAdvancesAndWraps()
    {
        Play.Start(0);
        var clock = Play.Get<TextMeshProUGUI>("ClockText");
        Play.Frames(60);
        Assert.Equal("00:30", clock.text);
        // Each Engine.Frame(1f) adds half an hour: 00:30 plus 46 × 0:30 gives 23:30, and one more
        // wraps to 00:00.
        for (int i = 0; i < 46; i++) Engine.Frame(1f);
        Assert.Equal("23:30", clock.text);
        Engine.Frame(1f);
        Assert.Equal("00:00", clock.text);
    }
}
