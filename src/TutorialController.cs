/*
 * Each target hit shows the tutorial-complete message once every target reports done, including
 * when targets is empty, and shows the move-learned message otherwise.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public MainUI mainUI;
    public TutorialTarget[] targets;

    public void TutorialTargetHit()
    {
        if (System.Array.TrueForAll(targets, target => target.done))
        {
            mainUI.ShowTutorialCompleteMessage();
        }
        else
        {
            mainUI.ShowMoveLearnedMessage();
        }
    }
}
