/*
 * Lets components react to being struck; ThunderArc's ray calls Hit on what it strikes.
 */
using UnityEngine;

public interface DamagedInterface
{
    void Hit();
}
