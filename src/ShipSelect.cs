/*
 * Lets two players each step through the ships array and shows the choice on screen: player one on
 * the left matrix and ship images, player two on the right. Every choice, including the defaults
 * set in Awake, is also written to the static ScoreCounter.P1Ship or P2Ship, which is how it
 * reaches other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShipSelect : MonoBehaviour
{
    public Ship[] ships;

    public Image rMatrix;
    public Image lMatrix;

    public Image rShip;
    public Image lShip;

    int p1ShipInt;
    /// <summary>
    /// Player two starts on the second ship, so Awake needs at least two entries in ships.
    /// </summary>
    int p2ShipInt = 1;

    private void Awake()
    {
        AssignP1(ships[p1ShipInt]);
        AssignP2(ships[p2ShipInt]);
    }

    public void P1ShipSelect(bool add)
    {
        int tempInt = p1ShipInt;
        if(add)
        {
            tempInt++;
        }
        else
        {
            tempInt--;
        }

        // Wraps both ways: with 3 ships, index 2 plus one gives 0, and index 0 minus one gives 2.
        if(tempInt > ships.Length - 1)
        {
            tempInt = 0;
        }
        else if(tempInt < 0)
        {
            tempInt = ships.Length - 1;
        }

        p1ShipInt = tempInt;

        AssignP1(ships[p1ShipInt]);
    }

    public void P2ShipSelect(bool add)
    {
        int tempInt = p2ShipInt;
        if (add)
        {
            tempInt++;
        }
        else
        {
            tempInt--;
        }

        if (tempInt > ships.Length - 1)
        {
            tempInt = 0;
        }
        else if (tempInt < 0)
        {
            tempInt = ships.Length - 1;
        }

        p2ShipInt = tempInt;

        AssignP2(ships[p2ShipInt]);
    }

    void AssignP1(Ship insertShipHere)
    {
        lMatrix.color = insertShipHere.signatureColor;
        lShip.sprite = insertShipHere.signatureSprite;
        ScoreCounter.P1Ship = insertShipHere;
    }

    void AssignP2(Ship insertShipHere)
    {
        rMatrix.color = insertShipHere.signatureColor;
        rShip.sprite = insertShipHere.signatureSprite;
        ScoreCounter.P2Ship = insertShipHere;
    }
}
