/*
 * Shows a yes/no dialog with a message and keeps the callback that the yes button runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DialogUI : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Text messageText;

    private Action onYes;

    public void ShowMessage(string message, Action onYes)
    {
        messageText.text = message;

        this.onYes = onYes;

        CanvasHelper.DoShow(canvasGroup, 0.25f);
    }

    public void PressYesButton()
    {
        CanvasHelper.DoHide(canvasGroup, 0.25f);

        // The panel is hidden before onYes runs, so a callback that shows the dialog again leaves
        // it shown.
        onYes();
    }

    public void PressNoButton()
    {
        CanvasHelper.DoHide(canvasGroup, 0.25f);
    }
}
