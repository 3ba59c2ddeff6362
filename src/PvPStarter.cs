/*
 * Runs the two-player selection screen: it stores each player's chosen Ship in static ScoreCounter
 * fields, shows each choice's signatureSprite, and loads the match scene only once both players
 * have chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PvPStarter : MonoBehaviour
{
    public UnityEngine.UI.Image P1, P2;

    void Update()
    {
        // Refreshed every frame, so a new choice shows up at once.
        if (ScoreCounter.P1Ship)
        {
            P1.sprite = ScoreCounter.P1Ship.signatureSprite;
        }

        if (ScoreCounter.P2Ship)
        {
            P2.sprite = ScoreCounter.P2Ship.signatureSprite;
        }
    }

    public void StartGame(string StartScene)
    {
        // Calls made before both ships are chosen are ignored.
        if (ScoreCounter.P1Ship && ScoreCounter.P2Ship)
        {
            SceneManager.LoadScene(StartScene);
        }
    }

    public void AssignP1(Ship P1)
    {
        // Static fields outlive the scene load, so the match scene can read the choices.
        ScoreCounter.P1Ship = P1;
    }

    public void AssignP2(Ship P2)
    {
        ScoreCounter.P2Ship = P2;
    }

}
