/// <summary>
/// Reads the persisted coin count through PersistenceHelper.
/// </summary>
public static class CoinManager
{
    public static int GetCoins()
    {
        return PersistenceHelper.GetInt(PersistenceKey.Coins);
    }
}
