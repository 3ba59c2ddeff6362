/*
 * Fires a fragment along its local up at Speed. When it meets an object on another layer, it hits
 * that object if it takes damage, then freezes and plays its Break animation. Death destroys the
 * object.
 */
using UnityEngine;

public class ChargedFragment : MonoBehaviour
{

    public float Speed;

    // Use this for initialization
    void Start()
    {
        gameObject.GetComponent<Rigidbody2D>().velocity = gameObject.transform.up * Speed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Same-layer contacts, such as sibling fragments, only stop colliding with each other from
        // now on. The physics response for this first contact has already happened.
        if (collision.gameObject.layer == gameObject.layer)
        {
            Physics2D.IgnoreCollision(collision.gameObject.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>());
        }
        else
        {
            // Both branches freeze and break the fragment; the only difference is whether a Hit is
            // delivered first.
            DamagedInterface dam = collision.gameObject.GetComponent<DamagedInterface>();

            if (dam != null)
            {
                dam.Hit();
                // Turning off the collider and making the body static keeps the fragment in place
                // and stops further contacts while Break plays.
                GetComponent<Collider2D>().enabled = false;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                GetComponent<Animator>().Play("Break");
            }
            else
            {
                GetComponent<Collider2D>().enabled = false;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                GetComponent<Animator>().Play("Break");
            }
        }
    }

    public void Death()
    {
        Destroy(gameObject);
    }
}
