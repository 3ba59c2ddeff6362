/*
 * Gives each child a random sprite, then keeps spinning the whole object about Z.
 */
using UnityEngine;

public class AsteroidRotator : MonoBehaviour
{
    public Sprite[] sprites;
    public float rotSpeed;

    void Awake()
    {
        foreach (Transform child in transform)
        {
            // The int overload excludes the upper bound, so i runs from 0 to sprites.Length - 1.
            int i = Random.Range(0, sprites.Length);
            child.GetComponent<SpriteRenderer>().sprite = sprites[i];
        }
    }

    void Update()
    {
        // Unscaled time keeps it turning even while timeScale is 0.
        transform.Rotate(0, 0, rotSpeed * Time.unscaledDeltaTime);
    }
}
