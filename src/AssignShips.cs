/*
 * Copies the two ships set in the inspector into ScoreCounter's static player slots on Awake.
 */
using UnityEngine;

public class AssignShips : MonoBehaviour
{
    public Ship Ship1;
    public Ship Ship2;

    void Awake()
    {
        ScoreCounter.P1Ship = Ship1;
        ScoreCounter.P2Ship = Ship2;
    }
}
