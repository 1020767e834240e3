using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from wiped prefs, idle input and an empty scene with no music manager.</summary>
public abstract class GameTest
{
    static GameTest() => Scenes.Register();

    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        Input.SetAxis("Mouse X", 0);
        Input.SetAxis("Horizontal", 0);
        Input.SetTilt(Vector3.zero);
        foreach (GameObject music in GameObject.FindGameObjectsWithTag("MusicManager"))
            UnityEngine.Object.Destroy(music);
        Application.LoadLevel("Splash");
    }

    protected static GameManager Manager => Find<GameManager>("Game Manager");
    protected static Transform Player => GameObject.Find("Player").transform;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static object Get(object target, string field) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    /// <summary>What was printed meanwhile: the sounds started, and what show prints.</summary>
    protected static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static string Run(float seconds) => Output(() => Engine.Run(seconds));

    protected static string Command(string line) => Output(() => Program.Execute(line));

    protected static int Count(string text, string part) => text.Split(part).Length - 1;

    /// <summary>Loads "Game", lets it count down and roll, then steers off the track until the ball dies.</summary>
    protected static void PlayUntilGameOver()
    {
        Application.LoadLevel("Game");
        Run(4);
        Input.SetAxis("Mouse X", 1);
        Run(5);
        Input.SetAxis("Mouse X", 0);
        Assert.True(Find<PlayerController>("Player").Dead);
    }
}
