/*
 * Every second, starting one second after Start, writes 1/Time.deltaTime rounded into the sibling
 * Text; a 0.02 s frame shows 50.
 */
using UnityEngine;
using UnityEngine.UI;


public class FramerateCounter : MonoBehaviour {

	void Start () {
        InvokeRepeating("Updat", 1f, 1f);
    }

    void Updat()
    {
        GetComponent<Text>().text = System.Convert.ToInt32((1f / Time.deltaTime)).ToString();
    }

}
