/*
 * Runs the end-of-round screen. EndBattle tints the flame particles and builds the shield bars
 * from each side's score against ScoreCounter.MaxScore, freezes time, and picks an Animator state
 * from which side survived. If either ship is missing, it starts a new PvP level instead. A score
 * is added only on a plain round win. p1Damaged and p2Damaged blink the last shield segment and
 * then remove it, waiting in real time so they still run while timeScale is 0.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class BattleEndManager : MonoBehaviour {
    public RawImage P1Image;
    public RawImage P2Image;
    public Gradient FlameGradient;
    public GameObject EndCanvas;

    [Header("Shield properties")]
    public Sprite segSprite;
    public Image shield1;
    public Image shield2;
    public float shieldBarLenght;
    public float shieldSpacing;
    public float shieldBarOffset;
    public float shieldBarWidth;
    public Gradient shieldGradient;
    public Gradient shieldIconGradient;

    [Header("Win Sťuff")]
    public GameObject winMana;
    public Canvas winCanvas;
    public Image playerImage;
    public Image trail;
    public Image playerType;
    public Sprite p1Type;
    public Sprite p2Type;

    public void EndBattle (bool P1State, bool P2State) {


        // The particle tint needs only the scores, so it runs before the ship check that can end
        // the method early.
        CalculateParticles();

        EndCanvas.SetActive(true);

        if (ScoreCounter.P1Ship == null || ScoreCounter.P2Ship == null)
        {
            StartAnother();
            return;
        }

        // The bars are built from the scores before this round's increment, which happens further
        // down.
        GenerateShield();

        P1Image.texture = ScoreCounter.P1Ship.signatureSprite.texture;
        P2Image.texture = ScoreCounter.P2Ship.signatureSprite.texture;

        // Freezing time halts gameplay, but the realtime waits in p1d and p2d still advance.
        Time.timeScale = 0;

        // A side that already has MaxScore and is the only survivor gets the match-won state, and
        // its score is not raised. With MaxScore 3, this happens on the fourth sole win, because
        // the third win only brings the score up to 3.
        if (ScoreCounter.Score.p1Score >= ScoreCounter.MaxScore && !P2State && P1State)
        {
            GetComponent<Animator>().Play("P1Won");
            return;
        }
        if (ScoreCounter.Score.p2Score >= ScoreCounter.MaxScore && !P1State && P2State)
        {
            GetComponent<Animator>().Play("P2Won");
            return;
        }

        if (P1State && !P2State)
        {
            GetComponent<Animator>().Play("P1Win");
            ScoreCounter.Score.p1Score ++;
            return;
        }
        if (!P1State && P2State)
        {
            GetComponent<Animator>().Play("P2Win");
            ScoreCounter.Score.p2Score ++;
            return;
        }
        // Both ships dead plays Draw. Both alive matches no branch, so only the canvas, the
        // shields and the frozen time are set up.
        if (!P1State && !P2State)
        {
            GetComponent<Animator>().Play("Draw");
            return;
        }
    }

    public void StartAnother()
    {
        ScoreCounter.StartPvpLevel();
    }

    public void WinnerP1()
    {
        winCanvas.gameObject.SetActive(true);
        winMana.GetComponent<Animator>().Play("Win");
        playerType.sprite = p1Type;
        trail.color = ScoreCounter.P1Ship.signatureColor;
        playerImage.sprite = ScoreCounter.P1Ship.signatureSprite;
    }

    public void WinnerP2()
    {
        winCanvas.gameObject.SetActive(true);
        winMana.GetComponent<Animator>().Play("Win");
        playerType.sprite = p2Type;
        trail.color = ScoreCounter.P2Ship.signatureColor;
        playerImage.sprite = ScoreCounter.P2Ship.signatureSprite;
    }

    public void CalculateParticles()
    {
        ParticleSystem.MainModule main1 = P1Image.gameObject.GetComponent<ParticleSystem>().main;
        ParticleSystem.MainModule main2 = P2Image.gameObject.GetComponent<ParticleSystem>().main;
        Debug.Log(ScoreCounter.Score.p1Score.ToString() +"  "+ScoreCounter.MaxScore.ToString());
        // Each side's flame is tinted by the opponent's score, so c goes to P1. Example: MaxScore
        // 5 and p2Score 2 evaluate the gradient at 0.4.
        Color c = FlameGradient.Evaluate((float)ScoreCounter.Score.p2Score / ScoreCounter.MaxScore);
        Color d = FlameGradient.Evaluate((float)ScoreCounter.Score.p1Score / ScoreCounter.MaxScore);
        main1.startColor = c;
        main2.startColor = d;
    }

    public void GenerateShield()
    {
        Vector2 shieldCord1 = shield1.rectTransform.anchoredPosition;
        Vector2 shieldCord2 = shield2.rectTransform.anchoredPosition;

        // The icons follow the same crossed pattern: shield1 takes its colour from P2's score.
        Color shieldColor1 = shieldIconGradient.Evaluate((float)ScoreCounter.Score.p2Score / ScoreCounter.MaxScore);
        Color shieldColor2 = shieldIconGradient.Evaluate((float)ScoreCounter.Score.p1Score / ScoreCounter.MaxScore);

        shield1.color = shieldColor1;
        shield2.color = shieldColor2;

        // offset is the step between segment starts and includes a share of the spacing; width
        // leaves that share out. Example: length 100, spacing 10 and MaxScore 5 give offset 22 and
        // width 20, so each gap is 2.
        float offset = (shieldBarLenght + shieldSpacing) / ScoreCounter.MaxScore;
        float width = shieldBarLenght / ScoreCounter.MaxScore;

        for (int i = 0; i < ScoreCounter.MaxScore; i ++)
        {
            // shield1 keeps one segment for each point P2 has not yet scored. Example: MaxScore 5
            // and p2Score 2 build segments 0, 1 and 2.
            if(i < ScoreCounter.MaxScore-ScoreCounter.Score.p2Score)
            {
                GameObject newSegment = new GameObject("Sh Seg" + i);
                Image image = newSegment.AddComponent<Image>();

                image.sprite = segSprite;
                // Dividing by MaxScore - 1 spreads a full bar across the whole gradient. With
                // MaxScore 5, the segments sample 0, 0.25, 0.5, 0.75 and 1.
                image.color = shieldGradient.Evaluate((float)i / (ScoreCounter.MaxScore-1));

                RectTransform rt = newSegment.GetComponent<RectTransform>();
                rt.SetParent(shield1.transform);
                // Scale is reset after parenting so the segment is not shrunk or stretched by the
                // canvas hierarchy.
                rt.localScale = Vector3.one;
                rt.anchoredPosition = new Vector2(shieldBarOffset + offset * i, 0);
                rt.sizeDelta = new Vector2(width, shieldBarWidth);
            }

        }
        for (int i = 0; i < ScoreCounter.MaxScore; i ++)
        {
            if(i < ScoreCounter.MaxScore-ScoreCounter.Score.p1Score)
            {
                GameObject newSegment = new GameObject("Sh Seg" + i);
                Image image = newSegment.AddComponent<Image>();

                image.sprite = segSprite;
                image.color = shieldGradient.Evaluate((float)i / (ScoreCounter.MaxScore-1));

                RectTransform rt = newSegment.GetComponent<RectTransform>();
                rt.SetParent(shield2.transform);
                rt.localScale = Vector3.one;
                // P2's bar mirrors P1's and grows towards negative x from -shieldBarOffset.
                rt.anchoredPosition = new Vector2(-shieldBarOffset + -offset * i, 0);
                rt.sizeDelta = new Vector2(width, shieldBarWidth);
            }
        }
    }

    public void p1Damaged ()
    {
        StartCoroutine(p1d());
    }

    public void p2Damaged()
    {
        StartCoroutine(p2d());
    }

    IEnumerator p1d()
    {
        // Children are appended in order of index, so right after GenerateShield the last child is
        // the highest remaining segment.
        GameObject targetSegment = shield1.transform.GetChild(shield1.transform.childCount - 1).gameObject;
        if (targetSegment != null)
        {
            // The segment blinks three times, 0.15 s off and 0.15 s on, which takes about 0.9 s of
            // real time before it is destroyed.
            for (int i = 0; i < 3; i++)
            {
                targetSegment.SetActive(false);
                yield return new WaitForSecondsRealtime(0.15f);
                targetSegment.SetActive(true);
                yield return new WaitForSecondsRealtime(0.15f);
            }
            Destroy(targetSegment);
        }
    }

    IEnumerator p2d()
    {
        GameObject targetSegment = shield2.transform.GetChild(shield2.transform.childCount - 1).gameObject;
        if (targetSegment != null)
        {
            for (int i = 0; i < 3; i++)
            {
                targetSegment.SetActive(false);
                yield return new WaitForSecondsRealtime(0.15f);
                targetSegment.SetActive(true);
                yield return new WaitForSecondsRealtime(0.15f);
            }
            Destroy(targetSegment);
        }
    }
}
