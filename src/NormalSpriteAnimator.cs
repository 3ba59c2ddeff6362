/*
 * Cycles the SpriteRenderer through Sprites, advancing one every ChangeTime seconds and wrapping
 * to the first after the last. The wrap check keeps the index within 0..Count−1 even if the list
 * shrinks.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalSpriteAnimator : MonoBehaviour {
    public List<Sprite> Sprites;
    public float ChangeTime;

    private float Tajm;
    private int UsingSprite;

	// Use this for initialization
	void Start () {
        Tajm = ChangeTime;
	}
	
	// Update is called once per frame
	void Update () {
        Tajm -= Time.deltaTime;

        if(Tajm <= 0)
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
