/*
 * Punches the main camera's position along direction scaled by amplitude, with DOTween vibrato 10
 * and elasticity 1.
 */
using DG.Tweening;
using UnityEngine;

public static class CameraShake
{
    public static void Shake(float amplitude, float duration, Vector3 direction)
    {
        Camera.main.transform.DOPunchPosition(direction * amplitude, duration, 10, 1);
    }
}
