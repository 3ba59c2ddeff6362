using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the engine stand-in, with the game's static state as at start.
/// </summary>
public abstract class EngineTest
{
    /// <summary>The scene that the last load brought, if any.</summary>
    protected string loaded;

    protected EngineTest()
    {
        Host.Reset();
        UnityEngine.Random.InitState(7);
        ScoreCounter.Manager = null;
        ScoreCounter.P1Ship = ScoreCounter.P2Ship = null;
        ScoreCounter.Score.p1Score = ScoreCounter.Score.p2Score = 0;
        ScoreCounter.MaxScore = 5;
        ScoreCounter.Camera = null;
        SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
    }

    /// <summary>Runs frames of 1/60 s for the given time.</summary>
    protected static void Run(float seconds)
    {
        for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++) Host.Frame();
    }

    /// <summary>An object built as a scene load does: inactive, fields filled, then activated.</summary>
    protected static T Make<T>(Action<T> fill = null) where T : Component, new()
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        var c = go.AddComponent<T>();
        fill?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    protected static Ship NewShip(float red) => Round.NewShip(new Color(red, 0, 0));

    protected static Gradient Fade(Color from, Color to) => Round.Fade(from, to);

    protected static bool Plays(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}
