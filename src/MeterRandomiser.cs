/*
 * Drives a noise-based meter. Each physics step samples Perlin noise, lights the gradient-coloured
 * segments up to that level, and pushes the sample onto the front of a scrolling line.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class MeterRandomiser : MonoBehaviour {

    public List<Image> segments;
    public Gradient gradient;
    public float frequency;
    public LineRenderer line;
    public float magnitude;

	// Use this for initialization
	void Awake () {
		for (int i = 0; i < segments.Count; ++i)
        {
            // With 5 segments, the colours sample the gradient at 0, 0.25, 0.5, 0.75 and 1.
            segments[i].color = gradient.Evaluate((float)i / (segments.Count-1));
        }
	}
	
	void FixedUpdate () {
        float rnd = Mathf.PerlinNoise(Time.time * frequency, 0.5f);

        // Walking backwards copies each y value one slot right before that slot is overwritten.
        // The last point's old value drops off, and each x is reset to its index.
        for (int i = line.positionCount - 1; i >= 0; --i)
        {
            if (i != line.positionCount - 1)
            {
                line.SetPosition(i + 1, new Vector3(i + 1, line.GetPosition(i).y, 0));
            }
        }

        // The sample is centred on 0 and scaled by magnitude.
        line.SetPosition(0, new Vector3(0, (rnd-0.5f) * magnitude, 0));

        Debug.Log(rnd);
        for (int i = 0; i < segments.Count; ++i)
        {
            // Segment i lights when the sample reaches i / (Count - 1). Example: 5 segments and
            // 0.6 light segments 0, 1 and 2.
            if(rnd >= (float)i / (segments.Count - 1))
            {
                segments[i].enabled = true;
            }
            else
            {
                segments[i].enabled = false;
            }
        }
        
    }
}
