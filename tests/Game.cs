/*
 * Base class for the test classes. Its constructor runs for each test and resets Time.time through
 * reflection, the time scale and RespawnManager's non-public static fields, then registers the
 * scenes again. Engine state is static, and test parallelization is off, so tests never overlap on
 * it. Load also steps zero time, as Program.Main does.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game
{
    protected Game()
    {
        typeof(Time).GetProperty("time").SetValue(null, 0f);
        Time.timeScale = 1;
        foreach (var field in typeof(RespawnManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        Scenes.Register();
    }

    protected static Transform Player => Scenes.player.transform;

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step(0);
    }

    protected static void Play(string line)
    {
        Program.Play(line);
    }

    protected static GameObject Find(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
    }
}
