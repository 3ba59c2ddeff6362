/*
 * A flame hitbox that hits each DamagedInterface for every physics step it stays inside the
 * trigger. ActivateCollider flips the collider on or off, and 死ぬ destroys the object.
 */
using UnityEngine;

public class FlameBurst : MonoBehaviour
{
    public Collider2D col;
    private void OnTriggerStay2D(Collider2D collision)
    {
        DamagedInterface dam = collision.gameObject.GetComponent<DamagedInterface>();
        if (dam != null)
        {
            dam.Hit();
        }
    }

    public void ActivateCollider()
    {
        col.enabled = !col.enabled;
    }

    public void 死ぬ ()
    {
        Destroy(this.gameObject);
    }
}
