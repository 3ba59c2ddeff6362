/*
 * Cycles the renderer's sprite through one of two frame lists, chosen each frame from the Inferior
 * and Invincible flags on the same object's ExpMoveScript. Tajm counts down by frame time, and
 * each expiry advances the UsingSprite index shared by both lists, which wraps to zero past the
 * chosen list's end.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
    public List<Sprite> Sprites, InfSprites;

    /// <summary>
    /// Because the index is shared, switching lists keeps the position, and it wraps if it lies
    /// past the end of the new list.
    /// </summary>
    int UsingSprite;
    public float ChangeTime;
    float Tajm;

    bool PlayerInferiority, PlayerInvincibility;
    // Start is called before the first frame update
    void Start()
    {
        Tajm = ChangeTime;
    }

    // Update is called once per frame
    void Update()
    {
        PlayerInferiority = GetComponent<ExpMoveScript>().Inferior;
        PlayerInvincibility = GetComponent<ExpMoveScript>().Invincible;
        Tajm -= Time.deltaTime;
        // When both flags are true, no branch matches and the current sprite stays as it is.
        if(!PlayerInferiority && !PlayerInvincibility)
        {
            if (!Sprites.Contains(GetComponent<SpriteRenderer>().sprite))
            {
                GetComponent<SpriteRenderer>().sprite = Sprites[0];
            }
            // Resetting to ChangeTime drops any overshoot, so at most one frame advances per
            // Update even after a long frame.
            if (Tajm <= 0)
            {
                Tajm = ChangeTime;
                UsingSprite += 1;
            }
            // Wrap example: with three sprites, index 2 advancing to 3 exceeds Count - 1 and
            // returns to 0; each list needs at least one entry for index 0.
            if (UsingSprite > Sprites.Count - 1)
            {
                UsingSprite = 0;
            }
            GetComponent<SpriteRenderer>().sprite = Sprites[UsingSprite];
        }
        else if(PlayerInferiority && !PlayerInvincibility)
        {
            // Inferior without invincibility is the only case that shows InfSprites.
            if (!InfSprites.Contains(GetComponent<SpriteRenderer>().sprite))
            {
                GetComponent<SpriteRenderer>().sprite = InfSprites[0];
            }
            if (Tajm <= 0)
            {
                Tajm = ChangeTime;
                UsingSprite += 1;
            }
            if (UsingSprite > InfSprites.Count - 1)
            {
                UsingSprite = 0;
            }
            GetComponent<SpriteRenderer>().sprite = InfSprites[UsingSprite];
        }
        else if (!PlayerInferiority && PlayerInvincibility)
        {
            if (!Sprites.Contains(GetComponent<SpriteRenderer>().sprite))
            {
                GetComponent<SpriteRenderer>().sprite = Sprites[0];
            }
            if (Tajm <= 0)
            {
                Tajm = ChangeTime;
                UsingSprite += 1;
            }
            if (UsingSprite > Sprites.Count - 1)
            {
                UsingSprite = 0;
            }
            GetComponent<SpriteRenderer>().sprite = Sprites[UsingSprite];
        }
    }
}
