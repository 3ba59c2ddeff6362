/*
 * Pulses the scale: each fixed step adds sin(t·SinusoidFrequency)·SinusoidHeight to every axis of
 * the start scale. The scale swings by ±SinusoidHeight with a period of 2π/SinusoidFrequency
 * seconds.
 */
using UnityEngine;

public class Pulsating : MonoBehaviour {

    public float SinusoidHeight;
    public float SinusoidFrequency;
    private float Sin;
    Vector3 StartScale;
	void Start () {
        StartScale = transform.localScale;
	}
	
	void FixedUpdate () {
        Sin += Time.deltaTime;
        float Sinusoid = Mathf.Sin(Sin * SinusoidFrequency) * SinusoidHeight;
        transform.localScale = new Vector3(StartScale.x + Sinusoid, StartScale.y + Sinusoid, StartScale.z + Sinusoid);
	}


}
