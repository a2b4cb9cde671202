/*
 * Stores the last awakened instance in Instance. When VoodooSauce reports an interstitial
 * available, it shows one and adds one to a persisted count of shown ads.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public static AdManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitialForShield()
    {
        if (!VoodooSauce.IsInterstitialAvailable())
        {
            return;
        }

        VoodooSauce.ShowInterstitial();

        PersistenceHelper.SetInt(PersistenceKey.FSShownCount, PersistenceHelper.GetInt(PersistenceKey.FSShownCount) + 1);
    }
}
