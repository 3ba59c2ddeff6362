/*
 * A drifting ice body. Start gives it a random direction at StartSpeed and a random spin. When
 * hit, it spawns ShardCount shards at its render centre, each aimed in a random direction, and
 * then destroys itself.
 */
using UnityEngine;

public class ChargedIce : MonoBehaviour, DamagedInterface {

    public float StartSpeed;
    public float StartRotation;
    public GameObject Shard;
    public int ShardCount;

    public void Hit()
    {
        GetComponent<Collider2D>().enabled = false;
        for (int i = 0; i < ShardCount; ++i)
        {
            // The int overload gives whole degrees from -180 to 179, which are added to the
            // current rotation.
            float dir = UnityEngine.Random.Range(-180, 180);
            GameObject ice = Instantiate(Shard, GetComponent<Renderer>().bounds.center, transform.rotation * Quaternion.Euler(0, 0, dir));
            Physics2D.IgnoreCollision(gameObject.GetComponent<Collider2D>(), ice.GetComponent<Collider2D>());
        }
        Destroy(gameObject);
    }

    void Start()
    {
        // Each velocity component is drawn from -0.5 to 0.5 before normalising. The spin falls
        // between -StartRotation/2 and +StartRotation/2.
        GetComponent<Rigidbody2D>().velocity = new Vector2((UnityEngine.Random.value - 0.5f), (UnityEngine.Random.value - 0.5f)).normalized * StartSpeed;
        GetComponent<Rigidbody2D>().angularVelocity = (UnityEngine.Random.value - 0.5f) * StartRotation;
    }

    void Update()
    {

    }
}
