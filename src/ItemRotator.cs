/*
 * Spawns a fixed set of prefabs as children at given local positions and moves itself along an
 * ellipse over time. When a child is destroyed, it respawns that child after a delay. objectList
 * and instantiatng run parallel to objectsToInstantiate by index. The flag stops Update from
 * queuing a second respawn for a slot while one is waiting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemRotator : MonoBehaviour
{

    public bool setStatic;
    public GameObject[] objectsToInstantiate;
    public Vector3[] objectPositions;
    public float time;

    public List<GameObject> objectList;
    public List<bool> instantiatng;

    [Space(0.5f)]
    [Header("Orbit Properties")]
    public float speed;
    public float sineMultiplier;
    public float cosineMultiplier;
    public float pieOff;

    void Awake()
    {
        for (int i = 0; i < objectsToInstantiate.Length; ++i)
        {
            GameObject gObj = Instantiate(objectsToInstantiate[i], this.transform);
            // objectPositions needs at least as many entries as objectsToInstantiate, because both
            // are read by the same index.
            gObj.transform.localPosition = objectPositions[i];
            gObj.transform.rotation = Quaternion.Euler(Vector3.zero);
            SetStatic(gObj);
            // Both lists are appended to here, so index i matches prefab i only if the lists start
            // empty.
            instantiatng.Add(new bool());
            objectList.Add(gObj);
        }
    }

    void Update()
    {
        // The position is set in world space around the origin, and pieOff is a phase in
        // half-turns. Example: speed 1, cosineMultiplier 2, t 0 and pieOff 0 give (2, 0); pieOff 1
        // starts at (-2, 0).
        transform.position = new Vector3(Mathf.Cos(Time.time * speed + pieOff * Mathf.PI) * cosineMultiplier, Mathf.Sin(Time.time * speed + pieOff * Mathf.PI) * sineMultiplier);
        for (int i = 0; i < objectsToInstantiate.Length; ++i)
        {
            // A destroyed Unity object compares equal to null, which is how a removed child is
            // detected.
            if (objectList[i] == null && !instantiatng[i])
            {
                instantiatng[i] = true;
                StartCoroutine(Duplicate(time, i));
            }
        }
    }

    IEnumerator Duplicate(float tajm, int index)
    {
        Debug.Log(index);
        // The delay is in scaled time, so respawns wait while timeScale is 0.
        yield return new WaitForSeconds(tajm);

        GameObject obj = Instantiate(objectsToInstantiate[index], transform);
        obj.transform.localPosition = objectPositions[index];
        obj.transform.rotation = Quaternion.Euler(Vector3.zero);

        SetStatic(obj);

        objectList[index] = obj;
        instantiatng[index] = false;
    }

    void SetStatic(GameObject obj)
    {
        // The body is made static only when setStatic is on and the object has a Rigidbody2D.
        if (obj.GetComponent<Rigidbody2D>() && setStatic)
        {
            obj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }
}
