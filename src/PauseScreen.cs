/*
 * Controls the pause menu. Pause saves the current timeScale, freezes time and swaps the
 * controller screen for the pause canvas; Play restores both. Going back to the menu or restarting
 * clears both scores. A restart shows a video ad when one is ready and starts a new PvP level when
 * it finishes; otherwise the level starts at once.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class PauseScreen : MonoBehaviour {

    public GameObject ControllerScreen;
    public GameObject PauseCanvas;
    public bool Paused;
    float PreviousTimeScale;

    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    public void Pause ()
    {
        // The scale is saved so Play returns to whatever was running before, not always 1.
        PreviousTimeScale = Time.timeScale;
        Time.timeScale = 0;
        ControllerScreen.SetActive(false);
        PauseCanvas.SetActive(true);
        Paused = true;
    }

    public void Play ()
    {
        Time.timeScale = PreviousTimeScale;
        ControllerScreen.SetActive(true);
        PauseCanvas.SetActive(false);
        Paused = false;
    }

    public void BackToMainMenu(string Menu)
    {
        ScoreCounter.Score.p1Score = 0;
        ScoreCounter.Score.p2Score = 0;
        // The scale is reset so the loaded scene does not start frozen.
        Time.timeScale = 1;
        SceneManager.LoadScene(Menu);
    }

    public void Restart()
    {
        ScoreCounter.Score.p1Score = 0;
        ScoreCounter.Score.p2Score = 0;

        if (Advertisement.IsReady())
        {
            // The callback gets every ad result, and RealStart ignores it, so a skipped or failed
            // ad still starts the level.
            Advertisement.Show("video", new ShowOptions
            {
                resultCallback = RealStart
            });
        }
        else
        {
            ScoreCounter.StartPvpLevel();
        }
    }

    void RealStart(ShowResult result)
    {
        ScoreCounter.StartPvpLevel();
    }
}
