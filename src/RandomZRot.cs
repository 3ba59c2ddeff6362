using UnityEngine;

public class RandomZRot : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Random start angle between 0 and 360 degrees about the Z axis.
        transform.Rotate(0, 0, Random.value * 360);
    }
	
	
}
