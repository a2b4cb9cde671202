/*
 * Shows its canvas group; pressing resume hides it first and then asks the GameManager to resume
 * the game.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour
{
    public GameManager gameManager;
    public CanvasGroup canvasGroup;

    public void Show()
    {
        CanvasHelper.DoShow(canvasGroup, 0.25f);
    }

    public void PressResumeButton()
    {
        CanvasHelper.DoHide(canvasGroup, 0.25f);

        gameManager.ResumeGame();
    }
}
