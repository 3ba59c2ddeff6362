/*
 * Runs an endless cycle that swaps the bodies near two random spots. Each pass fades in two arrow
 * sprites while the ParticleSystem's emission ramps up, waits chargeTime, then carries the bodies
 * near each arrow to the other arrow by parenting them and swapping the arrows' poses. The arrows
 * then shrink, fade out and are destroyed, and the coroutine starts a new copy of itself. One
 * cycle lasts about frequency + 0.5 + chargeTime + 0.2 seconds, e.g. 4.7 s for frequency 3 and
 * chargeTime 1.
 */
using UnityEngine;
using System.Collections;

public class SpaceSwitch : MonoBehaviour
{
    public int sortingLayer;
    public float radius;
    public float lenght;
    public float frequency;
    public float chargeTime;
    public Sprite arrow;

	// Use this for initialization
	void Start()
    {
        StartCoroutine(StartSpaceSwitch());
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}

    IEnumerator StartSpaceSwitch()
    {
        // The emission module is read once and kept; setting rateOverTime on it later changes this
        // object's ParticleSystem, so one must be attached.
        var emit = GetComponent<ParticleSystem>().emission;

        yield return new WaitForSeconds(frequency);

        Transform arrow1;
        arrow1 = new GameObject().transform;
        arrow1.gameObject.AddComponent<SpriteRenderer>().sprite = arrow;
        arrow1.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow1.gameObject.GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;
        // The position is measured from the world origin, not from this object: a random direction
        // scaled to exactly lenght units.
        arrow1.position = Random.insideUnitCircle.normalized * lenght;
        arrow1.Rotate(0, 0, Random.value * 360);

        Transform arrow2;
        arrow2 = new GameObject().transform;
        arrow2.gameObject.AddComponent<SpriteRenderer>().sprite = arrow;
        arrow2.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        arrow2.gameObject.GetComponent<SpriteRenderer>().sortingOrder = sortingLayer;
        arrow2.transform.position = arrow1.transform.position;
        arrow2.Rotate(0, 0, Random.value * 360);
        // Arrow 2 starts on arrow 1 and is swung around this object by a whole number of degrees
        // from 60 to 299. The two spots therefore differ unless arrow 1 sits on this object's
        // position.
        arrow2.RotateAround(gameObject.transform.position, Vector3.forward, Random.Range(60, 300));

        Color arrow1RGB = arrow1.gameObject.GetComponent<SpriteRenderer>().color;
        Color arrow2RGB = arrow2.gameObject.GetComponent<SpriteRenderer>().color;
        float a;
        // The counter a runs down from 0.5 s, so a / 0.5 falls from 1 to 0. The Lerps raise alpha
        // from 0 toward 1 and emission from 0 toward 20 over about half a second.
        for (a = 0.5f; a > 0; a -= Time.deltaTime)
        {
            arrow1RGB.a = Mathf.Lerp(1, 0, a / (0.5f));
            arrow2RGB.a = Mathf.Lerp(1, 0, a / (0.5f));
            emit.rateOverTime = Mathf.Lerp(20, 0, a / (0.5f));
            arrow1.gameObject.GetComponent<SpriteRenderer>().color = arrow1RGB;
            arrow2.gameObject.GetComponent<SpriteRenderer>().color = arrow2RGB;
            yield return null;
        }

        Debug.DrawRay(arrow1.position, Vector3.up, Color.red, 10);
        Debug.DrawRay(arrow2.position, Vector3.up, Color.red, 10);
        Debug.DrawRay(arrow1.position, Vector3.left * radius, Color.cyan, 10);
        Debug.DrawRay(arrow2.position, Vector3.left * radius, Color.cyan, 10);

        yield return new WaitForSeconds(chargeTime);

        // Only bodies overlapping the circles at the end of chargeTime are swapped, and only if
        // the collider's own object has a Rigidbody2D.
        Collider2D[] arrow1Collider = Physics2D.OverlapCircleAll(arrow1.transform.position, radius);
        Collider2D[] arrow2Collider = Physics2D.OverlapCircleAll(arrow2.transform.position, radius);

        for(int i = 0; i < arrow1Collider.Length; i++)
        {
            if (arrow1Collider[i].GetComponent<Rigidbody2D>())
            {
                // Parenting makes the body follow the arrow when its pose is swapped below, so its
                // offset from the arrow turns with it.
                arrow1Collider[i].transform.parent = arrow1;
            }
        }
        for (int i = 0; i < arrow2Collider.Length; i++)
        {
            if (arrow2Collider[i].GetComponent<Rigidbody2D>())
            {
                arrow2Collider[i].transform.parent = arrow2;
            }
        }

        Vector3 pos1 = arrow1.position;
        Vector3 pos2 = arrow2.position;
        Quaternion rot1 = arrow1.rotation;
        Quaternion rot2 = arrow2.rotation;

        arrow1.SetPositionAndRotation(pos2, rot2);
        arrow2.SetPositionAndRotation(pos1, rot1);

        for (int i = 0; i < arrow1Collider.Length; i++)
        {
            if (arrow1Collider[i].GetComponent<Rigidbody2D>())
            {
                // Bodies are released before the arrows shrink and are destroyed; left as
                // children, they would be scaled down and destroyed with them.
                arrow1Collider[i].transform.parent = null;
                if (arrow1Collider[i].GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
                {
                    // The velocity turns with the body, from rot1 to rot2. With rot1 30° and
                    // rot2 100°, it turns by 70°. A body in both circles gets this turn and then
                    // its inverse.
                    arrow1Collider[i].GetComponent<Rigidbody2D>().velocity = (rot2 * Quaternion.Inverse(rot1) * arrow1Collider[i].GetComponent<Rigidbody2D>().velocity);
                }
            }
        }
        for (int i = 0; i < arrow2Collider.Length; i++)
        {
            if (arrow2Collider[i].GetComponent<Rigidbody2D>())
            {
                arrow2Collider[i].transform.parent = null;
                if (arrow2Collider[i].GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
                {
                    arrow2Collider[i].GetComponent<Rigidbody2D>().velocity = (rot1 * Quaternion.Inverse(rot2) * arrow2Collider[i].GetComponent<Rigidbody2D>().velocity);
                }
            }
        }

        // Here a / 0.2 falls from 1 to 0 with the Lerps reversed. Alpha and scale go from 1 toward
        // 0, and emission from 20 toward 0, in about 0.2 s.
        for (a = 0.2f; a > 0; a -= Time.deltaTime)
        {
            arrow1RGB.a = Mathf.Lerp(0, 1, a / (0.2f));
            arrow2RGB.a = Mathf.Lerp(0, 1, a / (0.2f));
            arrow1.localScale = new Vector3(Mathf.Lerp(0, 1, a / (0.2f)), Mathf.Lerp(0, 1, a / (0.2f)), Mathf.Lerp(0, 1, a / (0.2f)));
            arrow2.localScale = new Vector3(Mathf.Lerp(0, 1, a / (0.2f)), Mathf.Lerp(0, 1, a / (0.2f)), Mathf.Lerp(0, 1, a / (0.2f)));
            emit.rateOverTime = Mathf.Lerp(0, 20, a / (0.2f));
            arrow1.gameObject.GetComponent<SpriteRenderer>().color = arrow1RGB;
            arrow2.gameObject.GetComponent<SpriteRenderer>().color = arrow2RGB;
            yield return null;
        }

        emit.rateOverTime = 0;
        Destroy(arrow1.gameObject);
        Destroy(arrow2.gameObject);


        StartCoroutine(StartSpaceSwitch());
    }
}
