/*
 * Saves ints in PlayerPrefs under the enum member's name, so renaming a PersistenceKey member
 * leaves its stored value unread.
 */
using UnityEngine;

public static class PersistenceHelper
{
    public static int GetInt(PersistenceKey key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key.ToString(), defaultValue);
    }

    public static void SetInt(PersistenceKey key, int value)
    {
        PlayerPrefs.SetInt(key.ToString(), value);
    }
}
