/*
 * Launches along its local up at DeploySpeed with a random spin, then turns into Singularity at
 * its own position. That happens after SpawnSing seconds, when it is hit, or when it touches a
 * dynamic rigidbody, whichever comes first.
 */
using UnityEngine;

public class RedMatter : MonoBehaviour, DamagedInterface {
    
    public float DeploySpeed;
    public float RotSpeed;
    public float SpawnSing;
    public GameObject Singularity;
    
    // Use this for initialization
    void Start()
    {
        GetComponent<Rigidbody2D>().velocity = transform.TransformDirection(Vector2.up) * DeploySpeed;
        GetComponent<Rigidbody2D>().angularVelocity = Random.Range(-RotSpeed, RotSpeed);
        Invoke("MakeShitHappen", SpawnSing);
    }
    
    public void Hit()
    {
        MakeShitHappen();
    }
    void MakeShitHappen()
    {
        Instantiate(Singularity, transform.position, transform.rotation);
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Static or kinematic bodies, and objects without a Rigidbody2D, do not set it off.
        if (collision.gameObject.GetComponent<Rigidbody2D>() &&
            collision.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
        {
            Instantiate(Singularity, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
