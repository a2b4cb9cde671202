/*
 * Shows and hides its canvas group through CanvasHelper, both with the same 0.25 argument.
 */
using UnityEngine;

namespace PowerUps
{
    public class IncUpgradeUI : MonoBehaviour
    {
        public CanvasGroup canvasGroup;

        public void Show()
        {
            CanvasHelper.DoShow(canvasGroup, 0.25f);
        }

        public void Hide()
        {
            CanvasHelper.DoHide(canvasGroup, 0.25f);
        }
    }
}
