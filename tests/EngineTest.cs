using System;
using System.Collections.Generic;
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

    protected static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>Every active object of that name.</summary>
    protected static List<GameObject> All(string name)
    {
        var all = new List<GameObject>();
        for (GameObject g; (g = Find(name)) != null; g.name += "#") all.Add(g);
        all.ForEach(g => g.name = name);
        return all;
    }

    protected static bool Plays(Component c, string state) => c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
}

/// <summary>A test on a round's scene, as the example builds it.</summary>
public abstract class RoundTest : EngineTest
{
    protected readonly Round round;

    protected RoundTest() => round = Round.Build("Ice_1");

    /// <summary>Runs the camera intro, after which the fight starts.</summary>
    protected static void Fight() => Run(3.6f);

    /// <summary>The ships stand still and take no input.</summary>
    protected static void Stop(params ExpMoveScript[] ships)
    {
        foreach (var ship in ships)
        {
            ship.Active = false;
            ship.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    /// <summary>A prefab with a body and a small collider.</summary>
    protected static GameObject Prefab(string name, float radius = 0.1f)
    {
        var prefab = Host.Prefab(name);
        prefab.AddComponent<Rigidbody2D>();
        prefab.AddComponent<CircleCollider2D>().radius = radius;
        return prefab;
    }

    /// <summary>A special shot's prefab: a body, a collider and its Shotby.</summary>
    protected static GameObject Shot(string name, float ignoreFor = 1, float knockback = 0)
    {
        var prefab = Prefab(name);
        var by = prefab.AddComponent<Shotby>();
        by.IgnoreFor = ignoreFor;
        by.Knockback = knockback;
        return prefab;
    }

    /// <summary>The ship picks up the shot and fires it; returns the shot's copy.</summary>
    protected static GameObject Fire(ExpMoveScript ship, GameObject shot)
    {
        ship.AlternativeBullet = shot;
        return Press(ship, shot.name + "(Clone)");
    }

    /// <summary>The ship's fire key for one frame, even when it is stopped; returns the new object of that name.</summary>
    protected static GameObject Press(ExpMoveScript ship, string spawned = "Bullet(Clone)")
    {
        bool active = ship.Active;
        ship.Active = true;
        Host.Keys(ship.Shoopt);
        Host.Frame();
        Host.Keys();
        ship.Active = active;
        var shot = Find(spawned);
        shot.name += " fired";
        return shot;
    }
}
