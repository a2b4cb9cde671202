// Stand-in for the publisher's ad and store SDK (VoodooSauce): no ad is ever available or shown,
// no rewarded video is watched, and a purchase goes unpaid unless a test's own call has set it
// to pay (only the Tests assembly can reach that switch).
using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

public static class VoodooSauce
{
    internal static bool purchasesPay;

    public static bool IsRewardedVideoAvailable() => false;

    public static bool IsInterstitialAvailable() => false;

    public static void ShowRewardedVideo(Action<bool> onDone)
    {
        onDone(false);
    }

    public static void ShowInterstitial()
    {
        // no ad to show
    }

    public static void ShowCrossPromo()
    {
        // no ad to show
    }

    public static void HideCrossPromo()
    {
        // no ad shown
    }

    public static void Purchase(string productId, Action<bool> onDone)
    {
        onDone(purchasesPay);
    }
}
