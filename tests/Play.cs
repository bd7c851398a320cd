using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as a new install would (empty PlayerPrefs, a fixed random seed) through
/// the host's scene, and fails if the game threw anywhere in a frame.
/// </summary>
public abstract class Play : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "archery-tests.playerprefs.json");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        GameScene.Load();
    }

    /// <summary>A second launch: the scene is built again, PlayerPrefs stay.</summary>
    protected static void Relaunch()
    {
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;   // setting the path drops the cached values, so the launch reads the file
        GameScene.Load();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Run(line, output);
        }
    }

    protected static IEnumerable<T> Live<T>() where T : Component
    {
        return Commands.Live<T>();
    }

    protected static string Text(string name)
    {
        return Engine.Objects.First(o => o.name == name).GetComponent<Text>().text;
    }

    protected static GameObject Find(string name)
    {
        return Engine.Objects.First(o => o.name == name);
    }

    /// <summary>A copy of a prefab put into play at a point, as the game's own spawns do.</summary>
    protected static T Spawn<T>(GameObject prefab, float x, float y) where T : Component
    {
        return prefab.Spawn(Manager.instance.pool, new Vector3(x, y, 0)).GetComponent<T>();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }
}
