/*
 * Holds test switches set in the inspector and exposes the last awoken instance as Instance, which
 * is null until Awake runs; ReviveUI reads testRewardedAds through it.
 */
using UnityEngine;

public class TestManager : MonoBehaviour
{
    public static TestManager Instance { get; private set; }

    public bool isInTestMode = false;
    public bool replacePlayer = false;
    public bool testCheatDeath = false;
    public bool disableSlowMotion = false;
    public bool testRewardedAds = false;
    public bool hideUIMessages = false;
    public bool hideMaxMessage = false;

    private void Awake()
    {
        Instance = this;
    }
}
