/*
 * Destroys its own GameObject Delay seconds after Start.
 */
using UnityEngine;

public class DestroyInSeconds : MonoBehaviour
{
    public float Delay;
    void Start()
    {
        Invoke("InitiateDestruction", Delay);
    }

    void InitiateDestruction()
    {
        Destroy(this.gameObject);
    }
}
