/*
 * Runs the game from the console. It registers the scenes, loads the scene named by the first
 * argument (or "Title") and reads commands line by line. Each command is a frame count followed by
 * button names, R, or axis=value pairs. Play sets that input and steps the engine, then the status
 * or a usage hint is printed.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Title");
        Engine.Step(0);
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Play(line) ? Scenes.Status() : "usage: N [Jump] [Dive] [R] [Horizontal=v] [Vertical=v]");
        }
    }

    public static bool Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A word with exactly one '=' must carry an invariant-culture float, so "50 Vertical=x" is
        // rejected before any input or frame changes.
        if (words.Length == 0 || !int.TryParse(words[0], out var frames)
            || words.Skip(1).Any(word => word.Split('=') is [_, var value] && !float.TryParse(value, CultureInfo.InvariantCulture, out _)))
        {
            return false;
        }
        Input.axes.Clear();
        foreach (var word in words.Skip(1))
        {
            var pair = word.Split('=');
            if (pair.Length == 2)
            {
                Input.axes[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            }
            else if (word == "R")
            {
                Input.keysDown.Add(KeyCode.R);
            }
            else
            {
                Input.buttonsDown.Add(word);
            }
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(0.02f);
        }
        return true;
    }
}
