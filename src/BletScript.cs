/*
 * Runs a bullet that holds a constant speed and explodes on the first thing it hits. For its first
 * second it ignores collisions with the object named in SpawnedBy, so it can leave the shooter's
 * collider; after that, Update turns those collisions back on. SpawnedBy must be set before Start
 * runs, as the shooter does right after Instantiate.
 */
using UnityEngine;

public class BletScript : MonoBehaviour
{

    public GameObject SpawnedBy;
    public bool Ignore;
    public float MaitainSpeed;
    public GameObject Boom;
    // Start is called before the first frame update
    void Start()
    {
        // Ignore stays true until Activata runs one second later; until then the spawner is
        // skipped both by the physics engine and by the collision handler below.
        Ignore = true;
        Invoke("Activata", 1f);
        Physics2D.IgnoreCollision(SpawnedBy.GetComponent<Collider2D>(), GetComponent<Collider2D>(), true);
    }

    // Update is called once per frame
    void Update()
    {

        // Once Activata has run, this re-enables spawner collisions every frame, so the bullet can
        // later hit the ship that fired it.
        if (Ignore == false)
        {
            Physics2D.IgnoreCollision(SpawnedBy.GetComponent<Collider2D>(), GetComponent<Collider2D>(), false);
        }

        if (GetComponent<Rigidbody2D>().velocity.magnitude <= MaitainSpeed || GetComponent<Rigidbody2D>().velocity.magnitude >= MaitainSpeed)
        {
            // Keeps the direction but resets the length: a velocity of (3,4) with MaitainSpeed 2.5
            // becomes (1.5,2). A zero velocity stays zero because its normalized form is zero.
            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * MaitainSpeed;
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        DamagedInterface dmg = collision.gameObject.GetComponent<DamagedInterface>();


        if (dmg != null)
        {
            // Any damageable object other than the spawner, or the spawner once Ignore is off,
            // takes a hit; the bullet spawns Boom and removes itself.
            if (collision.gameObject != SpawnedBy || Ignore == false)
            {
                Instantiate(Boom, transform.position, transform.rotation);
                dmg.Hit();
            Destroy(gameObject);
            }else if (collision.gameObject == SpawnedBy)
            {
                // The spawner touched it during the grace period, so the pair is told to ignore
                // each other instead of taking damage.
                Physics2D.IgnoreCollision(SpawnedBy.GetComponent<Collider2D>(), GetComponent<Collider2D>());
            }
            else
            {
                dmg.Hit();
                Instantiate(Boom, transform.position, transform.rotation);
                Destroy(gameObject);
            }
        }
        else
        {
            // Objects with no DamagedInterface still stop the bullet: it explodes without dealing
            // damage.
            Instantiate(Boom, transform.position, transform.rotation);
            Destroy(gameObject);
        }

    }


    void Activata()
    {
        Ignore = false;
    }


}
