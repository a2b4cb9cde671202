/*
 * Shows and hides UI canvas groups, setting interactable and blocksRaycasts together with the
 * shown state, so a group fading out stops taking clicks at once. Each method first kills running
 * tweens on the group or its transform, so a new show or hide overrides one in progress.
 */
using DG.Tweening;
using UnityEngine;

public static class CanvasHelper
{
    public static void Hide(CanvasGroup group)
    {
        group.DOKill();
        group.alpha = 0;
        SetInteractable(group, false);
    }

    public static void DoShow(CanvasGroup group, float duration)
    {
        group.DOKill();
        group.DOFade(1, duration);
        SetInteractable(group, true);
    }

    public static void DoHide(CanvasGroup group, float duration)
    {
        group.DOKill();
        group.DOFade(0, duration);
        SetInteractable(group, false);
    }

    public static void DoPop(CanvasGroup[] groups, bool show, float delay = 0, float interval = 0.05f)
    {
        for (int i = 0; i < groups.Length; i++)
        {
            CanvasGroup group = groups[i];

            group.transform.DOKill();

            if (show)
            {
                // Popping in sets alpha to 1 and scale to 0, so each group grows from nothing;
                // popping out leaves alpha as it is.
                group.alpha = 1;
                group.transform.localScale = Vector3.zero;
            }

            // The groups are staggered by interval; with the default 0.05 s, the third group
            // starts 0.1 s after the first.
            group.transform
                .DOScale(show ? 1 : 0, 0.25f)
                .SetEase(Ease.InOutBack)
                .SetDelay(delay + i * interval);

            SetInteractable(group, show);
        }
    }

    private static void SetInteractable(CanvasGroup group, bool interactable)
    {
        group.interactable = interactable;
        group.blocksRaycasts = interactable;
    }
}
