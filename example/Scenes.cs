/*
 * Builds the objects of each named scene when it loads. Register maps scene names to builder
 * methods, and each builder creates objects with Make and fills their private fields through Set.
 * Objects that scripts later copy, such as pickups, the track chunk and the goal, go through
 * Engine.MakeAsset, so they leave the scene but stay reachable through the fields that hold them.
 * The menu scenes and the game each build their own music manager, and they share the colour
 * arrays.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// The host's part of the scene files: builds the objects each scene holds, with their fields set as
/// a scene file would (private [SerializeField] ones by reflection).
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The same four colours are given to the menu background, the sky and GameManager.
    /// </summary>
    static readonly Color[] Palette =
    {
        new Color(0.9f, 0.3f, 0.3f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.8f, 0.3f),
    };

    /// <summary>
    /// This one array is given both to UnlockManager and to the player's BallCustomiser.
    /// </summary>
    static readonly Color[] BallColours =
    {
        new Color(1, 1, 1), new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 0.5f, 0),
    };

    public static void Register()
    {
        // The splash scene builds nothing.
        Engine.RegisterScene("Splash", () => { });
        Engine.RegisterScene("Main Menu", MainMenu);
        Engine.RegisterScene("Game", Game);
        Engine.RegisterScene("Customise Hamster Ball Colour", CustomiseColour);
        Engine.RegisterScene("Test Swipe", () => Make("Test").AddComponent<TestSwipe>().LabelInterpretation = Label("Interpretation"));
        Engine.RegisterScene("Test Tilt", () =>
        {
            var test = Make("Test").AddComponent<TestTilt>();
            test.LabelVector = Label("Vector");
            test.LabelInterpretation = Label("Interpretation");
        });
    }

    public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var gameObject = new GameObject(name);
        // worldPositionStays is false, so x, y and z are taken relative to the parent. A null
        // parent leaves the object at the root, where they are world coordinates.
        gameObject.transform.SetParent(parent?.transform, false);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// GetField looks only at the runtime type, and private fields declared in a base class are not
    /// found. A misspelt name gives null, which throws here.
    /// </summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static Text Label(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

    static TextMeshProUGUI TextMesh(string name) => Make(name).AddComponent<TextMeshProUGUI>();

    static void MusicManager()
    {
        var music = Make("Music Manager");
        music.tag = "MusicManager";
        music.AddComponent<AudioSource>();
        var manager = music.AddComponent<MusicManager>();
        Set(manager, "musicGame", new[] { AudioClip.Create("Game Track 1", 20), AudioClip.Create("Game Track 2", 25) });
        Set(manager, "musicMenu", AudioClip.Create("Menu Music", 30));
    }

    static void MainMenu()
    {
        MusicManager();
        // MainMenuManager.Start writes the saved gem total to this label and asks the MusicManager
        // built just above for menu music, so both must exist before the first frame.
        Set(Make("Menu").AddComponent<MainMenuManager>(), "labelTotalGems", TextMesh("Gems"));
        var background = Make("Background");
        background.AddComponent<Image>();
        background.AddComponent<RandomImageColour>().PossibleColours = Palette;
    }

    static void CustomiseColour()
    {
        MusicManager();
        var menu = Make("Menu");
        // PlayAudioUnlock and PlayAudioError use the AudioSource on the same object as
        // MainMenuManager, so the source goes on Menu.
        menu.AddComponent<AudioSource>();
        var manager = menu.AddComponent<MainMenuManager>();
        Set(manager, "labelTotalGems", TextMesh("Gems"));
        Set(manager, "audioUnlock", AudioClip.Create("Unlock", 1));
        Set(manager, "audioError", AudioClip.Create("Error", 1));
        var unlock = menu.AddComponent<UnlockManager>();
        Set(unlock, "possibleColours", BallColours);
        Set(unlock, "imageHamsterBall", Make("Hamster Ball").AddComponent<Image>());
        Set(unlock, "labelSelect", TextMesh("Select"));
        Set(unlock, "labelGemCost", TextMesh("Gem Cost"));
    }

    static void Game()
    {
        MusicManager();

        var audio = Make("Universal Audio");
        audio.AddComponent<AudioSource>();
        // Gem Audio is a child with its own AudioSource and PitchIncreaser, so gem sounds play
        // apart from the shared source on Universal Audio.
        var gemAudio = Make("Gem Audio", audio);
        gemAudio.AddComponent<AudioSource>().clip = AudioClip.Create("Gem", 0.3f);
        var universalAudio = audio.AddComponent<UniversalAudio>();
        Set(universalAudio, "audioCountDown", AudioClip.Create("Count Down", 0.5f));
        Set(universalAudio, "audioBoost", AudioClip.Create("Boost", 1));
        Set(universalAudio, "audioMagnet", AudioClip.Create("Magnet", 1));
        Set(universalAudio, "audioGoal", AudioClip.Create("Goal", 1));
        Set(universalAudio, "gemPitchIncreaser", gemAudio.AddComponent<PitchIncreaser>());

        // UIManager.Awake looks this object up by its exact name "HUD Message", so renaming it
        // breaks the game scene.
        var hud = Make("HUD Message");
        hud.AddComponent<TextMeshProUGUI>();
        hud.AddComponent<HUDMessage>();
        var score = Label("Score");
        score.text = "0";

        var panel = Make("Game Over Panel");
        var gameOverPanel = panel.AddComponent<GameOverPanel>();
        gameOverPanel.ScoreLabel = Label("Run Score", panel);
        gameOverPanel.BestScoreLabel = Label("Best", panel);
        gameOverPanel.AverageScoreLabel = Label("Average", panel);
        var distance = Label("Distance", panel);
        // The labels are made first and the panel is then deactivated. Its scripts are not awoken
        // at load, because inactive objects are skipped, until UIManager.GameOver activates the
        // panel.
        panel.SetActive(false);

        // The ground's top face is at y 0, since its box is 1 tall and centred at -0.5, so the
        // ball starts half a unit above it.
        var player = Make("Player", null, 0, 0.5f, 0);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<MeshRenderer>();
        Set(player.AddComponent<BallCustomiser>(), "possibleColours", BallColours);
        var controller = player.AddComponent<PlayerController>();
        // The ground check point is a child at the player's own origin, so it moves with the ball.
        Set(controller, "groundCheckPoint", Make("Ground Check", player).transform);
        var speedParticle = Make("Speed Particle", player);
        // Starts inactive and is passed to PlayerController, which owns it from here on.
        speedParticle.SetActive(false);
        Set(controller, "speedParticle", speedParticle);

        var camera = Make("Main Camera", null, 0, 3, -6);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Orbit>();
        // ClearSight gets the player as its target. Chunks carry AutoTransparent, which this
        // camera script asks to fade.
        camera.AddComponent<ClearSight>().target = player.transform;
        camera.AddComponent<CameraFade>().FillColour = new Color(0, 0, 0);

        RenderSettings.skybox = new Material(Shader.Find("Skybox/Procedural"));
        Make("Sky").AddComponent<SkyColourizer>().PossibleColours = Palette;

        var holder = Make("Hamster Holder");
        // The holder follows the player, and the hamster beneath it has limits of x from -20 to
        // 20.
        holder.AddComponent<StayAtPosition>().Target = player.transform;
        var hamster = Make("Hamster", holder).AddComponent<HamsterAnimator>();
        hamster.MinPosition = new Vector3(-20, 0, 0);
        hamster.MaxPosition = new Vector3(20, 0, 0);

        var magnetParticle = Make("Magnet Particle");
        magnetParticle.SetActive(false);

        // Three separate gem assets, one boost and one magnet, and both pickup spawners of every
        // chunk get this same array.
        var pickups = new[] { Pickup(PickupType.Gem), Pickup(PickupType.Gem), Pickup(PickupType.Gem), Pickup(PickupType.Boost), Pickup(PickupType.Magnet) };
        // Chunk is called twice. The first copy stays in the scene at the origin as the starting
        // track, and the second becomes the asset that GameManager is given.
        Chunk(pickups);
        var chunk = Engine.MakeAsset(Chunk(pickups));

        var goal = Make("Goal");
        goal.AddComponent<GoalTrigger>();
        // The goal trigger is 4 wide like the track and centred 1 up, so it spans y 0 to 2 and z
        // -0.25 to 0.25.
        Trigger(goal, new Vector3(4, 2, 0.5f), new Vector3(0, 1, 0));
        Engine.MakeAsset(goal);

        // One profile object is shared by GameManager and QualityManager, so a change made through
        // either is seen by both.
        var profile = ScriptableObject.CreateInstance<PostProcessingProfile>();
        var manager = Make("Game Manager");
        var gameManager = manager.AddComponent<GameManager>();
        // The only child GameManager can choose from is the one chunk asset.
        gameManager.PossibleChildren = new[] { chunk };
        gameManager.PossibleColours = Palette;
        Set(gameManager, "postProcessingProfile", profile);
        Set(gameManager, "goalPrefab", goal);
        Set(gameManager, "magnetParticle", magnetParticle);
        var ui = manager.AddComponent<UIManager>();
        Set(ui, "labelScore", score);
        Set(ui, "gameOverPanel", panel);
        Set(ui, "labelDistance", distance);
        Set(manager.AddComponent<QualityManager>(), "postProcessingProfile", profile);
    }

    static void Trigger(GameObject gameObject, Vector3 size, Vector3 center)
    {
        var box = gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = center;
    }

    /// <summary>A straight piece of track, 4 wide, whose next piece joins 10 ahead of its position.</summary>
    static GameObject Chunk(GameObject[] pickups)
    {
        var chunk = Make("Chunk");
        chunk.tag = "Chunk";
        chunk.AddComponent<MeshRenderer>();
        var component = chunk.AddComponent<Chunk>();
        chunk.AddComponent<AutoTransparent>();
        chunk.AddComponent<AutoTileTexture>().Texture = new Texture2D(1, 1);
        var ground = chunk.AddComponent<BoxCollider>();
        // Starts half a unit behind its position, so a ball put back there lands on it.
        ground.size = new Vector3(4, 1, 10.5f);
        // Worked through: a depth of 10.5 centred at z 4.75 spans z -0.5 to 10, and a height of 1
        // centred at -0.5 spans y -1 to 0, so the top of the track is at y 0.
        ground.center = new Vector3(0, -0.5f, 4.75f);
        component.SpawnerLeft = Make("Spawner Left", chunk, 0, 0, 10);
        // Both spawners sit at the same point, x 0 and z 10, where the next piece joins.
        component.SpawnerRight = Make("Spawner Right", chunk, 0, 0, 10);

        // The trigger box spans z 0.5 to 1.5 and y 0 to 2 across the track's full 4-unit width,
        // just after the chunk starts.
        var trigger = Make("Trigger", chunk, 0, 1, 1);
        trigger.layer = LayerMask.NameToLayer("IgnoreGroundCheck");
        trigger.AddComponent<ChunkTrigger>();
        Trigger(trigger, new Vector3(4, 2, 1), Vector3.zero);

        // Two pickup spawners sit half a unit above the surface, at z 4 and z 7.5 along the
        // 10-unit piece.
        foreach (float z in new[] { 4f, 7.5f })
        {
            var spawner = Make("Pickup Spawner", chunk, 0, 0.5f, z);
            Set(spawner.AddComponent<PickupSpawner>(), "prefabs", pickups);
            Make("Marker", spawner);
        }

        // Scenery on a random side of the track.
        var scenery = Make("Scenery", chunk, 0, 0, 5);
        scenery.AddComponent<RandXDirection>();
        // The rock sits at x 3, one unit past the track's edge at x 2, on whichever side
        // RandXDirection sets.
        Make("Rock", scenery, 3, 0, 0).AddComponent<MeshRenderer>();
        return chunk;
    }

    static GameObject Pickup(PickupType type)
    {
        var pickup = Make(type.ToString());
        pickup.AddComponent<MeshRenderer>();
        pickup.AddComponent<Pickup>().PickupType = type;
        pickup.AddComponent<RotateContinuously>();
        Trigger(pickup, new Vector3(0.5f, 0.5f, 0.5f), Vector3.zero);
        return Engine.MakeAsset(pickup);
    }
}
