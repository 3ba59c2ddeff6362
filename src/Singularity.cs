/*
 * Pulls dynamic rigidbodies inside its trigger toward its center, scales itself along a curve, and
 * destroys itself when its lifetime runs out. Trigger callbacks maintain the Affected list that
 * FixedUpdate pulls on, and each new or continuing collision calls Hit on the other object's
 * DamagedInterface.
 */
using System.Collections.Generic;
using UnityEngine;

public class Singularity : MonoBehaviour
{
    public List<GameObject> Affected;
    public float ExplosionRadius;
    public float Pull;
    public float AbsolPull;
    public float Lifetime;
    private float StartLT;
    public float Radius;
    public AnimationCurve Scale;
    public float TargetScale;
    // Start is called before the first frame update
    void Start()
    {
        // Keeps the starting lifetime so Update can express the remaining time as a fraction.
        StartLT = Lifetime;
    }

    // Update is called once per frame
    void Update()
    {
        // The fraction runs from 1 down to 0, so the curve is read backward; with TargetScale 2
        // and a curve value of 0.5, the uniform scale is 1.
        float scale = Scale.Evaluate(Lifetime / StartLT);
        transform.localScale = new Vector3(TargetScale * scale, TargetScale * scale, TargetScale * scale);
        Lifetime -= Time.deltaTime;
        if(Lifetime <= 0)
        {
            Destroy(gameObject);
        }
    }
    void FixedUpdate()
    {
        foreach (GameObject mbo in Affected)
        {
            // A destroyed object still in the list is removed and the step ends at once, because
            // continuing the foreach after Remove would enumerate a modified list; the remaining
            // bodies get no pull that step.
            if (mbo == null)
            {
                Affected.Remove(mbo);
                return;
            }
            if (mbo.GetComponent<Rigidbody2D>())
            {
                if (mbo.GetComponent<Renderer>())
                {
                    // Dividing the offset by its length makes it a unit vector, so the force is
                    // Radius times Pull at any distance, e.g. 2 × 3 = 6 toward the center; the
                    // renderer's bounds center stands in for the position when a renderer exists.
                    mbo.GetComponent<Rigidbody2D>().AddForce((transform.position - mbo.GetComponent<Renderer>().bounds.center) * Radius / Vector3.Distance(mbo.GetComponent<Renderer>().bounds.center, transform.position) * Pull);
                }
                else
                {
                    mbo.GetComponent<Rigidbody2D>().AddForce((transform.position - mbo.transform.position) * Radius / Vector3.Distance(mbo.transform.position, transform.position) * Pull);
                }
            }
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Rigidbody2D>() && collision.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic && !Affected.Contains(collision.gameObject))
        {
            Affected.Add(collision.gameObject);
        }
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Rigidbody2D>() && collision.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic && !Affected.Contains(collision.gameObject))
        {
            Affected.Add(collision.gameObject);
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (Affected.Contains(collision.gameObject))
        {
            Affected.Remove(collision.gameObject);
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        DamagedInterface hit = collision.gameObject.GetComponent<DamagedInterface>();
        if (hit != null)
        {
            hit.Hit();
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        DamagedInterface hit = collision.gameObject.GetComponent<DamagedInterface>();
        if (hit != null)
        {
            hit.Hit();
        }
    }
}
