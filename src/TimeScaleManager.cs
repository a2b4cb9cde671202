/*
 * Drives one slow-motion effect at a time on Time.timeScale: it eases from 1 down to the slow
 * scale, holds it, eases back to 1, then goes idle. Timing uses unscaled time, so the slowdown
 * cannot stretch its own timing, and a new call restarts the effect with the new settings.
 */
using UnityEngine;

public class TimeScaleManager : MonoBehaviour
{
    public static TimeScaleManager Instance { get; private set; }

    private float slowTimeScale;
    private float slowDuration;
    private float easeInTime;
    private float easeOutTime;
    private float effectTime = -1;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySlowMotionEffect(float timeScale, float duration, float easeInTime, float easeOutTime)
    {
        slowTimeScale = timeScale;
        slowDuration = duration;
        this.easeInTime = easeInTime;
        this.easeOutTime = easeOutTime;
        effectTime = 0;
    }

    private void Update()
    {
        if (effectTime < 0)
        {
            return;
        }

        effectTime += Time.unscaledDeltaTime;

        // With easeIn 0.1, duration 0.5 and easeOut 0.2, the slow scale holds from 0.1 s to 0.6 s
        // and the scale is back at 1 by 0.8 s; a zero ease time fails its branch test, so no
        // division by zero occurs.
        float easeOutStart = easeInTime + slowDuration;

        if (effectTime < easeInTime)
        {
            Time.timeScale = Mathf.Lerp(1, slowTimeScale, effectTime / easeInTime);
        }
        else if (effectTime < easeOutStart)
        {
            Time.timeScale = slowTimeScale;
        }
        else if (effectTime < easeOutStart + easeOutTime)
        {
            Time.timeScale = Mathf.Lerp(slowTimeScale, 1, (effectTime - easeOutStart) / easeOutTime);
        }
        else
        {
            Time.timeScale = 1;
            effectTime = -1;
        }
    }
}
