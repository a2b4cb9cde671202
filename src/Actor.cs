/*
 * Holds what Player and Enemy share: the hands, sprites, rigidbody, and the throwing and
 * special-shot state. InitActor has to run first, because it sets each hand's owner before
 * ResetActor puts everything back to standing. GameManager.RestartTurn then calls ResetActor or
 * Respawn at every turn. A catch stops the ball at a hand and schedules ThrowBall and EndThrow by
 * name with Invoke, and ResetActor cancels both if the turn resets first. Subclasses supply
 * BeginAttack and can override the throw, the reset and the death.
 */
using DG.Tweening;
using UnityEngine;

public abstract class Actor : MonoBehaviour
{
    [Header("Actor Attributes")]
    public GameManager gameManager;
    public Ball ball;
    public Rigidbody2D actorRigidBody;

    public Hand leftHand;
    public Hand rightHand;

    public SpriteRenderer actorBody;
    public SpriteRenderer actorFace;
    public SpriteRenderer actorFaceAccent;
    public GameObject tracker;

    public ParticleSystem cheatDeathParticles;
    public ParticleSystem reviveParticles;
    public ParticleSystem speedParticles;

    public int power = 10;
    public float accuracy = 0.8f;
    /// <summary>
    /// counterPowerBonus is added to the ball's power when this actor catches the ball and throws
    /// it back.
    /// </summary>
    public int counterPowerBonus = 2;
    public float idleAnimationPeriod = 1.0f;
    public float handBackgroundBlend;
    public float handForegroundBlend;

    [System.NonSerialized] public ActorType actorType;
    [System.NonSerialized] public float scale = 1;
    [System.NonSerialized] public bool isAlive;
    [System.NonSerialized] public bool isThrowing;
    [System.NonSerialized] public bool isDodging;
    [System.NonSerialized] public int currentPower;
    [System.NonSerialized] public float currentAccuracy;
    [System.NonSerialized] public HandSize leftHandSize = HandSize.Normal;
    [System.NonSerialized] public HandSize rightHandSize = HandSize.Normal;

    [System.NonSerialized] public bool isThrowingEnergyShot;
    [System.NonSerialized] public bool isThrowingEagleShot;
    [System.NonSerialized] public bool isThrowingDrillShot;
    [System.NonSerialized] public bool isThrowingPerfectRicochetShot;
    [System.NonSerialized] public bool isThrowingPowerShot;
    [System.NonSerialized] public bool isThrowingDragonShot;
    [System.NonSerialized] public bool isThrowingDancingDragonShot;

    [System.NonSerialized] public Sequence idleSequence;

    public bool isThrowingASpecialShot
    {
        get
        {
            // This is true while any of the seven shot flags is set; ResetActor clears all of
            // them.
            return isThrowingEnergyShot || isThrowingEagleShot || isThrowingDrillShot || isThrowingPerfectRicochetShot ||
                   isThrowingPowerShot || isThrowingDragonShot || isThrowingDancingDragonShot;
        }
    }

    public void InitActor()
    {
        leftHand.owner = this;
        rightHand.owner = this;

        isAlive = true;

        ResetActor();
    }

    public virtual void ResetActor()
    {
        // Cancels any pending ThrowBall and EndThrow, so an actor reset in the middle of a throw
        // never throws afterwards.
        CancelInvoke();

        transform.DOKill();
        // Puts the actor back at its parent's origin, undoing any DOMoveX from a defense move.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        actorRigidBody.simulated = true;
        actorRigidBody.velocity = Vector2.zero;
        actorRigidBody.angularVelocity = 0;

        isThrowing = false;
        isDodging = false;

        isThrowingEnergyShot = false;
        isThrowingEagleShot = false;
        isThrowingDrillShot = false;
        isThrowingPerfectRicochetShot = false;
        isThrowingPowerShot = false;
        isThrowingDragonShot = false;
        isThrowingDancingDragonShot = false;

        // The actor's hand sizes are copied into the hands before each hand resets.
        leftHand.handSize = leftHandSize;
        rightHand.handSize = rightHandSize;

        leftHand.ResetHand();
        rightHand.ResetHand();

        UpdateColor();

        StartIdleAnim();
    }

    public virtual void Respawn()
    {
        isAlive = true;

        // Kills a fade still running from Die. ResetActor's UpdateColor then sets the body color
        // again, alpha included.
        actorBody.DOKill();

        ResetActor();
    }

    public abstract void BeginAttack();

    public void StartIdleAnim()
    {
        // Kills any running sequence first, so only one idle loop runs.
        if (idleSequence != null)
        {
            idleSequence.Kill();
        }

        // Each direction takes half the period. For example, a period of 1.5 grows the body to
        // 1.05 over 0.75 s and shrinks it back over 0.75 s, and SetLoops(-1) repeats this forever.
        float animationTime = idleAnimationPeriod / 2;

        idleSequence = DOTween.Sequence();
        idleSequence.Append(actorBody.transform.DOScale(1.05f, animationTime).SetEase(Ease.InOutSine));
        idleSequence.Append(actorBody.transform.DOScale(1, animationTime).SetEase(Ease.InOutSine));
        idleSequence.SetLoops(-1);

        leftHand.StartIdleAnim();
        rightHand.StartIdleAnim();
    }

    public void StopIdleAnim()
    {
        if (idleSequence != null)
        {
            idleSequence.Kill();
            idleSequence = null;
        }

        // The scale is reset because a tween killed mid-way would leave the body anywhere between
        // 1 and 1.05.
        actorBody.transform.localScale = Vector3.one;

        leftHand.StopIdleAnim();
        rightHand.StopIdleAnim();
    }

    public void HoldBall()
    {
        StopIdleAnim();

        ball.Stop();
        // Parenting makes the ball move with the actor; the player holds it one unit up and the
        // enemy one unit down.
        ball.transform.parent = transform;
        ball.transform.localPosition = actorType == ActorType.Player ? Vector3.up : Vector3.down;
    }

    public virtual void ThrowBall()
    {
        // The ball is unparented first so it flies on its own once thrown.
        ball.transform.parent = null;
        ball.Throw(this, TargetPosition(), currentPower);
    }

    private void EndThrow()
    {
        isThrowing = false;
    }

    // The opponent, off sideways by up to one unit the less accurate the throw is
    public virtual Vector3 TargetPosition()
    {
        Actor opponent = actorType == ActorType.Player ? (Actor)gameManager.enemy : gameManager.player;

        // For example, an accuracy of 0.8 gives a sideways offset between -0.2 and 0.2, while an
        // accuracy of 1 aims exactly at the opponent.
        return opponent.transform.position + Vector3.right * Random.Range(-1f, 1f) * (1 - currentAccuracy);
    }

    public virtual void CaughtBall(HandSide handSide)
    {
        ball.Stop();
        ball.transform.position = (handSide == HandSide.Left ? leftHand : rightHand).transform.position;
        ball.isAceShot = false;

        isThrowing = true;

        // For example, a ball at power 12 with a bonus of 2 is thrown back at 14, capped at
        // MaxPower (30 by default).
        currentPower = Mathf.Min(ball.power + counterPowerBonus, ball.MaxPower);
        currentAccuracy = accuracy;

        // The throw comes 0.15 s after the catch, and isThrowing stays true until EndThrow at 0.25
        // s.
        Invoke("ThrowBall", 0.15f);
        Invoke("EndThrow", 0.25f);
    }

    public virtual void Die(Vector2 relativeVelocity)
    {
        isAlive = false;

        ball.isAlive = false;

        StopIdleAnim();

        leftHand.Disjoint();
        rightHand.Disjoint();

        // Only the body fades out; the face and hands are not faded here.
        actorBody.DOFade(0, 0.25f);
    }

    public void PlayHeavySpeedEffect()
    {
        speedParticles.Play();
    }

    public virtual void UpdateColor()
    {
        // The player gets the current skin's color and the enemy gets enemyColor.
        actorBody.color = ColorManager.Instance.ColorForActorType(actorType);
    }

    // The tracker replaces the actor's sprites while on
    public void UpdateTrackerStatus(bool on)
    {
        tracker.SetActive(on);

        actorBody.enabled = !on;
        actorFace.enabled = !on;
        actorFaceAccent.enabled = !on;
    }
}
