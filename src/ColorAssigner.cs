using UnityEngine;
using UnityEngine.UI;

public class ColorAssigner : MonoBehaviour
{
    public Image P1Hub;
    public Image P2Hub;
    // Start is called before the first frame update
    void Start()
    {
        // Hub colours change only when both ships are assigned; otherwise the scene's own colours
        // stay.
        if (ScoreCounter.P1Ship && ScoreCounter.P2Ship)
        {
            P1Hub.color = ScoreCounter.P1Ship.signatureColor;
            P2Hub.color = ScoreCounter.P2Ship.signatureColor;
        }
    }
}
