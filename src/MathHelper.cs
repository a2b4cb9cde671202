/*
 * Treats a float as zero when its magnitude is below 0.0001.
 */
using UnityEngine;

public static class MathHelper
{
    public static bool IsApproximatelyZero(float value)
    {
        return Mathf.Abs(value) < 0.0001f;
    }
}
