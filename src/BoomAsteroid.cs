/*
 * Breaks an object apart when it starts by flinging each listed fragment away from this object
 * with a random speed and spin, then detaching it so it moves on its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoomAsteroid : MonoBehaviour {

    public float BoomMin;
    public float BoomMax;
    public float Rot;

    public List<Transform> Fragments;

	// Use this for initialization
	void Start ()
    {
        foreach (var P in Fragments)
        {
            if (P.GetComponent<Rigidbody2D>())
            {
                // The offset from this object's localPosition is scaled by a factor between
                // BoomMin and BoomMin + BoomMax, so fragments further out fly faster.
                P.GetComponent<Rigidbody2D>().velocity = (P.transform.position - transform.localPosition) * ((Random.value * BoomMax) + BoomMin);
                // Spin falls between -Rot/2 and +Rot/2.
                P.GetComponent<Rigidbody2D>().angularVelocity = (Random.value - .5f) * Rot;
            }
            // Fragments are unparented even when they have no Rigidbody2D.
            P.transform.parent = null;
        }
	}
	
	// Update is called once per frame
	void LateUpdate ()
    {
	}
}
