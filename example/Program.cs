// The start (see README.md): plays the engine's part for one round of the game on the stand-in.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static readonly string[] EndStates = { "P1Win", "P2Win", "Draw", "P1Won", "P2Won" };

    /// <summary>
    /// Each line of standard input is one frame of 1/60 s naming the keys held in it (KeyCode names,
    /// separated by spaces). After the input, frames go on with no keys until the round has ended
    /// or 60 s have passed.
    /// </summary>
    public static void Main()
    {
        Host.Start(typeof(ScoreCounter).Assembly);
        string next = null;
        SceneManager.sceneLoaded += (scene, mode) => next = scene.name;
        Round round = Round.Build(ScoreCounter.levels[0]);

        for (int frame = 0; !round.End.EndCanvas.activeSelf && frame < 60 * 60; frame++)
        {
            string line = Console.ReadLine() ?? "";
            Host.Keys(Array.ConvertAll(line.Split(' ', StringSplitOptions.RemoveEmptyEntries), Enum.Parse<KeyCode>));
            Host.Frame();
        }

        Console.WriteLine($"Score: player 1 {ScoreCounter.Score.p1Score}, player 2 {ScoreCounter.Score.p2Score}");
        var end = round.End.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        Console.WriteLine("End screen plays: " + (Array.Find(EndStates, end.IsName) ?? "nothing"));

        // The end animation's event starts the next round.
        round.End.StartAnother();
        Host.Frame();
        Console.WriteLine("Next level: " + next);
    }
}
