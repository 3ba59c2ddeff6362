/*
 * Asset bundling an animator override controller, signature color and signature sprite.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "Ship", menuName = "Ships")]
public class Ship : ScriptableObject
{
    public AnimatorOverrideController overrideController;
    public Color signatureColor;
    public Sprite signatureSprite;

}
