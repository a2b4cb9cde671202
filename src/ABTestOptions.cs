/// <summary>
/// Holds static switches, all off, that game code can read to choose between variants.
/// </summary>
public static class ABTestOptions
{
    public static bool ManualAim = false;
    public static bool FasterPowerUp = false;
    public static bool FsForShieldAfter20 = false;
    public static bool GoBackInsteadOfGameOver = false;
    public static bool IncrementalUpgrades = false;
}
