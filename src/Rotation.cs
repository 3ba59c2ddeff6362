using UnityEngine;

public class Rotation : MonoBehaviour {

    public float RotateSpeed;
	void Update () {
        transform.Rotate(0, 0, RotateSpeed * Time.deltaTime);
	}
}
