/*
 * When hit, spawns the optional replacement prefab unparented at this object's position and
 * rotation, then destroys this object.
 */
using UnityEngine;

public class Utilities_Breakable : MonoBehaviour , DamagedInterface{

    public GameObject replacement;
    public void Hit()
    {
        if (replacement != null)
        {
            GameObject broken = Instantiate(replacement, transform.position, transform.rotation);
            broken.transform.parent = null;
        }
        Destroy(gameObject);
        
    }
}
