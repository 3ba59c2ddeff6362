/*
 * Every interval seconds, moves each LineRenderer point to a random spot within ±maxX and ±maxY,
 * and writes the coordinates into output.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class LineRandomiser : MonoBehaviour
{

    public float maxX;
    public float maxY;

    public float interval;

    private LineRenderer LR;

    public Text output;

    // Use this for initialization
    void Start()
    {
        LR = GetComponent<LineRenderer>();
        // Invoke looks the method up by its name. Each Randomline call schedules the next one,
        // which keeps the cycle going.
        Invoke("Randomline", interval);
    }

    void Randomline()
    {
        // Concatenating onto null treats it as an empty string.
        string arr = null;
        for (int i = 0; i < LR.positionCount; i++)
        {
            LR.SetPosition(i, new Vector3(UnityEngine.Random.Range(-maxX, maxX), UnityEngine.Random.Range(-maxY, maxY)));
            arr += LR.GetPosition(i).x.ToString() + "   " + LR.GetPosition(i).y.ToString() + "   ";
            // The text is rewritten on every point, and after the loop it lists all of them.
            output.text = arr;
        }

        Invoke("Randomline", interval);
    }
}
