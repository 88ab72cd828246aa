// The host's part: builds each scene of the build list from the game's classes, as its scene
// file would hold them (serialized fields and UnityEvents). Art and clips are blank placeholders.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SimpleComponents;

public static class Level
{
    /// <summary>The build list: the level first, then the menu that the game loads by name.</summary>
    public static readonly (string name, Action build)[] Scenes = { ("Level", Build), ("Menu", BuildMenu) };

    /// <summary>
    /// Every Art call and RenderPlatform.sectionSprite use this sprite. It stays null until Build
    /// assigns it on its first line. BuildMenu draws no art, so it never needs it.
    /// </summary>
    static Sprite _blank;

    /// <summary>
    /// The parent is set with worldPositionStays false, then the local position is set with z 0. So
    /// x and y are relative to the parent, or world coordinates when parent is null. Because types
    /// is a params array after optional arguments, a caller that adds components this way must also
    /// pass parent, x and y, as every such call here does.
    /// </summary>
    static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, params Type[] types)
    {
        var g = new GameObject(name, types);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    /// <summary>
    /// The pairs are applied in order after AddComponent returns, so none of these fields is set
    /// yet at the moment the component is added. Each name must match the component's own field,
    /// private ones such as "_musicLibrary" included.
    /// </summary>
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component
    {
        var c = g.AddComponent<T>();
        foreach (var (field, value) in fields) Engine.Set(c, field, value);
        return c;
    }

    /// <summary>
    /// The size is in the object's local units, so it scales with the transform. Box(player, 1, 1)
    /// on the player, which Art scaled to 0.8 by 1, gives a 0.8 by 1 collider in the world.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger)
    {
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The blank sprite is 100 pixels at 100 pixels per unit, one unit square, so this scale makes
    /// the art exactly w by h units. It overwrites any earlier localScale, and the object's
    /// children inherit it.
    /// </summary>
    static SpriteRenderer Art(GameObject g, float w, float h)
    {
        g.transform.localScale = new Vector3(w, h, 1);
        var sr = g.AddComponent<SpriteRenderer>();
        sr.sprite = _blank;
        return sr;
    }

    /// <summary>
    /// The object gets a RectTransform instead of a plain Transform, as UI text needs. Passing
    /// enabled false keeps the component but hides it, as for the player's prompt.
    /// </summary>
    static TextMeshProUGUI Text(string name, Transform parent, string text, bool enabled = true)
    {
        var t = Add<TextMeshProUGUI>(New(name, parent, 0, 0, typeof(RectTransform)));
        t.text = text;
        t.enabled = enabled;
        return t;
    }

    /// <summary>
    /// The clip is mono at 44100 Hz, with its length in samples rounded down from seconds × 44100.
    /// The 60 s Calm track, for example, is 2,646,000 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Listeners are registered in argument order, which is the order UnityEvent calls them.
    /// Event(wipe.TransitionEnter, gameManager.WinGame) therefore starts the wipe before WinGame
    /// runs.
    /// </summary>
    static UnityEvent Event(params UnityAction[] calls)
    {
        var e = new UnityEvent();
        foreach (var call in calls) e.AddListener(call);
        return e;
    }

    static GameObject Camera()
    {
        var cam = New("Main Camera", null, 0, 0);
        // New placed the camera at z 0, so this moves it 10 units in front of the level's objects,
        // which all sit at z 0.
        cam.transform.position = new Vector3(0, 0, -10);
        cam.tag = "MainCamera";
        var c = cam.AddComponent<Camera>();
        // Orthographic size is half the view height, so the view is 9 units tall. At 16:9, the
        // canvas's 1920 by 1080 reference, it is 16 units wide, from x −8 to 8, which holds
        // everything from the spikes at −7.9 to the goal at 7.7.
        c.orthographicSize = 4.5f;
        return cam;
    }

    /// <summary>
    /// The menu is only a camera and a title on a canvas. It creates no art, so it does not depend
    /// on _blank.
    /// </summary>
    public static void BuildMenu()
    {
        Camera();
        var canvas = New("Canvas", null, 0, 0, typeof(RectTransform), typeof(Canvas));
        Text("Title", canvas.transform, "Menu");
    }

    /// <summary>
    /// Order matters throughout. _blank must exist before any Art call, and method groups such as
    /// shooter.Shoot or gameManager.LoseGame need their object when the event is built. Fields
    /// likewise take the locals made above them, such as hearts before the player's movement and
    /// the cover before the loading and scene managers.
    /// </summary>
    public static void Build()
    {
        _blank = Sprite.Create(new Texture2D(100, 100) { name = "blank" }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f), 100);
        var cam = Camera().GetComponent<Camera>();
        var gameManager = Add<GameManager>(New("GameManager"));

        // The canvas: the cover that slides over scene changes, the loading text, the screens.
        var canvas = New("Canvas", null, 0, 0, typeof(RectTransform), typeof(Canvas));
        canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        var cover = New("Cover", canvas.transform, 0, 0, typeof(RectTransform), typeof(Image)).GetComponent<RectTransform>();
        // The cover matches the scaler's 1920 by 1080 reference resolution, so it fills the whole
        // reference screen. The same RectTransform goes to both LoadingManager and SceneManager
        // below.
        cover.sizeDelta = new Vector2(1920, 1080);
        var wipe = Add<CircleWipeHandler>(New("CircleWipe", canvas.transform, 0, 0, typeof(RectTransform), typeof(Image)));
        var loadingText = Text("LoadingText", canvas.transform, "Loading...");
        // UIManager finds screens by name among its direct children, and CloseAllScreens
        // deactivates every child. GameScreen and Pause are the children here, so their names are
        // the ones OpenScreen accepts.
        var ui = Add<UIManager>(New("UI", canvas.transform, 0, 0, typeof(RectTransform)));
        var gameScreen = New("GameScreen", ui.transform, 0, 0, typeof(RectTransform));
        var hearts = New("Hearts", gameScreen.transform, -800, 450, typeof(RectTransform));
        // There are three heart images, and only Heart0 shows at the start. The Hearts holder is
        // handed to the player's movement below.
        for (int i = 0; i < 3; i++) New("Heart" + i, hearts.transform, 0, 0, typeof(RectTransform), typeof(Image)).SetActive(i == 0);
        var maskUI = New("MaskUI", gameScreen.transform, 800, 450, typeof(RectTransform));
        // Each entry pairs a MaskUIHandler field name, built from the colour, with its object. For
        // red the entries are ("redMask", icon) and ("redMaskLight", light), six entries in all.
        var icons = new List<(string, object)>();
        foreach (var colour in new[] { "red", "green", "blue" })
        {
            // The light is a child of its icon, so it cannot show while the icon is inactive, even
            // when the light itself is switched on.
            var icon = New(colour + "Mask", maskUI.transform, 0, 0, typeof(RectTransform), typeof(Image));
            var light = New(colour + "MaskLight", icon.transform, 0, 0, typeof(RectTransform), typeof(Image));
            icon.SetActive(false);
            light.SetActive(false);
            icons.Add((colour + "Mask", icon));
            icons.Add((colour + "MaskLight", light));
        }
        Add<MaskUIHandler>(maskUI, icons.ToArray());
        var clock = New("TimeManager", gameScreen.transform, 0, 450, typeof(RectTransform));
        Text("ClockText", clock.transform, "00:00");
        Add<TimeManager>(clock, ("timeMult", 30f));
        // Pause starts inactive, so GameScreen is the one showing. UIManager.OpenScreen("Pause")
        // switches it on.
        var pause = New("Pause", ui.transform, 0, 0, typeof(RectTransform));
        Text("PausedText", pause.transform, "Paused");
        pause.SetActive(false);

        // DialogueManager sits on Dialogue, which stays active, so it runs while the
        // DialogueCanvas holding its text and skip indicator starts hidden.
        var dialogue = New("Dialogue", canvas.transform, 0, -300, typeof(RectTransform));
        var dialogueCanvas = New("DialogueCanvas", dialogue.transform, 0, 0, typeof(RectTransform));
        var container = New("Container", dialogueCanvas.transform, 0, 0, typeof(RectTransform));
        var dialogueText = Text("DialogueText", container.transform, "");
        var indicator = New("SkipIndicator", container.transform, 0, 0, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        indicator.enabled = false;
        dialogueCanvas.SetActive(false);
        var dialogueManager = Add<DialogueManager>(dialogue, ("dialogueText", dialogueText), ("indicatorImage", indicator));

        // NotificationManager is given no fields. Under it are an inactive NotificationTemplate
        // with a Text child, and a Container nested inside NotificationCanvas by the inner New
        // call.
        var notifications = New("Notifications", canvas.transform, 0, 300, typeof(RectTransform));
        var template = New("NotificationTemplate", notifications.transform, 0, 0, typeof(RectTransform), typeof(Image));
        Text("Text", template.transform, "");
        template.SetActive(false);
        New("Container", New("NotificationCanvas", notifications.transform, 0, 0, typeof(RectTransform)).transform, 0, 0, typeof(RectTransform));
        var notificationManager = Add<NotificationManager>(notifications);

        // Audio: the sound effects the code plays by name, and two music tracks.
        var soundObject = New("SoundManager");
        // With playOnAwake false, the shared 2D source does not start by itself when it is
        // enabled. It has no clip of its own here.
        var sfx2D = soundObject.AddComponent<AudioSource>();
        sfx2D.playOnAwake = false;
        // A count above 1 numbers the clips but keeps one sound name. Effect("Jump", 0.3f, 2)
        // gives clips Jump0 and Jump1, each 0.3 s, under soundName "Jump".
        SoundEffect Effect(string name, float seconds, int count = 1)
        {
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = Clip(count == 1 ? name : name + i, seconds);
            return new SoundEffect { soundName = name, clips = clips };
        }
        Add<SoundLibrary>(soundObject, ("soundEffects", new[]
        {
            new SoundEffectGroup { catergoryName = "Player", soundEffects = new[] { Effect("Land", 0.2f), Effect("Jump", 0.3f, 2) } },
            new SoundEffectGroup { catergoryName = "Masks", soundEffects = new[] { Effect("MaskDrag", 0.4f), Effect("MaskCharge", 0.5f), Effect("MaskHum", 1f), Effect("MaskDisperse", 0.4f) } },
        }));
        var soundManager = Add<SoundManager>(soundObject, ("sfx2DSource", sfx2D));
        var musicObject = New("MusicManager");
        var musicSource = musicObject.AddComponent<AudioSource>();
        musicSource.playOnAwake = false;
        // The music source loops, so a track restarts at its end instead of stopping.
        musicSource.loop = true;
        // Calm is kept in a local because the same MusicTrack object goes both into the library
        // and into trackToPlayOnAwake.
        var calm = new MusicTrack { trackName = "Calm", clip = Clip("Calm", 60) };
        Add<MusicLibrary>(musicObject, ("musicTracks", new[] { calm, new MusicTrack { trackName = "Tense", clip = Clip("Tense", 45) } }));
        var musicManager = Add<MusicManager>(musicObject, ("musicSource", musicSource), ("_musicLibrary", musicObject.GetComponent<MusicLibrary>()), ("trackToPlayOnAwake", calm));

        // The two audio objects are what is handed over as objectsToLoad. The cover and the
        // "Loading..." text are given alongside them.
        Add<LoadingManager>(New("LoadingManager"), ("objectsToLoad", new List<GameObject> { soundObject, musicObject }), ("backgroundImage", cover), ("loadingText", loadingText));
        // This is the game's own SceneManager component, not Unity's SceneManagement class, since
        // Add only takes components. It shares the cover with LoadingManager as imageMask.
        Add<SceneManager>(New("SceneManager"), ("imageMask", cover));
        var maskEnableHandler = Add<MaskEnableHandler>(New("MaskEnableHandler"));
        var checkpoints = Add<CheckpointHandler>(New("Checkpoints"));
        // Checkpoint0 is at the player's start, (−6, −2.5), and is the index the fall zone returns
        // the player to. Checkpoint1 is on the far floor.
        New("Checkpoint0", checkpoints.transform, -6, -2.5f);
        New("Checkpoint1", checkpoints.transform, 4.8f, -2.5f);

        // Prefabs sit under an inactive holder, as assets that are not in the scene.
        var prefabs = New("Prefabs");
        // Children of an inactive holder are inactive in the hierarchy, so the prefabs take no
        // part in the scene until they are copied.
        prefabs.SetActive(false);
        var projectile = New("Projectile", prefabs.transform);
        Art(projectile, 0.2f, 0.2f);
        // The projectile is kinematic, so gravity does not pull it. Its one-unit trigger box is
        // 0.2 units square once Art's scale applies.
        projectile.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(projectile, 1, 1, true);
        Add<Projectile>(projectile);
        projectile.SetActive(false);
        // SubBox is a solid one-unit box with no art, used below as the sub_box for
        // platform_colliders.
        var subBox = New("SubBox", prefabs.transform);
        Box(subBox, 1, 1, false);
        // The BaseStats asset is made in code: damage 10, range 6 and attack speed 1. It is handed
        // to the player's Shooter.
        var baseStats = ScriptableObject.CreateInstance<BaseStats>();
        baseStats.damage = 10;
        baseStats.range = 6;
        baseStats.attackSpeed = 1;

        // The player, with its interactor, prompt, shoot point and shooting range.
        var player = New("Player", null, -6, -2.5f);
        // The player and its Interactor and ShootRange children all carry "Player", which is the
        // only tag in the shooter's allyTags.
        player.tag = "Player";
        Art(player, 0.8f, 1f);
        var body = player.AddComponent<Rigidbody2D>();
        body.linearDamping = 2;
        Box(player, 1, 1, false);
        // Player_movement's fields are public, so they are set directly instead of through Add's
        // field pairs.
        var movement = Add<Player_movement>(player);
        movement.hearts = hearts;
        movement.player_rigidbody = body;
        movement.jump_strength = 6;
        movement.move_speed = 500;
        Add<PlayerEntity>(player);
        Add<PlayerMaskHandler>(player);
        var interactor = New("Interactor", player.transform);
        interactor.tag = "Player";
        var prompt = New("Prompt", interactor.transform);
        Text("PromptText", prompt.transform, "", false);
        Add<AlwaysLookAtCamera>(prompt);
        // The player's 0.8 by 1 scale carries down to its children, so this 1.9 by 1 detector is
        // about 1.52 by 1 units in the world.
        Add<Interactor>(interactor, ("interactableDetector", Box(interactor, 1.9f, 1, true)), ("interactorUIHolder", prompt.transform));
        Add<PlayerMiscInputController>(player);
        // The shoot point is 0.3 above the player's centre. The player's y scale of 1 leaves that
        // distance unchanged in the world.
        var shootPoint = New("ShootPoint", player.transform, 0, 0.3f);
        var shooter = Add<Shooter>(player, ("allyTags", new List<string> { "Player" }), ("baseStats", baseStats), ("projectilePrefab", projectile), ("shootPoint", shootPoint.transform));
        var crosshair = New("Crosshair");
        Add<CrosshairHandler>(crosshair);
        Add<PlayerAimController>(player, ("shooter", shooter), ("origin", player.transform), ("target", crosshair.transform));
        var range = New("ShootRange", player.transform);
        range.tag = "Player";
        // Narrowed by the player's 0.8 width, the 10 by 6 range covers 8 by 6 units around the
        // player. The enemy starts at (6, 2), twelve units across from the player's start, so it
        // begins outside the range.
        Box(range, 10, 6, true);
        Add<EventOnTrigger>(range, ("collisionTag", "Enemy"), ("OnTriggerEnter", Event(shooter.Shoot)));

        // The ground: a floor, a gap bridged by colour platforms, the far floor and the goal.
        foreach (var (name, x, w) in new[] { ("Floor", -4f, 8f), ("FarFloor", 6f, 4f) })
        {
            var floor = New(name, null, x, -3.5f);
            floor.tag = "ground";
            floor.layer = LayerMask.NameToLayer("Ground");
            Box(floor, w, 1, false);
        }
        var sections = New("Sections");
        // Red at x 1 and Orange at x 3 are 2 wide after Art, spanning 0 to 2 and 2 to 4, which
        // fills the gap between the floors exactly. Their own boxes are triggers and do not block.
        foreach (var (name, x, colour) in new[] { ("RedPlatform", 1f, RenderPlatform.colours.red), ("OrangePlatform", 3f, RenderPlatform.colours.orange) })
        {
            var platform = New(name, null, x, -3.5f);
            Art(platform, 2, 1);
            Box(platform, 1, 1, true);
            var render = Add<RenderPlatform>(platform);
            render.colour = colour;
            render.sectionSprite = _blank;
            render.sectionsparent = sections.transform;
        }
        // The 0.4-unit obstacle at y −2.8 has its bottom on the floor's top at −3, one unit short
        // of the gap at x 0.
        var obstacle = New("Obstacle", null, -1, -2.8f);
        obstacle.tag = "obstacle";
        Art(obstacle, 0.4f, 0.4f);
        Box(obstacle, 1, 1, false);
        // The spikes at x −7.9 and the goal at 7.7 are thin solid walls at the two ends of the
        // level.
        var spikes = New("Spikes", null, -7.9f, -2.5f);
        Box(spikes, 0.2f, 1, false);
        Add<EventOnCollision>(spikes, ("collisionTag", "Player"), ("OnCollisionEnter", Event(gameManager.LoseGame)));
        var goal = New("Goal", null, 7.7f, -2.5f);
        Box(goal, 0.2f, 1, false);
        Add<EventOnCollision>(goal, ("collisionTag", "Player"), ("OnCollisionEnter", Event(wipe.TransitionEnter, gameManager.WinGame)));
        // At 16 wide and centred on x 0, the fall zone spans −8 to 8 at y −7, below both floors.
        var fallZone = New("FallZone", null, 0, -7);
        Box(fallZone, 16, 1, true);
        Add<EventOnTrigger>(fallZone, ("collisionTag", "Player"), ("OnTriggerEnter", Event(() => checkpoints.TeleportToCheckpoint(0))));
        // The music zone is just past the gap's far edge at 4, on the far floor. "Tense" matches
        // the second track's trackName.
        var musicZone = New("MusicZone", null, 4.2f, -2.5f);
        Box(musicZone, 0.4f, 2, true);
        Add<EventOnTrigger>(musicZone, ("collisionTag", "Player"), ("OnTriggerEnter", Event(() => musicManager.PlayMusic("Tense"))));

        // Masks, each waiting at its pickup.
        foreach (var (i, colour, x) in new[] { (1, mask_controller.colours.red, -4.5f), (2, mask_controller.colours.green, -3.5f), (3, mask_controller.colours.blue, -2.5f) })
        {
            var mask = New("mask_" + i, null, x, -1.5f);
            Art(mask, 3, 3);
            Box(mask, 1, 1, true);
            mask.AddComponent<SpriteMask>();
            var controller = Add<mask_controller>(mask);
            controller.cam = cam;
            controller.colour = colour;
            // PlayerMaskHandler moves only enabled mask_controllers, so its resets skip each mask
            // until something enables it.
            controller.enabled = false;
            // The name uses the enum value's name, as in "redPickup". The same text also builds
            // the prompt "Pick up red mask" and the notification.
            var pickup = New(colour + "Pickup", null, x, -2.5f);
            Art(pickup, 0.5f, 0.5f);
            Box(pickup, 1, 1, true);
            var spiral = Add<SpiralIntoSizeSprite>(pickup);
            // When the spiral ends, the sprite is hidden at once. After DelayBeforeComplete, 0.5
            // s, the whole pickup is switched off.
            spiral.OnSpiralComplete = Event(() => pickup.GetComponent<SpriteRenderer>().enabled = false);
            spiral.DelayBeforeComplete = 0.5f;
            spiral.OnSpiralCompleteDelayed = Event(() => pickup.SetActive(false));
            // One interaction runs three listeners in order: hand the mask to MaskEnableHandler,
            // show the notification, then start the spiral.
            Add<Interactable>(pickup, ("interactPromptText", "Pick up " + colour + " mask"), ("removePromptAfterInteract", true),
                ("onInteract", Event(() => maskEnableHandler.PickupMask(mask), () => notificationManager.ShowNotification("Picked up the " + colour + " mask"), spiral.Activate)));
        }

        var sign = New("Sign", null, 7, -2.6f);
        Art(sign, 0.6f, 0.8f);
        Box(sign, 1, 1, true);
        // initialScale repeats the scale Art gave the sign, and targetScale is 1.5 times it: 0.6 ×
        // 1.5 = 0.9 and 0.8 × 1.5 = 1.2.
        var pop = Add<TweenToScale>(sign, ("initialScale", new Vector3(0.6f, 0.8f, 1)), ("targetScale", new Vector3(0.9f, 1.2f, 1)));
        Add<Interactable>(sign, ("interactPromptText", "Read"), ("removePromptAfterInteract", true), ("onInteract", Event(() => dialogueManager.ShowDialogue("Masks reveal what their colours cover."), pop.Activate)));

        var enemy = New("Enemy", null, 6, 2);
        enemy.tag = "Enemy";
        Art(enemy, 0.6f, 0.6f);
        var enemyBody = enemy.AddComponent<Rigidbody2D>();
        // With gravity scale 0 the enemy hangs at y 2 above the far floor. Its Enemy tag is what
        // the shoot range reacts to.
        enemyBody.gravityScale = 0;
        enemyBody.linearDamping = 2;
        Box(enemy, 1, 1, false);
        var damageZone = New("DamageZone", enemy.transform);
        Box(damageZone, 1, 1, true);
        // TriggerCollider2DHandler passes this zone's trigger enters on as an event, for a
        // listener such as the EnemyEntity on its parent.
        Add<TriggerCollider2DHandler>(damageZone);
        Add<EnemyEntity>(enemy, ("maxHealth", 20f), ("moveSpeed", 2f));

        // The older mask helpers, up out of the way: a box split into sub-boxes, a box made solid
        // by mask1 or mask2, and a section switched on by "mask".
        var split = New("SplitPlatform", null, -2, 1);
        // This scale makes the 1 by 1 reference trigger set below 2 by 0.3 units in the world.
        split.transform.localScale = new Vector3(2, 0.3f, 1);
        var splitter = Add<platform_colliders>(split);
        splitter.reference_collider = Box(split, 1, 1, true);
        splitter.sub_box = subBox;
        splitter.divisions = 4;
        var smallBox = New("SmallBox", null, -6, 3);
        smallBox.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Add<small_box_mask>(smallBox).box_collide = Box(smallBox, 1, 1, true);
        var section = New("InteractableSection", null, -2, 3);
        Art(section, 1, 1);
        section.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // The solid box starts disabled and the body is kinematic, so the section neither blocks
        // nor falls.
        Box(section, 1, 1, false).enabled = false;
        Add<player_interactable_section>(section);
        foreach (var (name, x) in new[] { ("mask1", -6f), ("mask2", -4f), ("mask", -2f) })
        {
            var negmask = New(name, null, x, 3);
            Art(negmask, 0.8f, 0.8f);
            Box(negmask, 1, 1, true);
            negmask.AddComponent<SpriteMask>();
            // Each of the three gets its own trigger, SpriteMask and the main camera.
            Add<negmask_controler>(negmask).cam = cam;
        }
    }
}
