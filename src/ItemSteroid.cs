/*
 * Drifts in a random direction at StartSpeed with a random spin. When hit, it spawns one random
 * ItemPool entry and the Booom effect where it stands, then destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSteroid : MonoBehaviour, DamagedInterface {

    
    public float StartSpeed;
    public float StartRotation;

    public List<GameObject> ItemPool;
    public GameObject Booom;

    void Start () {
        GetComponent<Rigidbody2D>().velocity = (new Vector2(Random.value - 0.5f, Random.value - 0.5f)).normalized * StartSpeed;
        GetComponent<Rigidbody2D>().angularVelocity = (Random.value - 0.5f) * StartRotation;
    }
    
    public void Hit()
    {
        // The int overload of Random.Range excludes Count, so every index from 0 to Count−1 can be
        // picked.
        Instantiate(ItemPool[Random.Range(0 , ItemPool.Count)], transform.position, transform.rotation);
        Instantiate(Booom, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
