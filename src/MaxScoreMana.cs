/*
 * Shows ScoreCounter.MaxScore every frame and lets Up and Down step it by one between 3 and 12.
 */
using UnityEngine;
using UnityEngine.UI;

public class MaxScoreMana : MonoBehaviour
{

    public Text text;

    void Update()
    {
        text.text = ScoreCounter.MaxScore.ToString();
    }

    public void Up()
    {
        // A value already outside 3 to 12 is not pulled back into range. Up and Down only refuse
        // to move it further out.
        if (ScoreCounter.MaxScore >= 12)
        {
            return;
        }
        else
        {
            ScoreCounter.MaxScore++;
        }
    }

    public void Down()
    {
        if (ScoreCounter.MaxScore <= 3)
        {
            return;
        }
        else
        {
            ScoreCounter.MaxScore--;
        }
    }
}
