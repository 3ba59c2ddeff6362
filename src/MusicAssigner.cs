/*
 * Switches ScoreCounter's shared audio source to this scene's clip on Start. If that clip is
 * already loaded, the source keeps playing without a restart.
 */
using UnityEngine;

public class MusicAssigner : MonoBehaviour {
    public AudioClip clip;
	// Use this for initialization
	void Start () {
		if (ScoreCounter.audio.clip != clip)
        {
            ScoreCounter.audio.Stop();
            ScoreCounter.audio.clip = clip;
            ScoreCounter.audio.Play();
        }
	}
}
