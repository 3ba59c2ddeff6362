/*
 * Hits any DamagedInterface it collides with. It also keeps spawning eruption children at random
 * points on a circle of eruptionRadius around itself, each turned to face outward.
 */
using UnityEngine;
using System.Collections;

public class Eruption : MonoBehaviour {

    public GameObject eruption;
    public float eruptionRadius;
    public float eruptionFrequency;
    public float eruptionVariation;

    // Use this for initialization
    void Start () {
        StartCoroutine(Erupt());
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
         DamagedInterface dam = collision.gameObject.GetComponent<DamagedInterface>();
         if (dam != null)
         {
             dam.Hit();
         }
    }

    IEnumerator Erupt()
    {
        GameObject eros = Instantiate(eruption, transform);
        eros.transform.localPosition = Random.insideUnitCircle.normalized * eruptionRadius;
        // Atan2 gives the angle of the spawn point from the x axis. Subtracting 90 points the
        // child's up along that line. Example: a point at (0, r) gives 90 and therefore rotation
        // 0. This is a world rotation, so it faces outward only while the parent is unrotated.
        float rot_z = Mathf.Atan2(eros.transform.localPosition.y, eros.transform.localPosition.x) * Mathf.Rad2Deg;
        eros.transform.rotation = Quaternion.Euler(0f, 0f, rot_z - 90);

        // The wait is eruptionFrequency plus a random 0 to eruptionVariation seconds of scaled
        // time, so eruptions stop while timeScale is 0.
        yield return new WaitForSeconds(eruptionFrequency + Random.Range(0, eruptionVariation));

        // Each run starts the next run and then ends, so only one run is waiting at any time.
        StartCoroutine(Erupt());
    }
}
