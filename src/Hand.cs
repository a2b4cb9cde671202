/*
 * Sets up, colours, sizes and animates one hand of an actor, and disables it entirely when its
 * size is None. ResetHand puts the hand back at its rest pose, applies colour and size, and then
 * restarts the idle loop only if one is already playing. UpdateHandSize writes currentHandScale
 * and the collider radius, and StartIdleAnim and StopIdleAnim both rely on that value as the base
 * scale. Disjoint plays a one-off drop, tilt and fade. Before it does, it kills the running tweens
 * so the idle loops cannot fight it.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Decides the sign of the rest offset in ResetHand, the tilt direction in Disjoint, and the idle
/// phase in StartIdleAnim.
/// </summary>
public enum HandSide
{
    Left,
    Right
}

/// <summary>
/// None hides the hand and disables its collider; each other value maps to one scale and one
/// collider radius in UpdateHandSize.
/// </summary>
public enum HandSize
{
    Small,
    Normal,
    Large,
    Gigantic,
    None
}

public class Hand : MonoBehaviour
{
    public HandSide handSide;
    public Actor owner;
    /// <summary>
    /// UpdateHandColor first blends toward the background by handBackgroundBlend, then blends that
    /// result toward the foreground by this amount.
    /// </summary>
    public float handForegroundBlend;
    public float handBackgroundBlend;
    private Color handColor;

    public SpriteRenderer spriteRenderer;
    public CircleCollider2D handCollider;
    /// <summary>
    /// Only UpdateHandSize writes this value, and it leaves it unchanged for None, so it keeps the
    /// last non-None size.
    /// </summary>
    private float currentHandScale;
    public HandSize handSize = HandSize.Normal;
    public float idleAnimationPeriod = 1.0f;

    private readonly float smallHandScale = 0.6f;
    private readonly float normalHandScale = 0.8f;
    private readonly float largeHandScale = 0.95f;
    private readonly float giganticHandScale = 1.1f;

    /// <summary>
    /// Each radius gets the aim-assist offset from UpdateHandSize added to it before it is applied.
    /// </summary>
    private readonly float smallHandColliderRadius = 0.4f;
    private readonly float normalHandColliderRadius = 0.45f;
    private readonly float largeHandColliderRadius = 0.65f;
    private readonly float giganticHandColliderRadius = 0.75f;

    public void CaughtBall()
    {
        owner.CaughtBall(handSide);
    }

    /// <summary>
    /// Killing both targets first stops idle loops that would otherwise keep rescaling and
    /// recolouring the hand during the fade.
    /// </summary>
    public void Disjoint()
    {
        spriteRenderer.DOKill();
        transform.DOKill();

        float endAnimationTime = 0.25f;

        transform
            .DOLocalMoveY(-2.5f + Random.value * 0.1f, endAnimationTime)
            .SetEase(Ease.Linear);

        // The left hand tilts by about +50 degrees and the right by about -50, each jittered by up
        // to 5 degrees.
        float angle = (handSide == HandSide.Left ? 1 : -1) * 50 + Random.Range(-5.0f, 5.0f);

        transform.DOLocalRotate(new Vector3(0, 0, angle), 0.1f, RotateMode.Fast);

        spriteRenderer.DOFade(0, endAnimationTime);
    }

    public void ResetHand()
    {
        // The left hand rests at x = +0.95 and the right at -0.95, relative to the owner.
        float xPos = handSide == HandSide.Left ? 0.95f : -0.95f;

        transform.localPosition = new Vector3(xPos, 0, 0);
        transform.localRotation = Quaternion.identity;

        // Colour and size are updated before the scale line so that line uses the current
        // currentHandScale.
        UpdateHandColor();
        UpdateHandSize();

        spriteRenderer.transform.localScale = Vector3.one * currentHandScale;

        // The loop is restarted only while the renderer already has a playing tween, so it picks
        // up the new colour and scale; a still hand stays still.
        if (DOTween.IsTweening(spriteRenderer, true))
        {
            StartIdleAnim();
        }
    }

    private void UpdateHandSize()
    {
        if (handSize == HandSize.None)
        {
            handCollider.enabled = false;
            spriteRenderer.enabled = false;
            return;
        }
        else
        {
            handCollider.enabled = true;
            spriteRenderer.enabled = true;
        }

        // Player hands always grow by 0.05. Other hands shrink by 0.05 under manual aim and are
        // unchanged otherwise. For a Normal hand, the player's radius is 0.45 + 0.05 = 0.5 and the
        // enemy's radius under manual aim is 0.4.
        float aimAssistOffset = 0;

        if (ABTestOptions.ManualAim)
        {
            aimAssistOffset = owner.actorType == ActorType.Player ? 0.05f : -0.05f;
        }
        else
        {
            aimAssistOffset = owner.actorType == ActorType.Player ? 0.05f : 0;
        }

        switch (handSize)
        {
            case HandSize.Small:
                currentHandScale = smallHandScale;
                handCollider.radius = smallHandColliderRadius + aimAssistOffset;
                break;

            case HandSize.Normal:
                currentHandScale = normalHandScale;
                handCollider.radius = normalHandColliderRadius + aimAssistOffset;
                break;

            case HandSize.Large:
                currentHandScale = largeHandScale;
                handCollider.radius = largeHandColliderRadius + aimAssistOffset;
                break;

            case HandSize.Gigantic:
                currentHandScale = giganticHandScale;
                handCollider.radius = giganticHandColliderRadius + aimAssistOffset;
                break;

            // None returned earlier, so reaching here changes nothing.
            default:
                break;
        }
    }

    private void UpdateHandColor()
    {
        // With both blends at 0, the final colour equals the actor's base colour.
        Color baseColor = ColorManager.Instance.ColorForActorType(owner.actorType);
        Color backgroundMixColor = Color.Lerp(baseColor, ColorHelper.BackgroundColor, handBackgroundBlend);
        Color finalMixColor = Color.Lerp(backgroundMixColor, ColorHelper.ForegroundColor, handForegroundBlend);

        handColor = finalMixColor;
        spriteRenderer.color = handColor;
    }

    public void StartIdleAnim()
    {
        if (handSize == HandSize.None)
        {
            return;
        }

        // The scale tween is killed before UpdateHandSize so a running pulse cannot overwrite the
        // new base scale.
        spriteRenderer.transform.DOKill();

        UpdateHandSize();

        spriteRenderer.DOKill();

        UpdateHandColor();

        // Each half-swing takes half the period, so one grow-and-shrink cycle lasts
        // idleAnimationPeriod. With a period of 1 and a Normal hand, the sprite swings toward 0.96
        // over 0.5 s, then back.
        float animationTime = idleAnimationPeriod / 2;
        float animationScale = currentHandScale * 1.2f;
        float animationDelay = 0;

        // Delaying the left hand by half a period makes the two hands pulse in alternation.
        if (handSide == HandSide.Left)
        {
            animationDelay = animationTime;
        }

        spriteRenderer.transform
            .DOScale(animationScale, animationTime)
            .SetEase(Ease.InOutSine)
            .SetDelay(animationDelay)
            .SetLoops(-1, LoopType.Yoyo);

        Color toColor = Color.Lerp(handColor, ColorHelper.ForegroundColor, 0.3f);

        spriteRenderer
            .DOColor(toColor, animationTime)
            .SetEase(Ease.InOutSine)
            .SetDelay(animationDelay)
            .SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// The sprite snaps back to its base scale and stored colour, so stopping mid-pulse does not
    /// leave the hand enlarged or tinted.
    /// </summary>
    public void StopIdleAnim()
    {
        spriteRenderer.transform.DOKill();

        spriteRenderer.transform.localScale = Vector3.one * currentHandScale;

        spriteRenderer.DOKill();

        spriteRenderer.color = handColor;
    }
}
