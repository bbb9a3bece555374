// Does the engine's part for the scripts of src/: lays out the scenes (Scenes.cs), runs the frames
// and turns each typed line into a player's tap, key press or wait.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const float FrameSeconds = 1f / 30;

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Open(0);
        Console.WriteLine(Screen());
        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Starts the player at the given scene of the build and runs its first frame.</summary>
    public static void Open(int scene)
    {
        Scenes.Build();
        Player.Load(scene);
        Player.Frame(FrameSeconds);
    }

    /// <summary>`Script.Method [N]` taps a button, `key K` presses a key, `wait S` lets S seconds pass.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (int frame = 0; frame < Math.Round(seconds / FrameSeconds) && !Player.HasQuit; frame++)
            {
                // The last frame of a scene that is being left.
                if (Player.Loading) Console.WriteLine(Screen());
                Player.Frame(FrameSeconds);
            }
            return;
        }
        if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
        {
            Player.Press(key, FrameSeconds);
            return;
        }
        if (words.Length == 0) return;

        int argument = 0;
        bool hasArgument = words.Length == 2 && int.TryParse(words[1], out argument);
        string[] names = words[0].Split('.');
        MonoBehaviour script = Player.Scripts.FirstOrDefault(s => names.Length == 2 && s.GetType().Name == names[0]);
        MethodInfo method = script?.GetType().GetMethod(names[^1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly,
            hasArgument ? new[] { typeof(int) } : Type.EmptyTypes);
        if (method == null || words.Length > (hasArgument ? 2 : 1))
        {
            Console.WriteLine(script == null ? "No object on the screen holds " + names[0] : "No button calls " + line);
            return;
        }
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, hasArgument ? new object[] { argument } : null, null);
        Player.Frame(FrameSeconds);
    }

    /// <summary>The scene's name, the objects shown, and each shown Text and Slider.</summary>
    public static string Screen()
    {
        var shown = Player.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Image>()?.enabled != false).ToList();
        string screen = "[" + Application.loadedLevelName + "] " + string.Join(", ", shown.Select(o => o.name));
        foreach (GameObject o in shown)
        {
            if (o.GetComponent<Text>() != null) screen += "\n  " + o.name + ": \"" + o.GetComponent<Text>().text + "\"";
            if (o.GetComponent<Slider>() != null) screen += "\n  " + o.name + ": " + o.GetComponent<Slider>().value.ToString("0.##");
        }
        return screen;
    }
}
