/*
 * Shows or hides the crosshair by enabling its sprite renderer, leaving the object active.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public void Show()
    {
        spriteRenderer.enabled = true;
    }

    public void Hide()
    {
        spriteRenderer.enabled = false;
    }
}
