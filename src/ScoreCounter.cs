/*
 * Static state shared across scenes: the current manager object, each player's chosen Ship, the
 * scores, the level names and a music source. StartPvpLevel loads one listed level at random.
 * CheckAudio runs before the first scene loads and creates a looping AudioSource that survives
 * scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ScoreCounter {

    public static GameObject Manager;
    public static Ship P1Ship;
    public static Ship P2Ship;

    public static class Score
    {
        public static int p1Score;
        public static int p2Score;
    }
    [Range(3, 12)]
    public static int MaxScore = 5;

    public static AudioSource audio;
    public static GameObject Camera;
    public static string[] levels = { "Ice_1", "Sun_1", "Lightning_1", "Space_1" };

    public static void StartPvpLevel()
    {
        System.Random random = new System.Random();
        // With four names, Next returns 0..3, so each level is equally likely.
        int rand = random.Next(levels.Length);

        SceneManager.LoadScene(levels[rand]);
    }
    [RuntimeInitializeOnLoadMethod (RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void CheckAudio ()
    {

        if (audio == null)
        {

            GameObject a = new GameObject();
            a.name = "Audio";
            audio = a.AddComponent<AudioSource>();
            audio.loop = true;
            Object.DontDestroyOnLoad(audio);

        }

    }
    
    public static void Shake ()
    {
        if(Camera && Camera.GetComponent<Animator>())
        {
            Camera.GetComponent<Animator>().Play("Shake");
        }
    }
}
