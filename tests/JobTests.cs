/*
 * Drives each of the game's scenes through the GameTest base. A test loads a scene with
 * Application.LoadLevel, advances simulated time with Run, and reads the sounds and the show text
 * that are printed to the console. It then checks scene objects and PlayerPrefs. Some tests
 * register a small scene of their own with Engine.RegisterScene and Scenes.Make, so that one
 * component can be checked alone. Private fields are read through Get and replaced through
 * Scenes.Set, and every test starts from the wiped prefs, idle input and reloaded Splash that the
 * base constructor sets up.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, through its scenes as the example builds them.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Countdown_ShowsThreeTwoOneGo_ThenMusicFadesUpAndTheBallRolls()
    {
        Application.LoadLevel("Game");
        // After the first 0.1 s the countdown shows 3 and the music is at 0.25, so the fade up
        // that is checked after GO starts from there.
        string sounds = Run(0.1f);
        Assert.Contains("HUD Message: 3", Command("show"));
        Assert.Equal(0.25f, Find<AudioSource>("Music Manager").volume);
        // Each further second steps the message down by one, and the output gathered across the
        // countdown must hold four Count Down sounds, as many as the messages 3, 2, 1 and GO.
        sounds += Run(1);
        Assert.Contains("HUD Message: 2", Command("show"));
        sounds += Run(1);
        Assert.Contains("HUD Message: 1", Command("show"));
        // Until GO the ball is held at its start, within three decimal places of z 0.
        Assert.Equal(0, Player.position.z, 3);
        sounds += Run(1);
        Assert.Contains("HUD Message: GO", Command("show"));
        Assert.Equal(4, Count(sounds, "sound: Count Down"));
        // A second after GO the music is expected at full volume and the ball past z 0.5.
        Run(1);
        Assert.Equal(1f, Find<AudioSource>("Music Manager").volume);
        Assert.True(Player.position.z > 0.5f);
    }

    [Fact]
    public void Rolling_SpeedKeyAndCameraSteer_WithTheSavedModelAndColour()
    {
        // Both values are saved before the load so the scene reads them at start; model index 2 is
        // expected as the clone named Hammy3, and colour 3 as blue.
        PlayerPrefs.SetInt("PlayerModel", 2);
        PlayerPrefs.SetInt("Hamster Ball Colour", 3);
        Application.LoadLevel("Game");
        // GO comes about three seconds in, so at 3.5 s the ball is rolling and grounded.
        Run(3.5f);
        var player = Find<PlayerController>("Player");
        Transform hamster = GameObject.Find("Hamster").transform;
        Quaternion swing = hamster.localRotation;
        Assert.Equal(new Color(0, 0, 1), player.GetComponent<Renderer>().material.color);
        Assert.Equal("Hammy3(Clone)", hamster.GetChild(0).name);
        Assert.True(player.Grounded);

        // One UpArrow press is down for a single frame and should add exactly one Increment;
        // DistanceTravelled equal to the ball's z means distance is counted from z 0.
        float speed = player.Speed;
        Input.PressKey(KeyCode.UpArrow);
        Run(0.1f);
        Assert.Equal(speed + player.Increment, player.Speed);
        Assert.Equal(Player.position.z, Manager.DistanceTravelled);
        // The hamster model inside the ball should have swung since the start.
        Assert.NotEqual(swing, hamster.localRotation);

        Assert.Equal(Player.position, GameObject.Find("Hamster Holder").transform.position);

        // The older follow camera keeps to the player from the side MovementDirection names.
        Transform follower = Scenes.Make("Follower").transform;
        // A CameraFollow is put on a fresh object mid-run; after half a second of full Mouse X the
        // ball leaves the centre line, and the follower is expected ahead of it in z, looking back
        // with forward.z below -0.8.
        follower.gameObject.AddComponent<CameraFollow>().Player = Player;
        Input.SetAxis("Mouse X", 1);
        Run(0.5f);
        Assert.True(Math.Abs(Player.position.x) > 0.1f);
        Assert.True(follower.position.z > Player.position.z && follower.forward.z < -0.8f);
    }

    [Fact]
    public void Track_TriggersSpawnChunksAhead_FarChunksGo_ColoursDrift()
    {
        Application.LoadLevel("Game");
        // After 0.2 s the first trigger has spawned five chunks and ten pickups.
        Run(0.2f);
        Chunk first = GameObject.Find("Chunk").GetComponent<Chunk>();
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<Chunk>().Length);
        Assert.Equal(10, UnityEngine.Object.FindObjectsOfType<Pickup>().Length);
        var sky = UnityEngine.Object.FindObjectOfType<SkyColourizer>();
        // drift is an arbitrary colour, chosen only so the new palette can be recognised.
        Color skyColour = sky.SkyColour, drift = new Color(0.1f, 0.2f, 0.3f);

        // The new colours are picked at 30 s, while chunks made before are still on the track.
        Run(25);
        // Both lists are narrowed to drift at 25 s, so the pick at 30 s can only choose it, and 12
        // more seconds carry the ball well past the chunks made earlier.
        Manager.PossibleColours = sky.PossibleColours = new[] { drift };
        Run(12);
        var player = Find<PlayerController>("Player");
        float[] chunks = UnityEngine.Object.FindObjectsOfType<Chunk>().Select(c => c.transform.position.z).ToArray();
        // Relies on UnityEngine.Object equality, under which a destroyed object equals null;
        // Assert.Null would still see the live reference.
        Assert.True(first == null);
        // Chunks are expected both more than 100 units behind the ball and ahead of it.
        Assert.True(chunks.Min() < Player.position.z - 100 && chunks.Max() > Player.position.z);
        // The safe spot sits on the 10-unit grid just behind the ball: at z 123.4 it is 120.
        Assert.Equal(player.LastSafeSpot.z, Math.Floor(Player.position.z / 10) * 10, 3);
        Assert.All(UnityEngine.Object.FindObjectsOfType<MaterialColourizer>(), c => Assert.Equal(drift, c.GetComponent<Renderer>().material.color));
        Assert.Equal(skyColour, sky.PreviousColour);
        Assert.Equal(drift, RenderSettings.fogColor);
        // Each auto-tiled texture's x scale should equal its object's world x scale.
        Assert.All(UnityEngine.Object.FindObjectsOfType<AutoTileTexture>(), t =>
            Assert.Equal(t.transform.lossyScale.x, t.GetComponent<Renderer>().material.mainTextureScale.x));
        Assert.All(UnityEngine.Object.FindObjectsOfType<RotateContinuously>(), p => Assert.NotEqual(Quaternion.identity, p.transform.rotation));
        // RandXDirection mirrors by a localScale.x of 1 or -1, and both signs must occur, as must
        // chunks facing left and right.
        float[] sides = UnityEngine.Object.FindObjectsOfType<RandXDirection>().Select(s => s.transform.localScale.x).ToArray();
        Assert.Contains(1f, sides);
        Assert.Contains(-1f, sides);
        bool[] facings = UnityEngine.Object.FindObjectsOfType<Chunk>().Select(c => c.FacesLeft).ToArray();
        Assert.Contains(true, facings);
        Assert.Contains(false, facings);
    }

    [Fact]
    public void Pickups_GemsScoreWithRisingPitch_BoostDoublesAndBlurs_MagnetPulls()
    {
        Application.LoadLevel("Game");
        PickupSpawner[] spawners = UnityEngine.Object.FindObjectsOfType<PickupSpawner>();
        // The spawners' private prefab list yields one prefab per PickupType, and each spawner is
        // then limited to the type picked by its z: Boost under 5, Magnet under 10, otherwise Gem.
        var prefabs = (GameObject[])Get(spawners[0], "prefabs");
        GameObject Prefab(PickupType type) => prefabs.First(p => p.GetComponent<Pickup>().PickupType == type);
        foreach (PickupSpawner spawner in spawners)
        {
            float z = spawner.transform.position.z;
            Scenes.Set(spawner, "prefabs", new[] { Prefab(z < 5 ? PickupType.Boost : z < 10 ? PickupType.Magnet : PickupType.Gem) });
        }
        // A gem placed off to the side at x 3, z 20 is expected to be gone after 8 s.
        GameObject offTrack = UnityEngine.Object.Instantiate(Prefab(PickupType.Gem), new Vector3(3, 0.5f, 20), Quaternion.identity);

        string sounds = Run(8);
        int gems = Count(sounds, "sound: Gem");
        // Each gem scores 2 and raises the Gem Audio pitch by 0.1 from 0.25; three gems give score
        // 6 and pitch 0.55.
        Assert.True(gems >= 3);
        Assert.Equal(2 * gems, Manager.Score);
        Assert.Contains($"Score: {Manager.Score}", Command("show"));
        Assert.Equal(0.25f + 0.1f * gems, Find<AudioSource>("Gem Audio").pitch, 3);
        Assert.Contains("sound: Boost", sounds);
        Assert.True(Find<PlayerController>("Player").Boosted);
        // The boost is expected to set motion blur frame blending to 0.75.
        Assert.Equal(0.75f, ((PostProcessingProfile)Get(Manager, "postProcessingProfile")).motionBlur.settings.frameBlending);
        Assert.NotNull(GameObject.Find("Speed Particle"));
        Assert.Contains("sound: Magnet", sounds);
        Assert.True(Manager.Magnet);
        Assert.NotNull(GameObject.Find("Magnet Particle"));
        Assert.True(offTrack == null);
    }

    [Fact]
    public void NewRecord_AGoalPastTheBest_ShowsNewRecordOnce()
    {
        // With a best of 25, the goal at z 30 lies past the record.
        PlayerPrefs.SetFloat("BestDistance", 25);
        Application.LoadLevel("Game");
        GoalTrigger goal = UnityEngine.Object.FindObjectOfType<GoalTrigger>();
        Assert.Equal(30, goal.transform.parent.position.z);
        string sounds = "";
        // Steps of 0.1 s run until the ball passes z 31, then 0.2 s more so the goal has surely
        // been hit.
        while (Player.position.z < 31)
            sounds += Run(0.1f);
        sounds += Run(0.2f);
        Assert.Contains("HUD Message: NEW RECORD", Command("show"));
        Assert.Contains("sound: Goal", sounds);
        // Three more seconds must still leave exactly one GoalTrigger.
        Run(3);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GoalTrigger>());
    }

    [Fact]
    public void GameOver_BelowTheTrack_SavesTheRunAndShowsThePanel()
    {
        PlayUntilGameOver();
        // Once dead, the ball is expected frozen, still at the same place a second later.
        Vector3 fallen = Player.position;
        Run(1);
        Assert.Equal(fallen, Player.position);
        // After one game, best and total distance match and TotalGames is 1, so best, average and
        // distance all show the same whole number: 37.8 shows as 37.
        float distance = PlayerPrefs.GetFloat("BestDistance");
        Assert.True(distance > 1);
        Assert.Equal(distance, PlayerPrefs.GetFloat("TotalDistance"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("TotalGames"));
        string shown = Command("show");
        Assert.Contains($"Run Score: {Manager.Score}", shown);
        Assert.Contains($"Best: {(int)distance}", shown);
        Assert.Contains($"Average: {(int)distance}", shown);
        Assert.Contains($"Distance: {(int)distance}", shown);
        // The music falls back to 0.25 on game over.
        Assert.Equal(0.25f, Find<AudioSource>("Music Manager").volume);
    }

    [Fact]
    public void Continue_For100Gems_BackToTheSafeSpotWithANewCountdown()
    {
        PlayUntilGameOver();
        var player = Find<PlayerController>("Player");
        // Continuing costs 100, so 150 leaves 50, and it is expected to undo the game count,
        // putting TotalGames back to 0.
        Manager.Score = 150;
        Command("click Game Manager:ContinueClicked");
        Assert.Null(GameObject.Find("Game Over Panel"));
        // The hamster's rotation must leave the forward axis unchanged.
        Assert.Equal(Vector3.forward, GameObject.Find("Hamster").transform.rotation * Vector3.forward);
        Assert.Equal(50, Manager.Score);
        Assert.Equal(0f, PlayerPrefs.GetFloat("TotalGames"));
        Assert.Equal(player.LastSafeSpot, Player.position);
        Assert.False(player.Dead);
        // After 1.1 s a new countdown shows 3, with the main camera 3 up and 6 behind the ball.
        Run(1.1f);
        Assert.Contains("HUD Message: 3", Command("show"));
        Assert.Equal(Player.position + new Vector3(0, 3, -6), GameObject.Find("Main Camera").transform.position);
        // GO follows about three seconds later, and a second after that the ball has rolled beyond
        // the safe spot.
        Run(3);
        Assert.Contains("HUD Message: GO", Command("show"));
        Run(1);
        Assert.True(Player.position.z > player.LastSafeSpot.z);
    }

    [Fact]
    public void BankGems_AddsTheRunsScoreToTheSavedGemsOnce()
    {
        PlayerPrefs.SetInt("Gems", 5);
        Application.LoadLevel("Game");
        Run(0.1f);
        Manager.Score = 7;
        // Clicked twice: 5 saved plus 7 scored gives 12, and since banking zeroes the score, the
        // second click adds nothing.
        Command("click Game Manager:BankGems");
        Command("click Game Manager:BankGems");
        Assert.Equal(12, PlayerPrefs.GetInt("Gems"));
        Assert.Equal(0, Manager.Score);
    }

    [Fact]
    public void ColourShop_WrapsBuysWhenAffordableAndSelectsOwned()
    {
        PlayerPrefs.SetInt("Gems", 150);
        Application.LoadLevel("Customise Hamster Ball Colour");
        Run(0.1f);
        Assert.Contains("Select: SELECT", Command("show"));
        // From colour 0, PreviousColour wraps to index 4, the value saved at the end, which is
        // orange and costs 100.
        Command("click Menu:PreviousColour");
        string shown = Command("show");
        Assert.Contains("Hamster Ball: RGBA(1.000, 0.500, 0.000, 1.000)", shown);
        Assert.Contains("Select: UNLOCK", shown);
        Assert.Contains("Gem Cost: 100", shown);

        Assert.Contains("sound: Unlock", Command("click Menu:SelectColourClicked"));
        shown = Command("show");
        Assert.Contains("Gems: 50", shown);
        Assert.Contains("Select: SELECT", shown);
        Assert.DoesNotContain("Gem Cost", shown);

        // Two NextColour steps wrap 4 to 0 and then to 1, which 50 gems cannot buy, so selecting
        // plays Error and spends nothing.
        Command("click Menu:NextColour");
        Command("click Menu:NextColour");
        Assert.Contains("sound: Error", Command("click Menu:SelectColourClicked"));
        Assert.Equal(50, PlayerPrefs.GetInt("Gems"));

        // Two steps back return to the unlocked index 4, and selecting an owned colour saves it
        // and loads Main Menu.
        Command("click Menu:PreviousColour");
        Command("click Menu:PreviousColour");
        Command("click Menu:SelectColourClicked");
        Assert.Equal(4, PlayerPrefs.GetInt("Hamster Ball Colour"));
        Assert.Equal("Main Menu", Application.loadedLevelName);
    }

    [Fact]
    public void ModelRules_CostsNamesAffordingAndUnlocking_GemsNeverBelowZero()
    {
        // Costs for indices 0 to 10: six at 100, two at 500 and three at 1000.
        Assert.Equal(new[] { 100, 100, 100, 100, 100, 100, 500, 500, 1000, 1000, 1000 },
            Enumerable.Range(0, 11).Select(UnlockManager.GetPlayerModelCost));
        Assert.Equal("Hammy", UnlockManager.GetPlayerModelName(0));
        Assert.Equal("Tiny", UnlockManager.GetPlayerModelName(10));
        // An index with no name comes back as its own number.
        Assert.Equal("11", UnlockManager.GetPlayerModelName(11));
        // 600 gems afford model 7 at 500 but not model 8 at 1000; unlocking 7 leaves 100, and
        // unlocking 8 anyway is expected to give 0 rather than -900.
        PlayerPrefs.SetInt("Gems", 600);
        Assert.True(UnlockManager.CanAffordModel(7));
        Assert.False(UnlockManager.CanAffordModel(8));
        Assert.True(UnlockManager.IsModelUnlocked(0));
        Assert.False(UnlockManager.IsModelUnlocked(7));
        UnlockManager.UnlockModel(7);
        Assert.True(UnlockManager.IsModelUnlocked(7));
        Assert.Equal(100, PlayerPrefs.GetInt("Gems"));
        UnlockManager.UnlockModel(8);
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
    }

    [Fact]
    public void Music_OneManagerAcrossLoads_GameTracksFollowEachOther_MenuSilent()
    {
        // The menu's Music Manager is silent, and after the load into Game the same instance must
        // be the only object tagged MusicManager.
        Application.LoadLevel("Main Menu");
        Run(0.1f);
        GameObject music = GameObject.Find("Music Manager");
        Assert.False(music.GetComponent<AudioSource>().isPlaying);
        Application.LoadLevel("Game");
        // 26 s of play is expected to start Game Track twice, one track after the other.
        string sounds = Run(26);
        Assert.Same(music, GameObject.FindGameObjectsWithTag("MusicManager").Single());
        Assert.Equal(2, Count(sounds, "sound: Game Track"));
    }

    [Fact]
    public void Quality_TheCustomLevelSetsThePostProcessingEffects()
    {
        PlayerPrefs.SetInt("CustomQuality", 1);
        // Each string gives motion blur, ambient occlusion, depth of field, antialiasing and
        // colour grading in the order of models, with 1 for enabled; for example, level 2 turns on
        // only antialiasing and colour grading.
        foreach (var (level, effects) in new[] { (1, "00000"), (2, "00011"), (3, "01111"), (4, "11111") })
        {
            PlayerPrefs.SetInt("QualityLevel", level);
            Application.LoadLevel("Game");
            var profile = (PostProcessingProfile)Get(Manager, "postProcessingProfile");
            // Motion blur is switched off before the first frame, so a 1 in its place can only
            // come from the quality level applied during that frame.
            profile.motionBlur.enabled = false;
            Run(0.05f);
            PostProcessingModel[] models = { profile.motionBlur, profile.ambientOcclusion, profile.depthOfField, profile.antialiasing, profile.colorGrading };
            Assert.Equal(effects, string.Concat(models.Select(m => m.enabled ? "1" : "0")));
        }
    }

    [Fact]
    public void CameraFade_FadesInFromTheFillColourThenOut()
    {
        Application.LoadLevel("Game");
        var fade = Find<CameraFade>("Main Camera");
        // m_FadeTexture is the private overlay, and the alpha of its first pixel is read as the
        // fade amount.
        var overlay = (Texture2D)Get(fade, "m_FadeTexture");
        Run(0.05f);
        // Near 1 at once, about 0.5 after a second and 0 by 2.15 s, so the fade in takes about two
        // seconds; FadeOut then reaches full opacity within 0.6 s.
        Assert.InRange(overlay.GetPixel(0, 0).a, 0.95f, 1);
        Run(1);
        Assert.InRange(overlay.GetPixel(0, 0).a, 0.45f, 0.55f);
        Run(1.1f);
        Assert.Equal(0, overlay.GetPixel(0, 0).a, 3);
        fade.FadeOut();
        Run(0.6f);
        Assert.Equal(1, overlay.GetPixel(0, 0).a);
    }

    [Fact]
    public void ClearSight_AChunkBlockingTheViewTurnsTransparentWhileItBlocks()
    {
        Application.LoadLevel("Game");
        Run(2);
        // Two seconds into the countdown the camera is at (0, 3, -6), so a chunk child placed at
        // (0, 2.5, -5) stands between it and the ball; the child should drop to alpha 0.3 while
        // the track chunk stays opaque.
        GameObject blocker = UnityEngine.Object.Instantiate(Manager.PossibleChildren[0], new Vector3(0, 2.5f, -5), Quaternion.identity);
        Run(0.1f);
        Material material = blocker.GetComponent<Renderer>().material;
        Assert.Equal(0.3f, material.color.a);
        Assert.Equal(1, GameObject.Find("Chunk").GetComponent<Renderer>().material.color.a);
        // Moved far away, the child is expected opaque again after one short run.
        blocker.transform.position = new Vector3(0, 20, 0);
        Run(0.05f);
        Assert.Equal(1, material.color.a);
    }

    [Fact]
    public void StopperZone_StopsHorizontalMotionAndSpin_Once()
    {
        Rigidbody ball = null;
        // The scene is built by a lambda when it loads, and the lambda captures the ball's
        // Rigidbody for the checks.
        Engine.RegisterScene("Stopper Test", () =>
        {
            GameObject zone = Scenes.Make("Stopper", null, 0, 0, 3);
            zone.AddComponent<StopperZone>();
            var box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            // The trigger box is 4 by 4 by 1 around z 3, and gravity is off, so only the zone
            // changes the velocity.
            box.size = new Vector3(4, 4, 1);
            GameObject player = Scenes.Make("Player");
            player.tag = "Player";
            player.AddComponent<SphereCollider>();
            ball = player.AddComponent<Rigidbody>();
            ball.useGravity = false;
        });
        Application.LoadLevel("Stopper Test");
        // Moving at 4 along z, the ball reaches the zone within 0.6 s; then x and z velocity and
        // the spin are zero, while the vertical -0.5 is kept.
        ball.velocity = new Vector3(1, -0.5f, 4);
        ball.angularVelocity = new Vector3(2, 0, 0);
        Run(0.6f);
        Assert.Equal(new Vector3(0, -0.5f, 0), ball.velocity);
        Assert.Equal(Vector3.zero, ball.angularVelocity);

        // Sent back through the zone with a new velocity, the ball keeps it, because the zone acts
        // only once.
        ball.transform.position = Vector3.zero;
        Run(0.05f);
        ball.velocity = new Vector3(0, 0, 4);
        Run(1);
        Assert.Equal(new Vector3(0, 0, 4), ball.velocity);
    }

    [Fact]
    public void DebugScreens_ShowTheSwipeDirectionAndTheTiltQuadrant()
    {
        Application.LoadLevel("Test Swipe");
        // Each 20-pixel swipe along one axis is named at the end of the Interpretation text, and
        // positive y reads as up.
        foreach (var (dx, dy, seen) in new[] { (20f, 0f, "swipe right"), (-20f, 0f, "swipe left"), (0f, -20f, "swipe down"), (0f, 20f, "swipe up") })
        {
            Input.Swipe(new Vector2(dx, dy));
            Run(0.05f);
            Assert.EndsWith(seen, Find<Text>("Interpretation").text);
        }

        Application.LoadLevel("Test Tilt");
        // Negative x with positive y maps to West, both positive to North, both negative to South
        // and positive x with negative y to East; x 0 gives None.
        foreach (var (x, y, seen) in new[] { (-0.5f, 0.5f, "West"), (0.5f, 0.5f, "North"), (-0.5f, -0.5f, "South"), (0.5f, -0.5f, "East"), (0f, 0.5f, "None") })
        {
            Input.SetTilt(new Vector3(x, y, 0));
            Run(0.05f);
            Assert.Equal(seen, Find<Text>("Interpretation").text);
        }
        // The Vector label shows the last tilt as it prints.
        Assert.Equal(new Vector3(0, 0.5f, 0).ToString(), Find<Text>("Vector").text);
    }

    [Fact]
    public void WipingProgress_ClearsThePrefs_AndTheResetReturnsToSplash()
    {
        // Each component gets a throwaway scene; both must wipe the saved gems, and the reset one
        // must also load Splash.
        Engine.RegisterScene("Clear Test", () => Scenes.Make("Clear").AddComponent<ClearPlayerPrefs>());
        Engine.RegisterScene("Reset Test", () => Scenes.Make("Reset").AddComponent<ResetPlayerPrefs>());
        PlayerPrefs.SetInt("Gems", 50);
        Application.LoadLevel("Clear Test");
        Run(0.05f);
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        PlayerPrefs.SetInt("Gems", 50);
        Application.LoadLevel("Reset Test");
        Run(0.05f);
        Assert.Equal(0, PlayerPrefs.GetInt("Gems"));
        Assert.Equal("Splash", Application.loadedLevelName);
    }

    [Fact]
    public void MenuHighlight_TheHoveredButtonIsSelected_TheDeselectedOneUnlit()
    {
        Engine.RegisterScene("Highlight Test", () =>
        {
            Scenes.Make("Event System").AddComponent<EventSystem>();
            Scenes.Make("Play").AddComponent<HighlightFix>();
            Scenes.Make("Shop").AddComponent<HighlightFix>();
        });
        Application.LoadLevel("Highlight Test");
        // Hover passes one pointer event to both the button's Selectable and its HighlightFix, as
        // a pointer entering would, and HighlightFix is expected to select the hovered object.
        void Hover(string button)
        {
            var pointer = new PointerEventData(EventSystem.current);
            Find<Selectable>(button).OnPointerEnter(pointer);
            Find<HighlightFix>(button).OnPointerEnter(pointer);
        }
        Hover("Play");
        Assert.Same(GameObject.Find("Play"), EventSystem.current.currentSelectedGameObject);
        // Hovering Shop moves the selection, and the deselected Play must be unlit even though it
        // never got an exit event.
        Hover("Shop");
        Assert.Same(GameObject.Find("Shop"), EventSystem.current.currentSelectedGameObject);
        Assert.False(Find<Selectable>("Play").isPointerInside);
        Assert.True(Find<Selectable>("Shop").isPointerInside);
    }

    [Fact]
    public void MaterialCache_OneMaterialAShader_UntilDisposed()
    {
        var factory = new MaterialFactory();
        // Two requests for one shader give the same Material, named PostFX plus the shader's last
        // path part and flagged DontSave; an unknown shader throws ArgumentException.
        Material material = factory.Get("Hidden/Internal-Colored");
        Assert.Same(material, factory.Get("Hidden/Internal-Colored"));
        Assert.Equal("PostFX - Internal-Colored", material.name);
        Assert.Equal(HideFlags.DontSave, material.hideFlags);
        Assert.Throws<ArgumentException>(() => factory.Get("No Such Shader"));
        // After Dispose and one frame the cached material is destroyed, so it equals null, and a
        // new Get makes a fresh one.
        factory.Dispose();
        Run(0.02f);
        Assert.True(material == null);
        Assert.NotSame(material, factory.Get("Hidden/Internal-Colored"));
    }

    [Fact]
    public void Wheel_ArrowKeysSpinIt_AndItsMotionGoesToTheMaterial()
    {
        ExampleWheelController wheel = null;
        Engine.RegisterScene("Wheel Test", () =>
        {
            GameObject gameObject = Scenes.Make("Wheel");
            gameObject.AddComponent<Rigidbody>().useGravity = false;
            wheel = gameObject.AddComponent<ExampleWheelController>();
            wheel.acceleration = 50;
            wheel.motionVectorRenderer = gameObject.AddComponent<MeshRenderer>();
        });
        Application.LoadLevel("Wheel Test");
        Run(0.05f);
        // Thirty single-frame UpArrow presses at acceleration 50 should spin the wheel beyond -25
        // about x and set the material's motion amount to 0.25.
        for (int i = 0; i < 30; i++)
        {
            Input.PressKey(KeyCode.UpArrow);
            Run(Engine.FrameTime);
        }
        Assert.True(wheel.GetComponent<Rigidbody>().angularVelocity.x < -25);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(Shader.PropertyToID("_MotionAmount")));
    }

    [Fact]
    public void MainMenu_ShowsTheSavedGemsOnAColourFromItsList()
    {
        PlayerPrefs.SetInt("Gems", 42);
        Application.LoadLevel("Main Menu");
        Run(0.05f);
        // The background colour must be one of its own PossibleColours, and the 42 saved gems are
        // shown.
        var background = Find<RandomImageColour>("Background");
        Assert.Contains(background.GetComponent<Image>().color, background.PossibleColours);
        Assert.Contains("Gems: 42", Command("show"));
    }
}
