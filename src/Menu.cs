/*
 * Button handlers that load a named scene, quit, or start a random PvP level. Before the level
 * starts, the "video" ad is shown if one is ready. RealStart ignores the ad result, so a skipped
 * or failed ad still leads into play.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.Advertisements;

public class Menu : MonoBehaviour
{

    void Start()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
    }

    public void SendToScene (string LaunchScene)
    {
        SceneManager.LoadScene(LaunchScene);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void StartGame ()
    {

        if (Advertisement.IsReady())
        {
            Advertisement.Show("video", new ShowOptions { resultCallback = RealStart});
        }
        else
        {
            ScoreCounter.StartPvpLevel();
        }

    }

    private void RealStart (ShowResult result)
    {
        ScoreCounter.StartPvpLevel();
    }

}
