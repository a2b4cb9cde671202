/*
 * Persists the haptic setting as 1 or 0, defaulting to on. Success, Failure and ImpactMedium all
 * give the same plain Handheld vibration, and only while the setting is on.
 */
using UnityEngine;

public static class HapticFeedback
{
    public static bool On
    {
        get { return PersistenceHelper.GetInt(PersistenceKey.HapticOn, 1) == 1; }
        set { PersistenceHelper.SetInt(PersistenceKey.HapticOn, value ? 1 : 0); }
    }

    public static void Success()
    {
        Vibrate();
    }

    public static void Failure()
    {
        Vibrate();
    }

    public static void ImpactMedium()
    {
        Vibrate();
    }

    private static void Vibrate()
    {
        if (On)
        {
            Handheld.Vibrate();
        }
    }
}
