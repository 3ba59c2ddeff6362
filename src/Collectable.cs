/*
 * Makes a pickup whose glow child pulses in size and which hands its stored prefab to a ship that
 * touches it.
 */
using UnityEngine;

public class Collectable : MonoBehaviour
{

    public GameObject Contains;
    public GameObject Glow;
    public float SinusoidHeight;
    public float SinusoidFrequency;
    /// <summary>
    /// Running time that feeds the sine; FixedUpdate adds the fixed step to it each tick.
    /// </summary>
    private float Sin;
    private Vector3 StartScale;
    // Start is called before the first frame update
    void Start()
    {
        StartScale = Glow.transform.localScale;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        Sin += Time.deltaTime;
        float S = Mathf.Sin(Sin * SinusoidFrequency) * SinusoidHeight;
        // Adds the same offset, between -SinusoidHeight and +SinusoidHeight, to every axis of the
        // starting scale.
        Glow.transform.localScale = new Vector3(StartScale.x + S, StartScale.y + S, StartScale.z + S);
    }

    void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ExpMoveScript>())
        {
            // Replaces any special shot the ship already holds, and the pickup is then consumed.
            collision.gameObject.GetComponent<ExpMoveScript>().AlternativeBullet = Contains;
           
            Destroy(gameObject);
        }
    }

}
