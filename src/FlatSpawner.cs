/*
 * Spawns prefabs at random points inside a rectangle at a fixed interval, and draws the
 * rectangle's half-extents as debug rays. Start launches one endless coroutine that calls SpawnObj
 * every SpawnInterval seconds. Each call walks the Spawn entries and rolls a number of attempts, a
 * chance for each attempt and a point for each passing attempt. It instantiates only where no 2D
 * collider overlaps the entry's BoundingSphere circle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlatSpawner : MonoBehaviour {

    public float X;
    public float Y;
    public float SpawnInterval;

    [System.Serializable]
    public class Spawn
    {
        public GameObject SpawnedObject;
        public float ChanceToSpawn;
        public int MaxSpawn;
        public float BoundingSphere;
    }

    public List<Spawn> SpawnChance;


    
    void Start() {
        StartCoroutine(StartSpawn(SpawnChance, X, Y, SpawnInterval));
    }

    void Update ()
    {
        Debug.DrawRay(transform.position, Vector3.up * Y, Color.cyan);
        Debug.DrawRay(transform.position, Vector3.down * Y, Color.cyan);

        Debug.DrawRay(transform.position, Vector3.right * X, Color.green);
        Debug.DrawRay(transform.position, Vector3.left * X, Color.green);
    }

	/// <summary>
	/// WaitTime is captured once when Start runs, so later changes to SpawnInterval do not change
	/// the wait between calls.
	/// </summary>
	IEnumerator StartSpawn (List<Spawn> SpawnListA, float XValueA, float YValueA, float WaitTime) {

        while (true)
        {
            SpawnObj(SpawnListA, XValueA, YValueA);
            yield return new WaitForSeconds(WaitTime);
        }
    }


    void SpawnObj (List<Spawn> SpawnList, float XValue, float YValue)
    {
        foreach (Spawn sp in SpawnList)
        {
            // The number of attempts is rolled once, from 1 to MaxSpawn (Random.Range with ints
            // excludes the upper bound).
            for (int i = 0, tries = Random.Range(1, sp.MaxSpawn + 1); i < tries; i++)
            {
                float FloatSpawn = Random.value;
                if (FloatSpawn <= sp.ChanceToSpawn)
                {
                    // Each coordinate is (Random.value − 0.5)·2·extent, spanning −X..X and −Y..Y
                    // around the world origin; for example, a roll of 0.75 with X = 4 gives x = 2.
                    Vector2 Point = new Vector2((Random.value - 0.5f) * X * 2f, (Random.value - 0.5f) * Y * 2f);
                    if(Physics2D.OverlapCircle(Point,  sp.BoundingSphere) == null)
                    {
                        Instantiate(sp.SpawnedObject, Point, transform.rotation);
                    }
                }
            }
        }
    }

}
