/*
 * Derives every upgrade from the level number alone and stores nothing: LevelNo minus one
 * upgrades, capped at 63, are dealt over the kinds in enum order, and each property scales its
 * kind's count.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour
{
    // One upgrade per level passed, the kinds in this fixed cycle
    private enum UpgradeType
    {
        Power,
        Counter,
        CheatDeath,
        Dodge,
        SlowTime,
        CorrectAim,
        SuperShotChargeUp,
        CoinMultiplier,
        LeftHand,
        RightHand,
        SpecialShots,
        SpecialShotPeriod
    }

    /// <summary>
    /// Must match the number of UpgradeType members, or CountOf deals counts to the wrong kinds.
    /// </summary>
    private const int UpgradeTypeCount = 12;
    /// <summary>
    /// 63 is five full rounds of 12 plus 3, so at the cap Power, Counter and CheatDeath have 6
    /// upgrades each and every other kind has 5.
    /// </summary>
    private const int AllUpgradeCount = 63;

    public GameManager gameManager;

    public int PowerBonus
    {
        get { return CountOf(UpgradeType.Power); }
    }

    public int CounterBonus
    {
        get { return CountOf(UpgradeType.Counter); }
    }

    public float ChanceToCheatDeath
    {
        get { return 0.05f * CountOf(UpgradeType.CheatDeath); }
    }

    public float ChanceToDodge
    {
        get { return 0.05f * CountOf(UpgradeType.Dodge); }
    }

    public float ChanceToSlowTime
    {
        get { return 0.05f * CountOf(UpgradeType.SlowTime); }
    }

    public float ChanceToCorrectAim
    {
        get { return 0.05f * CountOf(UpgradeType.CorrectAim); }
    }

    public float ChanceToDropSuperShotChargeUp
    {
        get { return 0.05f * CountOf(UpgradeType.SuperShotChargeUp); }
    }

    public float ExtraCoinMultiplier
    {
        get { return 0.1f * CountOf(UpgradeType.CoinMultiplier); }
    }

    public HandSize LeftHandSize
    {
        get { return HandSizeFor(CountOf(UpgradeType.LeftHand)); }
    }

    public HandSize RightHandSize
    {
        get { return HandSizeFor(CountOf(UpgradeType.RightHand)); }
    }

    public bool CanThrowSpecialShots
    {
        get { return CountOf(UpgradeType.SpecialShots) > 0; }
    }

    // Catches per full charge
    public int SpecialShotPeriod
    {
        // Starts at 5 and falls by one per upgrade, reaching the floor of 2 at 3 upgrades.
        get { return Mathf.Max(5 - CountOf(UpgradeType.SpecialShotPeriod), 2); }
    }

    private int CountOf(UpgradeType upgradeType)
    {
        int upgradeCount = Mathf.Min(gameManager.LevelNo - 1, AllUpgradeCount);

        // Gives the ceiling of (upgradeCount - kind) / 12; adding 11 makes integer division round
        // up and gives 0 before the kind's first slot. At level 15 there are 14 upgrades, so Power
        // gets 25 / 12 = 2 and CheatDeath gets 23 / 12 = 1.
        return (upgradeCount - (int)upgradeType + UpgradeTypeCount - 1) / UpgradeTypeCount;
    }

    private static HandSize HandSizeFor(int upgradeCount)
    {
        // Moves one HandSize step up from Normal per upgrade, never past Gigantic.
        return (HandSize)Mathf.Min((int)HandSize.Normal + upgradeCount, (int)HandSize.Gigantic);
    }
}
