/*
 * Moves a projectile at a constant Speed, starting along its local up, and lets physics bounce it.
 * Each collision hits any DamagedInterface on the other object. Bounces counts the collisions left
 * before the shot goes inert.
 */
using UnityEngine;

public class BouncyShot : MonoBehaviour
{
    public int Bounces;
    public float Speed;

    private void Start()
    {
        this.GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.up) * Speed;
    }

    void Update()
    {
        // Physics bounces change the speed, so the velocity is renormalised every frame to keep
        // only the direction. A zero velocity stays zero.
        this.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * Speed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // With Bounces 2, the first two collisions count it down to 0 and the third one disables
        // the shot, so there are Bounces + 1 hits in all.
        if (Bounces > 0)
        {
            DamagedInterface dam = collision.gameObject.GetComponent<DamagedInterface>();
            if (dam != null)
            {
                dam.Hit();
            }
            --Bounces;

        }
        else
        {
            DamagedInterface dam = collision.gameObject.GetComponent<DamagedInterface>();
            if (dam != null)
            {
                dam.Hit();
            }
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<Collider2D>().enabled = false;
            // Shotby would turn the collider back on.
            GetComponent<Shotby>().enabled = false;
            // A static body stops all movement. The object stays in the scene, hidden and without
            // collisions.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }
}
