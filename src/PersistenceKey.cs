/// <summary>
/// Names for saved integers; PersistenceHelper stores each one under its member name.
/// </summary>
public enum PersistenceKey
{
    FSShownCount,
    LevelNo,
    Coins,
    SoundOn,
    HapticOn,
    SkinIndex,
    ExtraLifeCount,
    MaxServeCount,
    CheatDeathCount,
    TeleportCount
}
