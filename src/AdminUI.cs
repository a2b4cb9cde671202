/*
 * Fades the admin panel in over 0.25 s and makes it interactable.
 */
using UnityEngine;

public class AdminUI : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    public void Show()
    {
        CanvasHelper.DoShow(canvasGroup, 0.25f);
    }
}
