/*
 * Drives the game from a text script: once the scenes are registered and the menu is loaded, each
 * line is one command. A command loads a scene, advances time, feeds input, calls a public script
 * method the way a button does, or prints the visible UI. Blank lines and lines starting with #
 * are skipped. RealTime makes each run command last as long on the wall clock. A failing command
 * prints its line with the error and the loop carries on.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers the scenes, loads "Main Menu", then runs the commands read from standard input, one a
/// line, until the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.RealTime = true;
        Application.LoadLevel("Main Menu");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                // Click calls the method through reflection, which wraps the method's own
                // exception in a TargetInvocationException, so the inner message is printed rather
                // than the wrapper's.
                Console.WriteLine($"{line}: {(e as TargetInvocationException)?.InnerException.Message ?? e.Message}");
            }
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" read as a half whatever the machine's locale. Text that is
    /// not a number throws, and Main prints the error.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static void Execute(string line)
    {
        string[] words = line.Split(' ');
        // rest keeps the spaces after the command word, so "load Test Tilt" loads the scene named
        // "Test Tilt".
        string rest = line.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "load":
                Application.LoadLevel(rest);
                break;
            case "run":
                Engine.Run(Number(rest));
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(rest));
                break;
            case "axis":
                // The last word is the value, and every word between the command and the value is
                // the axis name. For example, "axis Mouse X 0.5" sets axis "Mouse X" to 0.5.
                Input.SetAxis(string.Join(" ", words.Skip(1).SkipLast(1)), Number(words.Last()));
                break;
            case "tilt":
                Input.SetTilt(new Vector3(Number(words[1]), Number(words[2]), Number(words[3])));
                break;
            case "swipe":
                Input.Swipe(new Vector2(Number(words[1]), Number(words[2])));
                break;
            case "click":
                // "click Menu:GoToScene:Game" calls GoToScene("Game") on the active object named
                // Menu.
                Click(rest.Split(':'));
                break;
            case "show":
                Show();
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    /// <summary>As a UI button does: the public method on the active object's component that has it.</summary>
    static void Click(string[] parts)
    {
        GameObject target = GameObject.Find(parts[0]) ?? throw new ArgumentException("no active object " + parts[0]);
        object[] arguments = parts.Skip(2).ToArray<object>();
        // Every argument is passed as a string, so only a method with exactly that many string
        // parameters matches. With no arguments, a parameterless method is sought.
        Type[] types = arguments.Select(a => typeof(string)).ToArray();
        foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = component.GetType().GetMethod(parts[1], BindingFlags.Instance | BindingFlags.Public, types);
            if (method != null)
            {
                method.Invoke(component, arguments);
                return;
            }
        }
        throw new ArgumentException($"{parts[0]} has no method {parts[1]}");
    }

    /// <summary>Each enabled label and image on an active object, then the player's position.</summary>
    static void Show()
    {
        foreach (Behaviour shown in UnityEngine.Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled))
        {
            string value = shown is Text text ? text.text : shown is TextMeshProUGUI mesh ? mesh.text : (shown as Image)?.color.ToString();
            if (value != null)
                Console.WriteLine($"{shown.name}: {value}");
        }
        GameObject player = GameObject.Find("Player");
        if (player != null)
            Console.WriteLine($"Player: {player.transform.position}");
    }
}
