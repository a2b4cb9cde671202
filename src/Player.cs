/*
 * Drives the player's actor from touch input and upgrades. Start registers for skin changes and
 * initialises the actor, then UpdateStats copies upgrade values; ResetActor and Respawn copy them
 * again. FixedUpdate steers horizontal velocity toward the input target. A serve runs BeginAttack,
 * then StartCharging through the throw input controller, with UpdateCharge tilting the body each
 * step, then Serve, which schedules ThrowBall and EndThrow. Hits from enemy balls resolve as a
 * dodge, a shield return, or Die, which chooses between cheating death, offering a revive, moving
 * back, or losing the round.
 */
using DG.Tweening;
using UnityEngine;

public class Player : Actor, ISkinChangeListener
{
    [Header("Player Attributes")]

    public HDeltaInputController inputController;
    public ThrowInputController throwInputController;
    public Enemy enemy;
    public UpgradeManager upgradeManager;
    public Crosshair crosshair;

    /// <summary>
    /// UpdateStats fills these from the upgrade manager; they are not saved in the scene.
    /// </summary>
    [System.NonSerialized] public float chanceToSlowTime = 0;
    [System.NonSerialized] public float chanceToCheatDeath = 0;
    [System.NonSerialized] public float chanceToDodge = 0;
    [System.NonSerialized] public float chanceToCorrectAim = 0;
    [System.NonSerialized] public float extraCoinMultiplier = 0;
    [System.NonSerialized] public float chanceToDropSuperShotChargeUp = 0;

    /// <summary>
    /// Kept between physics steps so FixedUpdate can limit how much the velocity changes per step.
    /// </summary>
    private float xVelocity = 0;
    private readonly float maxXSpeed = 500;
    private readonly float xSmoothTime = 0.01f;
    /// <summary>
    /// Applied as the largest change in x velocity allowed in one physics step.
    /// </summary>
    private readonly float maxXAcceleration = 500;
    /// <summary>
    /// Speed lost per second when there is no input. With a 0.02 s step, that is 0.32 per step.
    /// </summary>
    private readonly float xDeceleration = 16;

    [System.NonSerialized] public bool hasShield = false;

    public ParticleSystem shieldParticles;
    public ParticleSystem shieldBurstParticles;

    private void Start()
    {
        gameManager.skinManager.AddSkinChangeListener(this);

        // The shield particle objects exist only when the FsForShieldAfter20 option is on;
        // UpdateColor checks the same flag.
        shieldParticles.gameObject.SetActive(ABTestOptions.FsForShieldAfter20);
        shieldBurstParticles.gameObject.SetActive(ABTestOptions.FsForShieldAfter20);

        actorType = ActorType.Player;

        scale = 0.75f;

        transform.localScale = Vector3.one * scale;

        // This moves the parent rather than this transform; BeginAttack later tweens the local
        // position back to the parent's origin.
        transform.parent.position = new Vector3(0, -2.9f);

        InitActor();

        TestManager testManager = TestManager.Instance;
        UpdateTrackerStatus(testManager.isInTestMode && testManager.replacePlayer);

        UpdateStats();
    }

    /// <summary>
    /// Base stats plus upgrades. With a PowerBonus of 2, power is 14; counterPowerBonus starts from
    /// 3.
    /// </summary>
    private void UpdateStats()
    {
        accuracy = 1;
        counterPowerBonus = 3 + upgradeManager.CounterBonus;
        power = 12 + upgradeManager.PowerBonus;

        chanceToSlowTime = upgradeManager.ChanceToSlowTime;
        chanceToDodge = upgradeManager.ChanceToDodge;
        chanceToCorrectAim = upgradeManager.ChanceToCorrectAim;
        extraCoinMultiplier = upgradeManager.ExtraCoinMultiplier;
        chanceToCheatDeath = upgradeManager.ChanceToCheatDeath;
        chanceToDropSuperShotChargeUp = upgradeManager.ChanceToDropSuperShotChargeUp;

        rightHandSize = upgradeManager.RightHandSize;
        leftHandSize = upgradeManager.LeftHandSize;
    }

    public override void ResetActor()
    {
        // Stats are refreshed only while alive, whereas Respawn refreshes them unconditionally.
        if (isAlive)
        {
            UpdateStats();
        }

        base.ResetActor();
    }

    public override void Respawn()
    {
        UpdateStats();

        base.Respawn();
    }

    private void FixedUpdate()
    {
        float oldXVelocity = xVelocity;

        // Starting from the rigidbody's own velocity lets collisions and other forces feed into
        // the calculation.
        xVelocity = actorRigidBody.velocity.x;

        if (isThrowing)
        {
            xVelocity = 0;
        }
        else if (inputController.inputDown)
        {
            // The smoothing time grows with distance, at 0.01 s per unit: a target 2 units away
            // gives 0.02 s. The position result of SmoothDamp is discarded; only the velocity it
            // writes through ref is used, and physics moves the body.
            float distance = Mathf.Abs(inputController.targetX - transform.position.x);

            Mathf.SmoothDamp(
                transform.position.x,
                inputController.targetX,
                ref xVelocity,
                xSmoothTime * distance,
                maxXSpeed,
                Time.fixedDeltaTime
            );

            // The change from the previous step is capped at ±500 per step.
            float xAcceleration = xVelocity - oldXVelocity;

            if (xAcceleration > maxXAcceleration)
            {
                xVelocity = oldXVelocity + maxXAcceleration;
            }
            else if (xAcceleration < -maxXAcceleration)
            {
                xVelocity = oldXVelocity - maxXAcceleration;
            }
        }
        else
        {
            float xSpeed = Mathf.Abs(xVelocity);
            float xDecelerationRate = xDeceleration * Time.fixedDeltaTime;

            // Snapping to zero when one step's deceleration exceeds the speed keeps the velocity
            // from flipping sign.
            if (xDecelerationRate > xSpeed)
            {
                xVelocity = 0;
            }
            else
            {
                xVelocity -= xDecelerationRate * Mathf.Sign(xVelocity);
            }
        }

        if (xVelocity > maxXSpeed)
        {
            xVelocity = maxXSpeed;
        }
        else if (xVelocity < -maxXSpeed)
        {
            xVelocity = -maxXSpeed;
        }

        Vector2 velocity = actorRigidBody.velocity;
        velocity.x = xVelocity;

        actorRigidBody.velocity = velocity;

        // Body rotation comes only from the throw tweens; angular velocity is zeroed on every
        // step, so physics never spins the body.
        if (!isThrowing)
        {
            transform.rotation = Quaternion.identity;
        }

        actorRigidBody.angularVelocity = 0;
    }

    /// <summary>
    /// The player holds the ball, stops, and slides to the parent origin over 0.5 s. Charging
    /// starts at 0.75 s, after that slide has ended.
    /// </summary>
    public override void BeginAttack()
    {
        HoldBall();

        isThrowing = true;

        actorRigidBody.velocity = Vector2.zero;

        transform.DOLocalMove(Vector3.zero, 0.5f);

        Invoke("StartCharging", 0.75f);
    }

    /// <summary>
    /// A charge of 1 leans the body to -60 degrees.
    /// </summary>
    public void UpdateCharge(float charge)
    {
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, charge * -60));
    }

    private void StartCharging()
    {
        throwInputController.StartCharging();
    }

    public void Serve(float charge)
    {
        // A quarter of max power scaled by charge, with a minimum of 1. With MaxPower 20 and
        // charge 0.5, (int)2.5 gives 2.
        currentPower = Mathf.Max((int)(charge * ball.MaxPower / 4), 1);

        // A full charge overrides the power with MaxPower and makes the ball sure-kill, so hands
        // cannot catch it.
        bool isChargedUp = charge >= 1;

        if (isChargedUp)
        {
            currentPower = ball.MaxPower;

            ball.isSureKill = true;

            ball.PlayChargeEffect();
            ball.extraTrailParticles.gameObject.SetActive(true);
            ball.extraTrailParticles.Play();

            AchievementManager.IncrementMaxServeCount();
        }

        ball.isAceShot = true;

        ball.StopTrick();

        currentPower += gameManager.playerRoundBonusPower;
        // The lower bound is half the base power plus the round bonus. With power 12 and no bonus,
        // a power of 2 is raised to 6.
        currentPower = Mathf.Clamp(currentPower, power / 2 + gameManager.playerRoundBonusPower, ball.MaxPower);

        currentAccuracy = charge;

        isThrowing = true;

        actorRigidBody.simulated = false;

        // Swing time scales with the power fraction. A normal serve at 6 of 20 power swings for
        // 2.5 × 6 / 20 = 0.75 s; a full charge swings for 2.25 s.
        float duration = (isChargedUp ? 2.25f : 2.5f) * currentPower / ball.MaxPower;

        float snapTime = isChargedUp ? 0.05f : 0.1f;

        Sequence sequence = DOTween.Sequence();
        // The body winds back 10 degrees past its charge lean, snaps forward to 60 degrees, then
        // either spins with an elastic ease (full charge) or returns upright.
        sequence.Append(
            transform.DOLocalRotate(new Vector3(0, 0, charge * -60 - 10), duration)
                .SetEase(Ease.OutCubic)
        );
        sequence.Append(
            transform.DOLocalRotate(new Vector3(0, 0, 60), snapTime)
                .SetEase(Ease.InSine)
        );

        if (isChargedUp)
        {
            sequence.Append(
                transform.DOLocalRotate(new Vector3(0, 0, 300), 2.0f, RotateMode.FastBeyond360)
                    .SetEase(Ease.OutElastic, 0, 1.5f)
            );
        }
        else
        {
            sequence.Append(
                transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f)
                .SetEase(Ease.OutCubic)
            );
        }

        // A full charge releases halfway through the snap, a normal serve at its end. EndThrow
        // comes 1.1 s or 0.1 s after the snap finishes.
        Invoke("ThrowBall", duration + (isChargedUp ? snapTime / 2 : snapTime));
        Invoke("EndThrow", duration + snapTime + (isChargedUp ? 1.1f : 0.1f));
    }

    public override void ThrowBall()
    {
        base.ThrowBall();

        // Under manual aim the crosshair is hidden only after an ordinary return; special shots
        // and serves leave it alone.
        if (ABTestOptions.ManualAim && !isThrowingASpecialShot && !ball.isAceShot)
        {
            crosshair.Hide();
        }

        enemy.SignalDefense();
    }

    public override void Die(Vector2 relativeVelocity)
    {
        int currentRound = gameManager.round;
        // Round 1 gives 0.5. Round 3 gives Lerp(1, 1.5, 0.5) = 1.25, and round 5 or later gives
        // 1.5, because Lerp clamps its input.
        float multiplier = currentRound == 1 ? 0.5f : Mathf.Lerp(1, 1.5f, (currentRound - 1) / 4.0f);

        int levelNo = gameManager.LevelNo;

        if (levelNo == 5 || levelNo == 14)
        {
            multiplier *= 3.0f;
        }

        // Until cheat death has been used once, the multiplier is 100. Any chance of 0.01 or more
        // then gives a product of at least 1, which Random.value never exceeds.
        if (!gameManager.achievementManager.hasUsedCheatDeath)
        {
            multiplier = 100;
        }

        bool cheatedDeath = false;

        // The branches are tried in order: cheat death, revive offer, move back, lose round. Only
        // the first two fall through to base.Die; the move-back branch returns early.
        if (chanceToCheatDeath * multiplier > Random.value || TestManager.Instance.testCheatDeath)
        {
            AchievementManager.IncrementCheatDeathCount();

            gameManager.achievementManager.hasUsedCheatDeath = true;

            if (!TestManager.Instance.disableSlowMotion)
            {
                TimeScaleManager.Instance.PlaySlowMotionEffect(0.2f, 1, 0.2f, 0.2f);
            }

            HapticFeedback.Success();

            gameManager.mainUI.ShowCheatDeathMessage();

            cheatDeathParticles.Play();
            AudioManager.Instance.PlayRicherPositive(2);

            // The one-second delay lets the slow-motion effect and the message play before the
            // turn restarts.
            Invoke("CheatDeath", 1f);

            cheatedDeath = true;
        }
        else if (gameManager.round > 1 && (TestManager.Instance.testRewardedAds || VoodooSauce.IsRewardedVideoAvailable()))
        {
            gameManager.reviveUI.Show();

            cheatedDeath = true;
        }
        else if (ABTestOptions.GoBackInsteadOfGameOver && currentRound > 1)
        {
            float animationTime = 0.5f;
            Vector3 toPosition = transform.localPosition - 10 * Vector3.up;

            Sequence sequence = DOTween.Sequence();

            sequence.Append(
                transform.DOLocalMove(toPosition, animationTime)
                    .SetEase(Ease.Linear)
            );

            // Shake strength follows the ball's power fraction: at half power the amplitude is
            // 0.105 and the shake lasts 0.35 s.
            float amplitude = Mathf.Lerp(0.09f, 0.12f, ball.power / (float)ball.MaxPower);
            float duration = Mathf.Lerp(0.2f, 0.5f, ball.power / (float)ball.MaxPower);
            CameraShake.Shake(amplitude, duration, transform.up);

            AudioManager.Instance.PlayCrash();

            HapticFeedback.Failure();

            if (!cheatedDeath)
            {
                gameManager.MovePlayerDown();
            }

            return;
        }
        else
        {
            gameManager.ResetSpecialShotCharge();
            gameManager.LoseRound();

            HapticFeedback.Failure();
        }

        base.Die(relativeVelocity);
    }

    /// <summary>
    /// Uses the same delayed CheatDeath restart as a successful cheat death.
    /// </summary>
    public void Revive()
    {
        gameManager.mainUI.ShowReviveMessage();

        AudioManager.Instance.PlayRicherPositive(2);

        reviveParticles.Play();

        Invoke("CheatDeath", 1f);
    }

    /// <summary>
    /// Chooses the same move-back or lose-round outcome as the last two branches of Die.
    /// </summary>
    public void Lose()
    {
        if (ABTestOptions.GoBackInsteadOfGameOver)
        {
            gameManager.MovePlayerDown();
        }
        else
        {
            gameManager.ResetSpecialShotCharge();
            gameManager.LoseRound();
        }

        HapticFeedback.Failure();
    }

    /// <summary>
    /// A catch clears any pending dodge, shows the crosshair for manual aim, and builds
    /// special-shot charge.
    /// </summary>
    public override void CaughtBall(HandSide handSide)
    {
        base.CaughtBall(handSide);

        ball.willBeDodged = false;

        isDodging = false;

        if (ABTestOptions.ManualAim && !isThrowingASpecialShot)
        {
            crosshair.Show();
        }

        gameManager.IncreaseSpecialShotCharge();
    }

    /// <summary>
    /// Gives the turn to the enemy and marks the player not alive before the turn restarts.
    /// </summary>
    private void CheatDeath()
    {
        gameManager.turnOwner = ActorType.Enemy;

        isAlive = false;

        gameManager.RestartTurn();
    }

    /// <summary>
    /// Enemy balls are resolved in priority order: a pending dodge, then death without a shield,
    /// then a shield return.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("EnemyBall"))
        {
            if (ball.willBeDodged)
            {
                isDodging = true;
                PlayHeavySpeedEffect();
                // The dodge lands 0.05 s later, after the speed effect has started.
                Invoke("Dodge", 0.05f);
            }
            else if (!hasShield)
            {
                Die(collision.relativeVelocity);
            }
            else
            {
                UseShield();
            }
        }
    }

    private void Dodge()
    {
        gameManager.achievementManager.hasUsedDodge = true;

        AchievementManager.IncrementTeleportCount();

        if (!TestManager.Instance.disableSlowMotion)
        {
            TimeScaleManager.Instance.PlaySlowMotionEffect(0.05f, 1, 0, 0.5f);
        }

        gameManager.mainUI.ShowDodgeMessage();

        AudioManager.Instance.PlayRicherPositive(2);

        HapticFeedback.ImpactMedium();

        // Left of centre with a left hand, the player jumps 1.5 right and the ball is placed at
        // the left hand. In every other case, including left of centre without a left hand, the
        // player jumps 1.5 left and the ball goes to the right hand.
        if (transform.position.x < 0 && leftHandSize != HandSize.None)
        {
            transform.position += 1.5f * Vector3.right;

            ball.Stop();

            ball.transform.position = leftHand.transform.position;
        }
        else
        {
            transform.position += 1.5f * Vector3.left;

            ball.Stop();

            ball.transform.position = rightHand.transform.position;
        }
    }

    public void GainShield()
    {
        hasShield = true;

        shieldParticles.Play();
        shieldBurstParticles.Play();
        AudioManager.Instance.PlayShield();
    }

    /// <summary>
    /// The ball is thrown back straight away as a full-power, sure-kill, perfectly accurate shot,
    /// and the shield is used up afterwards.
    /// </summary>
    public void UseShield()
    {
        currentPower = ball.MaxPower;

        ball.isSureKill = true;

        ball.extraTrailParticles.gameObject.SetActive(true);
        ball.extraTrailParticles.Play();

        ball.StopTrick();

        currentAccuracy = 1;

        ThrowBall();

        hasShield = false;

        shieldParticles.Stop();
        shieldBurstParticles.Play();

        AudioManager.Instance.PlayShield();
    }

    public override Vector3 TargetPosition()
    {
        // Under manual aim the crosshair is the target only for ordinary returns; special shots
        // and serves use the base target.
        if (ABTestOptions.ManualAim && !isThrowingASpecialShot && !ball.isAceShot)
        {
            return crosshair.transform.position;
        }
        else
        {
            return base.TargetPosition();
        }
    }

    public override void UpdateColor()
    {
        base.UpdateColor();

        // Shield particles are recoloured only when they were activated in Start.
        if (!ABTestOptions.FsForShieldAfter20)
        {
            return;
        }

        Color color = actorType == ActorType.Player ? ColorHelper.PlayerColor : ColorHelper.EnemyColor;
        Color altColor = actorType == ActorType.Player ? ColorHelper.AlternatePlayerColor : ColorHelper.AlternateEnemyColor;

        Color midColor = Color.Lerp(color, ColorHelper.ForegroundColor, 0.8f);

        // Fixed mode makes each key a solid band: the actor colour up to 0.33, the mixed colour up
        // to 0.66, then the alternate colour. RandomColor gives each particle one of those bands,
        // roughly a third each.
        Gradient gradient = new Gradient
        {
            mode = GradientMode.Fixed,
            colorKeys = new[] {
                new GradientColorKey(color, 0.33f),
                new GradientColorKey(midColor, 0.66f),
                new GradientColorKey(altColor, 1.0f)
            }
        };

        ParticleSystem.MinMaxGradient particleGradient = new ParticleSystem.MinMaxGradient(gradient)
        {
            mode = ParticleSystemGradientMode.RandomColor
        };

        ParticleSystem.MainModule shieldMain = shieldParticles.main;
        shieldMain.startColor = particleGradient;

        ParticleSystem.MainModule shieldBurstMain = shieldBurstParticles.main;
        shieldBurstMain.startColor = particleGradient;
    }

    /// <summary>
    /// Sets one flag on gameManager.player; any type not listed falls through to the energy shot.
    /// </summary>
    public void UpdateSpecialShotState(SpecialShotType specialShotType)
    {
        switch (specialShotType)
        {
            case SpecialShotType.EagleShot:
                gameManager.player.isThrowingEagleShot = true;
                break;

            case SpecialShotType.DrillShot:
                gameManager.player.isThrowingDrillShot = true;
                break;

            case SpecialShotType.PerfectRicochetShot:
                gameManager.player.isThrowingPerfectRicochetShot = true;
                break;

            case SpecialShotType.PowerShot:
                gameManager.player.isThrowingPowerShot = true;
                break;

            case SpecialShotType.DragonShot:
                gameManager.player.isThrowingDragonShot = true;
                break;

            case SpecialShotType.DancingDragonShot:
                gameManager.player.isThrowingDancingDragonShot = true;
                break;

            default:
                gameManager.player.isThrowingEnergyShot = true;
                break;
        }
    }

    public void UpdateSkin(Skin skin)
    {
        actorBody.sprite = skin.bodySprite;
        actorFace.sprite = skin.faceSprite;
        actorFaceAccent.sprite = skin.faceAccentSprite;

        actorBody.color = skin.color;

        leftHand.spriteRenderer.sprite = skin.handSprite;
        rightHand.spriteRenderer.sprite = skin.handSprite;

        // The larger sorting order draws in front, so accentBehind draws the face over the accent.
        if (skin.accentBehind)
        {
            actorFace.sortingOrder = 2;
            actorFaceAccent.sortingOrder = 1;
        }
        else
        {
            actorFace.sortingOrder = 1;
            actorFaceAccent.sortingOrder = 2;
        }

        rightHand.spriteRenderer.color = skin.color;
        leftHand.spriteRenderer.color = skin.color;

        idleAnimationPeriod = skin.idleAnimationPeriod;
        rightHand.idleAnimationPeriod = idleAnimationPeriod;
        leftHand.idleAnimationPeriod = idleAnimationPeriod;

        handBackgroundBlend = skin.handBackgroundBlend;
        handForegroundBlend = skin.handForegroundBlend;

        handBackgroundBlend = 0;
        handForegroundBlend = 0;

        rightHand.handBackgroundBlend = handBackgroundBlend;
        rightHand.handForegroundBlend = handForegroundBlend;

        leftHand.handBackgroundBlend = handBackgroundBlend;
        leftHand.handForegroundBlend = handForegroundBlend;

        // Hands are rebuilt only while alive, and the idle animation is restarted only if an idle
        // sequence exists; colours are updated in every case.
        if (isAlive)
        {
            rightHand.ResetHand();
            leftHand.ResetHand();

            if (idleSequence != null)
            {
                StartIdleAnim();
            }
        }

        UpdateColor();
    }
}
