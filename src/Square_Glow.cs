/*
 * Pulses a set of UI squares with staggered phases. Each square keeps a phase in times that loops
 * from 0 to 1 at speed cycles per second, and that phase sets its scale through size and its alpha
 * through alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class Square_Glow : MonoBehaviour
{
    public bool rotate;
    public Image[] squares;
    public float[] times;
    public float speed = 1f;

    public AnimationCurve alpha;
    public AnimationCurve size;

    void Start()
    {
        times = new float[squares.Length];
        for (int i = 0; i < squares.Length; i++)
        {
            // Phases are spread evenly: 4 squares get 0, 0.25, 0.5 and 0.75. With rotate set, they
            // are also turned once by 0, 90, 180 and 270 degrees.
            times[i] = (float)i / squares.Length;

            float sizeValue = size.Evaluate(times[i]);
            squares[i].rectTransform.localScale = new Vector3(sizeValue, sizeValue, sizeValue);
            Color c = squares[i].color;
            c.a = alpha.Evaluate(times[i]);
            squares[i].color = c;



            if (rotate)
            {
                squares[i].rectTransform.Rotate(Vector3.forward, Mathf.Lerp(0, 360, times[i]));
            }
        }
    }



    void Update()
    {
        for (int i = 0; i < times.Length; i++)
        {
            times[i] += Time.deltaTime * speed;
            if (times[i] > 1)
                times[i]--;

            UpdateSquare(i);
        }
    }

    void UpdateSquare(int t)
    {
        float sizeValue = size.Evaluate(times[t]);
        squares[t].rectTransform.localScale = new Vector3(sizeValue, sizeValue, sizeValue);
        Color c = squares[t].color;
        c.a = alpha.Evaluate(times[t]);
        squares[t].color = c;
    }
}
