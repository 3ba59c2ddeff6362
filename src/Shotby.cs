/*
 * Keeps a spawned object from colliding with the object that fired it for IgnoreFor seconds, then
 * restores the collision.
 */
using UnityEngine;

public class Shotby : MonoBehaviour
{
    public GameObject ShotbyObject;
    public bool Ignoring = true;
    public GameObject Manager;
    public float IgnoreFor;
    public float Knockback;

    private void Awake()
    {
        Manager = ScoreCounter.Manager;
        Ignoring = true;
    }
    void Start()
    {
        if (GetComponent<Collider2D>())
        {
            // Activata is invoked by name, so renaming it silently stops Ignoring from ever
            // clearing.
            Invoke("Activata", IgnoreFor);
            Physics2D.IgnoreCollision(ShotbyObject.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GetComponent<Collider2D>())
        {
            if (!GetComponent<Collider2D>().enabled)
            {
                GetComponent<Collider2D>().enabled = true;
            }
            // Once Ignoring clears, collision with the shooter is re-enabled every frame while the
            // shooter exists.
            if (!Ignoring && ShotbyObject != null)
            {
                Physics2D.IgnoreCollision(ShotbyObject.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), false);
            }
        }
    }

    void Activata()
    {
        Ignoring = false;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Repeats the ignore if contact with the shooter occurs while still in the ignore window.
        if (Ignoring == true && collision.gameObject == ShotbyObject)
        {
            Physics2D.IgnoreCollision(GetComponent<Shotby>().ShotbyObject.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
        }
    }
}
