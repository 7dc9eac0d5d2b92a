/*
 * Groups a head's crown and both face renderers as one serializable field.
 */
using UnityEngine;

[System.Serializable]
public class PlayerHead
{
    public SpriteRenderer crown;
    public SpriteRenderer leftFace;
    public SpriteRenderer rightFace;
}
