/*
 * Plain serializable data for one skin: its sprites, colour, blend amounts, idle animation period
 * and owned flag.
 */
using UnityEngine;

[System.Serializable]
public class Skin
{
    public Sprite bodySprite;
    public Sprite faceSprite;
    public Sprite faceAccentSprite;
    public Sprite handSprite;
    public Color color;
    public bool accentBehind;
    public float idleAnimationPeriod = 1.0f;
    public float handBackgroundBlend;
    public float handForegroundBlend;
    public bool IsOwned;
}
