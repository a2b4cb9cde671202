/*
 * Offers a revive: the button runs a rewarded video, or counts it as watched at once when
 * TestManager's testRewardedAds is set; the panel then hides, and only a watched video revives the
 * player, while an unwatched video or declining calls Lose.
 */
using UnityEngine;

public class ReviveUI : MonoBehaviour
{
    public Player player;
    public CanvasGroup canvasGroup;

    public void Show()
    {
        CanvasHelper.DoShow(canvasGroup, 0.25f);
    }

    public void PressReviveButton()
    {
        if (TestManager.Instance.testRewardedAds)
        {
            RewardedVideoDone(true);
        }
        else
        {
            VoodooSauce.ShowRewardedVideo(RewardedVideoDone);
        }
    }

    public void PressNoThanksButton()
    {
        CanvasHelper.DoHide(canvasGroup, 0.25f);

        player.Lose();
    }

    private void RewardedVideoDone(bool watched)
    {
        CanvasHelper.DoHide(canvasGroup, 0.25f);

        if (watched)
        {
            player.Revive();
        }
        else
        {
            player.Lose();
        }
    }
}
