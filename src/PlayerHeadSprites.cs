/*
 * Serializable sprite arrays for the crown and both faces of a PlayerHead.
 */
using UnityEngine;

[System.Serializable]
public class PlayerHeadSprites
{
    public Sprite[] crownSprite;
    public Sprite[] leftFaceSprite;
    public Sprite[] rightFaceSprite;

}
