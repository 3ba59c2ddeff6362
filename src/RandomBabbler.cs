/*
 * Adds random lines to the front of a Text component at random intervals and trims the text so it
 * does not grow without limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomBabbler : MonoBehaviour {

    public string[] lines;
    public float intervalMin;
    public float intervalMax;
    private Text text;

	void Start ()
    {
        text = GetComponent<Text>();
        // The first line appears between intervalMin and intervalMax seconds after Start.
        Invoke("Babble", Random.Range(intervalMin, intervalMax));
	}

    void Babble()
    {
        // The integer Random.Range excludes its upper bound, so any index can be picked; lines
        // must not be empty.
        string newText = lines[Random.Range(0, lines.Length)];
        text.text = newText + text.text;

        // Because new lines go in front, keeping the first 300 characters drops the oldest text;
        // trimming starts once the length reaches 350.
        if(text.text.Length >= 350)
        {
            text.text = text.text.Substring(0, 300);
        }
        
        // Reschedules itself, so babbling continues for the life of the component.
        Invoke("Babble", Random.Range(intervalMin, intervalMax));

    }

}
