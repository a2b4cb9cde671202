/*
 * Counts uses of certain game actions. Each static method adds one to a persisted counter by
 * reading it and writing it back through PersistenceHelper. The two instance flags record whether
 * cheat death or dodge was used.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    [System.NonSerialized] public bool hasUsedCheatDeath = false;
    [System.NonSerialized] public bool hasUsedDodge = false;

    public static void IncrementMaxServeCount()
    {
        Increment(PersistenceKey.MaxServeCount);
    }

    public static void IncrementCheatDeathCount()
    {
        Increment(PersistenceKey.CheatDeathCount);
    }

    public static void IncrementTeleportCount()
    {
        Increment(PersistenceKey.TeleportCount);
    }

    private static void Increment(PersistenceKey key)
    {
        PersistenceHelper.SetInt(key, PersistenceHelper.GetInt(key) + 1);
    }
}
