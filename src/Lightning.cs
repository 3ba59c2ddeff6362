/*
 * On Start, gives the object a random whole-degree Z turn and a uniform scale between min and max.
 * Die destroys it.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {

    public float min;
    public float max;

	// Use this for initialization
	void Start () {
        transform.Rotate(0, 0, Random.Range(-180, 180));
        float scale = Random.Range(min, max);

        transform.localScale = new Vector3(scale, scale, scale);
    }

    void Die ()
    {
        Destroy(gameObject);
    }
}
