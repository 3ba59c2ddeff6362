using UnityEngine;

public class Audio : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        // Keeps this object, and its audio, alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
    }
}
