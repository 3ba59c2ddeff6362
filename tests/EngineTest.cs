using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new run of the engine stand-in, with the game's static state as at start.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Host.Reset();
        Random.InitState(7);
        ScoreCounter.Manager = null;
        ScoreCounter.P1Ship = ScoreCounter.P2Ship = null;
        ScoreCounter.Score.p1Score = ScoreCounter.Score.p2Score = 0;
        ScoreCounter.MaxScore = 5;
        ScoreCounter.Camera = null;
    }

    /// <summary>Runs frames of 1/60 s for the given time.</summary>
    protected static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 1f / 60) Host.Frame();
    }
}
