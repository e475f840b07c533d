using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh, as the host does, with a PlayerPrefs file of its own.
public abstract class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
    readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
        SceneManager.loadedScene = -1;
        Scenes.Start();
    }

    public void Dispose() => File.Delete(prefs);

    protected static LevelManager Level => GameObject.Find("GameManager").GetComponent<LevelManager>();
    protected static GameUIControl UI => GameObject.Find("GameManager").GetComponent<GameUIControl>();
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static GameObject Hammer(PlayerMovementControl player) => player.Hand.transform.GetChild(0).gameObject;
    protected static GameObject Shovel(PlayerMovementControl player) => player.Hand.transform.GetChild(1).gameObject;
    protected int Logged(string text) => log.ToString().Split(text).Length - 1;

    // Chooses story 1 to 10 as the story menu does, loads the story scene and runs it until its player is in place.
    protected static PlayerMovementControl StartStory(int story)
    {
        PlayerPrefs.SetInt("StorySelected", story - 1);
        SceneManager.LoadScene(3);
        Engine.Run(2);
        return Level.Players[PlayerPrefs.GetInt("Story" + story + "Player")].GetComponent<PlayerMovementControl>();
    }

    // The player can no longer act, and scene 6 fades in 1 s later.
    protected static void AssertTheMissionFails()
    {
        Assert.False(UI.isAlive);
        Engine.Run(0.9f);
        Assert.Equal(3, SceneManager.loadedScene);
        Engine.Run(0.7f);
        Assert.Equal(6, SceneManager.loadedScene);
    }

    // Scene 5 fades in 2 s after the story is won.
    protected static void AssertTheStoryIsWon()
    {
        Engine.Run(1.9f);
        Assert.Equal(3, SceneManager.loadedScene);
        Engine.Run(0.7f);
        Assert.Equal(5, SceneManager.loadedScene);
    }

    // What the host's physics delivers.
    protected static void Hit(GameObject target, GameObject other) => target.SendMessage("OnCollisionEnter", new Collision(other));
    protected static void Touch(GameObject target, string message, GameObject other) => target.SendMessage(message, other.GetComponent<Collider>());

    // A second copy of a kept object is destroyed as it wakes, and the first outlasts a scene load.
    protected static void AssertOnlyTheFirstIsKept<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject first = Find(name), copy = new GameObject(name);
        copy.AddComponent<AudioSource>();
        copy.AddComponent<T>();
        Engine.Frame();
        Assert.False(copy);
        SceneManager.LoadScene(1);
        Engine.Frame();
        Assert.True(first);
    }
}
