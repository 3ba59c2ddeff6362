/*
 * A steerable drone that borrows the controls of the ship that launched it. Start reaches the ship
 * through Shotby, deactivates it and copies its buttons and keys. Each physics step adds forward
 * thrust, capped at speedCap. The ship's left and right inputs turn the drone, and it explodes on
 * the shoot input, on any collision or when hit. SelfDestruct gives control back to the ship.
 */
using UnityEngine;
using UnityEngine.UI;

public class Drone : MonoBehaviour, DamagedInterface {

    ButtPress Left;
    ButtPress Right;
    private Button Explode;

    public GameObject Explosion;
    public float Speed;
    public float speedCap;

    ExpMoveScript Ship;
    KeyCode left;
    KeyCode right;
    KeyCode shoopt;

    // Use this for initialization
    void Start()
    {
        Ship = GetComponent<Shotby>().ShotbyObject.GetComponent<ExpMoveScript>();
        Ship.Active = false;
        Left = Ship.GoLeft;
        Right = Ship.GoRight;
        Explode = Ship.Shoot;
        left = Ship.left;
        right = Ship.right;
        shoopt = Ship.Shoopt;
    }

    public void Hit()
    {
        SelfDestruct();
    }

    void Update()
    {
        if (Left.buttonPressed || Input.GetKey(left))
        {
            // Turns at 280 degrees per second. Positive Z is counter-clockwise, which is left.
            transform.Rotate(0, 0, 280 * Time.deltaTime);

        }
        if (Right.buttonPressed || Input.GetKey(right))
        {
            transform.Rotate(0, 0, -280 * Time.deltaTime);
        }
        // GetKeyDown is true only on the frame the key goes down, so holding the key does not
        // trigger this again.
        if (Explode.GetComponent<ButtPress>().Clicked || Input.GetKeyDown(shoopt))
        {
            SelfDestruct();
        }
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        DamagedInterface dam = collision.gameObject.GetComponent<DamagedInterface>();

        if (dam != null)
        {
            dam.Hit();
        }
        SelfDestruct();
    }

    public void SelfDestruct()
    {
        // Gives control back to the ship before the drone is removed, once, though a collision
        // and a Hit can both end the drone in one step.
        if (!enabled) return;
        enabled = false;
        Ship.Active = true;
        // The explosion is spawned at the drone's position and rotation just before the drone is
        // removed.
        Instantiate(Explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody2D>().AddRelativeForce(Vector2.up * Speed);
        // Velocity is clamped after the push. Example: speedCap 5 and speed 6 rescale it to 5 in
        // the same direction.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > speedCap)
        {
            GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity.normalized * speedCap;
        }
    }
}
