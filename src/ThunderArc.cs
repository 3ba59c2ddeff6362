/*
 * Fires a repeating lightning arc between two randomly chosen crystals. Each cycle waits interval
 * seconds, then ramps both crystals' particle emission and glow alpha up over chargeTime. It then
 * shows a two-point line for activeFor seconds while emission and glow fade, and a 2D raycast
 * along the arc calls Hit on any struck DamagedInterface. Finally the cycle clears the line and
 * starts itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThunderArc : MonoBehaviour
{
    public GameObject[] crystals;
    /// <summary>
    /// Indexed in step with crystals: glows[i] belongs to crystals[i].
    /// </summary>
    public SpriteRenderer[] glows;
    public float interval;
    public float activeFor;
    public float chargeTime;
    private LineRenderer line;
    public AnimationCurve alphaCurve;
    public AnimationCurve glowCurve;
    public float emitSpeed;
    void Start()
    {
        line = GetComponent<LineRenderer>();
        StartCoroutine(Arc());
    }

    IEnumerator Arc()
    {
        // The last valid index is passed, so crystals needs at least two entries for distinct
        // picks.
        Get2DifferentInt(out int oneInt, out int twoInt, crystals.Length - 1);
        GameObject crystal1 = crystals[oneInt];
        GameObject crystal2 = crystals[twoInt];
        SpriteRenderer glow1 = glows[oneInt];
        SpriteRenderer glow2 = glows[twoInt];
        yield return new WaitForSeconds(interval);
        float time = chargeTime;
        Gradient grad = new Gradient();
        while (time > 0 ) {
            time -= Time.deltaTime;
            // Rises from 0 to 1 as time runs down; with chargeTime 2 and 1.5 left it gives 0.25.
            // Lerp clamps, so an overshoot below zero still ends at 1.
            float newTime = Mathf.Lerp(1, 0, time / chargeTime);
            var emit = crystal1.GetComponent<ParticleSystem>().emission;
            emit.rateOverTime = newTime * emitSpeed;
            var emit2 = crystal2.GetComponent<ParticleSystem>().emission;
            emit2.rateOverTime = newTime * emitSpeed;
            // Both glows take glow1's colour with the new alpha.
            Color clr = glow1.color;
            clr.a = newTime;
            glow1.color = clr;
            glow2.color = clr;
            yield return null;
        }
        if (line)
        {
            line.positionCount = 2;
        }
        // The line ends use local positions, while the raycast below uses world positions.
        line.SetPositions(new Vector3[] { crystal1.transform.localPosition, crystal2.transform.localPosition});
        time = activeFor;
        ScoreCounter.Shake();
        while (time > 0)
        {
            float newTime = Mathf.Lerp(1, 0, time / activeFor);
            // alphaCurve maps arc progress to the line's opacity, while emission and glow fade
            // linearly as 1 minus progress.
            float curveTime = alphaCurve.Evaluate(newTime);
            Debug.Log(curveTime);
            float glowTime = glowCurve.Evaluate(newTime);
            grad = new Gradient();
            grad.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 0f) }, new GradientAlphaKey[] { new GradientAlphaKey(curveTime, 0f), new GradientAlphaKey(curveTime, 1f) });
            line.colorGradient = grad;
            var emit = crystal1.GetComponent<ParticleSystem>().emission;
            emit.rateOverTime = (1 - newTime) * emitSpeed;
            var emit2 = crystal2.GetComponent<ParticleSystem>().emission;
            emit2.rateOverTime = (1 - newTime) * emitSpeed;
            Color clr = glow1.color;
            clr.a = 1 - newTime;
            glow1.color = clr;
            glow2.color = clr;
            Vector3 rayDir = crystal2.transform.position - crystal1.transform.position;
            Debug.DrawRay(crystal1.transform.position, rayDir, Color.cyan);
            // Only the first collider within 20 units toward crystal2 is hit, and Hit runs again
            // on every frame that it stays in the path.
            RaycastHit2D castray = Physics2D.Raycast(crystal1.transform.position, rayDir, 20);
            if (castray)
            {
                DamagedInterface takeDmg = castray.transform.GetComponent<DamagedInterface>();
                if (takeDmg != null)
                    takeDmg.Hit();
            }
            time -= Time.deltaTime;
            yield return null;
        }
        var emito = crystal1.GetComponent<ParticleSystem>().emission;
        emito.rateOverTime = 0;
        var emito2 = crystal2.GetComponent<ParticleSystem>().emission;
        emito2.rateOverTime = 0;
        grad.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 0f) }, new GradientAlphaKey[] { new GradientAlphaKey(0, 0f), new GradientAlphaKey(0, 1f) });
        line.colorGradient = grad;
        // A fresh coroutine runs the next cycle, so Arc repeats until the GameObject is
        // deactivated or destroyed.
        StartCoroutine(Arc());
    }

    /// <summary>
    /// Picks two indices in 0..maxInclusive. A tie moves the second by one in a random direction,
    /// wrapping around: with max 3 and a tie on 3, moving up gives 0. With maxInclusive 0, both
    /// stay 0.
    /// </summary>
    void Get2DifferentInt(out int one, out int two, int maxInclusive)
    {
        int tmpOne = Random.Range(0, maxInclusive + 1);
        int tmpTwo = Random.Range(0, maxInclusive + 1);
        if (tmpOne == tmpTwo)
        {
            bool plusOrMinus = Random.value > 0.5f;
            tmpTwo += plusOrMinus ? 1 : -1;
            if (tmpTwo > maxInclusive)
            {
                tmpTwo = 0;
            }
            else if (tmpTwo < 0)
            {
                tmpTwo = maxInclusive;
            }
        }
        one = tmpOne;
        two = tmpTwo;
    }
}
