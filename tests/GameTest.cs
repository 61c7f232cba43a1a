using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The base of every test: the example's scenes and resources registered afresh, preferences
/// empty and in memory, Random seeded, the game's log silenced.
/// </summary>
public abstract class GameTest
{
    protected const int Splash = 0, Menu = 1, Play = 2, Store = 3;

    protected GameTest()
    {
        Engine.Log = TextWriter.Null;
        Scenes.Register(null);
        Engine.Seed(7);
    }

    /// <summary>
    /// Play as after a first visit to the menu, with the first-run tutorial already passed.
    /// </summary>
    protected static void StartPlay()
    {
        Engine.LoadScene(Menu);
        PlayerPrefs.SetInt("Tutorial", 1);
        Engine.LoadScene(Play);
        Engine.Step(0.02f);
    }

    /// <summary>
    /// The first scene object of that name, active or not.
    /// </summary>
    protected static GameObject Find(string name)
    {
        return Engine.Objects.Find(go => go.name == name);
    }

    protected static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    protected static PlayerController Player
    {
        get { return Get<PlayerController>("Player"); }
    }

    /// <summary>
    /// Clicks the active object of that name, as a player would; false if its button did not answer.
    /// </summary>
    protected static bool Click(string name)
    {
        GameObject go = GameObject.Find(name);
        return go != null && Engine.Click(go);
    }
}
