/*
 * Each frame, if the object has an Image, sets its alpha to a fresh random value clamped into the
 * range min to max.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flicker : MonoBehaviour
{
    public float min;
    public float max = 1;

    void Start()
    {

    }

    void Update()
    {
        if (GetComponent<Image>())
        {
            float rnd = Random.value;
            // Example with min 0.3 and max 0.8: a draw of 0.1 gives 0.3, 0.5 stays 0.5, and 0.9
            // gives 0.8. Draws below min all land on min.
            if(rnd >= min)
            {
                if(rnd < max)
                {
                    Color col = GetComponent<Image>().color;
                    col.a = rnd;
                    GetComponent<Image>().color = col;
                }
                else
                {
                    Color col = GetComponent<Image>().color;
                    col.a = max;
                    GetComponent<Image>().color = col;
                }
            }
            else
            {
                Color col = GetComponent<Image>().color;
                col.a = min;
                GetComponent<Image>().color = col;
            }
        }
    }
}
