/*
 * Checks game rules in the Game scene: speed drops on the down keys, timed boost and magnet
 * pickups, no goal on a first run, refused continues, saved run statistics, steering by setting,
 * and muted music. Each test seeds PlayerPrefs or input, loads the level or plays to game over,
 * advances play with Run, then asserts on player and manager state. Thread.Sleep spaces key
 * presses and pickups in real time.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Speed_DownIsIgnoredWithin200ms_AndFlooredAtTheStartSpeed()
    {
        Application.LoadLevel("Game");
        Run(5.1f);
        var player = Find<PlayerController>("Player");
        Assert.Equal(11.5f, player.Speed);
        // The 250 ms sleep puts the first press outside the 200 ms window, so it lowers 11.5 to
        // 6.5.
        Thread.Sleep(250);
        Input.PressKey(KeyCode.DownArrow);
        Run(0.05f);
        Assert.Equal(6.5f, player.Speed);
        // No sleep comes before this press, so it falls inside the window and the speed stays 6.5.
        Input.PressKey(KeyCode.S);
        Run(0.05f);
        Assert.Equal(6.5f, player.Speed);
        Thread.Sleep(250);
        Input.PressKey(KeyCode.S);
        Run(0.05f);
        // Another drop of 5 would give 1.5, so 4 shows the floor.
        Assert.Equal(4f, player.Speed);
    }

    [Fact]
    public void BoostEndsAfter5sAndMagnetAfter8s_OnTheWallClock()
    {
        Application.LoadLevel("Game");
        Run(3.1f);
        Manager.PickupItem(PickupType.Boost);
        Manager.PickupItem(PickupType.Magnet);
        Run(0.1f);
        Assert.Equal(2, Manager.ScoreModifier);
        // 5100 ms passes the 5 s boost end but not the 8 s magnet end, so boost effects are gone
        // while Magnet stays true.
        Thread.Sleep(5100);
        Run(0.05f);
        var player = Find<PlayerController>("Player");
        Assert.False(player.Boosted);
        Assert.Equal(1, Manager.ScoreModifier);
        Assert.Equal(0f, ((PostProcessingProfile)Get(Manager, "postProcessingProfile")).motionBlur.settings.frameBlending);
        Assert.Null(GameObject.Find("Speed Particle"));
        Assert.True(Manager.Magnet);
        // A total of 8100 ms now passes the 8 s magnet end.
        Thread.Sleep(3000);
        Run(0.05f);
        Assert.False(Manager.Magnet);
        Assert.Null(GameObject.Find("Magnet Particle"));
    }

    [Fact]
    public void Goal_NoneOnAFirstRun()
    {
        Application.LoadLevel("Game");
        Run(6);
        Assert.Null(Object.FindObjectOfType<GoalTrigger>());
    }

    [Fact]
    public void Continue_WithFewerThan100GemsIsRefused()
    {
        PlayUntilGameOver();
        // 99 is one short of 100, so the click must leave the panel, score, game count and death
        // unchanged.
        Manager.Score = 99;
        Command("click Game Manager:ContinueClicked");
        Assert.NotNull(GameObject.Find("Game Over Panel"));
        Assert.Equal(99, Manager.Score);
        Assert.Equal(1f, PlayerPrefs.GetFloat("TotalGames"));
        Assert.True(Find<PlayerController>("Player").Dead);
    }

    [Fact]
    public void GameOverPanel_AveragesAllGames_AndTheBestOnlyRises()
    {
        PlayerPrefs.SetFloat("BestDistance", 500);
        PlayerPrefs.SetFloat("TotalGames", 3);
        PlayerPrefs.SetFloat("TotalDistance", 90);
        PlayUntilGameOver();
        Assert.Equal(500f, PlayerPrefs.GetFloat("BestDistance"));
        string shown = Command("show");
        Assert.Contains("Best: 500", shown);
        // Three seeded games plus this one make four, so the average divides the updated total by
        // 4.
        Assert.Contains($"Average: {(int)(PlayerPrefs.GetFloat("TotalDistance") / 4)}", shown);
    }

    [Fact]
    public void Steering_FollowsHorizontalInsteadOfTheMouseWhenControlMethodIsSet()
    {
        PlayerPrefs.SetInt("ControlMethod", 1);
        Application.LoadLevel("Game");
        Input.SetAxis("Mouse X", 1);
        Run(4);
        // With ControlMethod 1, mouse input alone leaves x at 0 to three decimals.
        Assert.Equal(0, Player.position.x, 3);
        Input.SetAxis("Horizontal", 1);
        Run(0.5f);
        Assert.True(Player.position.x > 0.1f || Player.position.x < -0.1f);
    }

    [Fact]
    public void Music_MuteMusicKeepsTheGameSilent()
    {
        PlayerPrefs.SetInt("MuteMusic", 1);
        Application.LoadLevel("Game");
        Assert.DoesNotContain("Game Track", Run(1));
    }
}
