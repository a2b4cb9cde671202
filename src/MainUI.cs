/*
 * Drives the in-game HUD and start screen: timed, actor-colored text banners, the start and
 * settings menus, the special-shot charge bar, level progress and the coin count. Each banner kind
 * owns a DOTween Sequence that is killed and restarted on every show, so a new message replaces
 * the old one instead of stacking. The public Show and Update methods trigger banners and meters,
 * the Press methods handle menu buttons, and UpdateSkin recolors everything once Start has
 * registered this object with the skin manager. Awake hides the top bar, start screen and charge
 * bar; Start then caches layout data, builds the message pools and applies test-mode toggles.
 */
using System;
using DG.Tweening;
using PowerUps;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MainUI : MonoBehaviour, ISkinChangeListener
{
    [Header("Controllers")]
    public GameManager gameManager;
    public AudioManager audioManager;
    public PurchaseController purchaseController;
    
    [Header("UI Controllers")]
    public PauseUI pauseUI;
    public AdminUI adminUI;
    public DialogUI dialogUI;
    
    [Header("UI Elements")]
    public CanvasGroup topBarCanvasGroup;
    public CanvasGroup pauseButtonCanvasGroup;
    public Text messageText;
    public CanvasGroup messageTextCG;
    
    [Space(10)]
    public Graphic[] playerColoredGraphics;
    public Graphic[] enemyColoredGraphics;
    public Graphic[] alternateColoredGraphics;
    
    [Space(10)]
    public Text powerUpMessageText;
    
    public CanvasGroup powerUpMessageTextCG;
    
    [Space(10)]
    public CanvasGroup bossMessageCG;
    public CanvasGroup[] bossMessageElements;
    public Image bossIcon;
    public Text bossNameText;
    public Text bossTitleText;
    
    [Space(10)]
    public RectTransform crossPromoTransform;

    /// <summary>
    /// Actor whose color the main message currently uses; UpdateSkin reads it to recolor a
    /// still-visible message after a skin change.
    /// </summary>
    private ActorType lastMessageColorOwner;

    /// <summary>
    /// Message pools built in InitWinMessages; the bags are read with Pick and the coin-rain stack
    /// with Take.
    /// </summary>
    private MagicBag<string> earlyRoundWinMessageBag;
    private MagicBag<string> midRoundWinMessageBag;
    private MagicBag<string> lateRoundWinMessageBag;
    private MagicBag<string> aceWinMessageBag;
    private MagicBag<string> perfectMessageBag;
    private MagicStack<string> coinRainMessageStack;

    /// <summary>
    /// Fade sequence of the main message, kept so the next message, the continue prompt or its hide
    /// can kill it before starting its own.
    /// </summary>
    private Sequence messageAnimationSequence;
    
    [Space(10)]
    public CanvasGroup startScreenCanvasGroup;
    public Text startPromptText;

    [Space(10)] 
    public Image upgradesButton;
    public Image upgradesProgressImage;
    public Text upgradesProgressText;

    public Image skinsButton;
    public Image skinsProgressImage;
    public Text skinsProgressText;
    
    public Image noAdsButton;
    
    public Image leaderboardButton;
    
    [Space(10)] 
    public Image settingsButton;

    public Image restoreButton;

    public Image soundButton;
    public GameObject soundOnImage;
    public GameObject soundOffImage;
    
    public Image hapticButton;
    public GameObject hapticOnImage;
    public GameObject hapticOffImage;

    public GameObject shieldButton;
    
    public GameObject adminMenuButton;
    
    public GameObject extraLifeButton;
    public Text extraLifeCountText;
    
    [Space(10)] 
    public CanvasGroup[] startScreenElements;
    public CanvasGroup[] settingsElements;
    public CanvasGroup[] nonSettingsElements;
    public CanvasGroup[] startScreenButtonElements;
    
    [Space(10)]
    public IncUpgradeUI incUpgradeUI;

    /// <summary>
    /// Set by ShowStartScreen and cleared by HideStartScreen, which Awake also calls, so it reads
    /// false until the start screen is first shown.
    /// </summary>
    [NonSerialized] [Space(10)]
    public bool isShowingStartScreen;
    /// <summary>
    /// Open state of the settings panel; PressSettingsButton flips it and ShowStartScreen resets it
    /// to closed.
    /// </summary>
    private bool isShowingSettingsElements;

    private Sequence powerUpMessageAnimationSequence;
    
    [Space(10)]
    public CanvasGroup actionMessageCanvasGroup;
    public Text actionMessageText;
    public Image actionMessageIcon;
    public Sprite superCounterSprite;
    public Sprite dangerSenseSprite;
    public Sprite cheatDeathSprite;
    public Sprite reviveSprite;
    public Sprite dodgeSprite;
    public Sprite aimSprite;
    private Sequence actionMessageAnimationSequence;

    [Space(10)]
    public CanvasGroup swipeMessageCanvasGroup;
    public Text swipeMessageText;
    public RectTransform swipeHandTransform;
    public Image swipeHandImage;
    public Image swipeHandTrail;
    public Text trickShotText;
    public Image trickShotImage;
    private Sequence swipeMessageAnimationSequence;
    
    [Space(10)]
    public CanvasGroup swipeResultMessageCanvasGroup;
    public Text swipeResultMessageText;
    public Image swipeResultIcon;
    public Sprite swipeResultSuccessSprite;
    public Sprite swipeResultFailSprite;
    
    [Space(10)]
    public CanvasGroup specialShotChargeCanvasGroup;
    public Text specialShotChargeText;
    public Image specialShotChargeFillLeft;
    public Image specialShotChargeFillRight;
    public Image specialShotChargeIconLeft;
    public Image specialShotChargeBarBG;
    /// <summary>
    /// Resting positions of the charge icons, captured in Start; UpdateSpecialShotCharge puts the
    /// icons back here before each new shake so looping shakes do not leave them offset.
    /// </summary>
    private Vector2 specialShotChargeIconLeftPosition;
    public Image specialShotChargeIconRight;
    private Vector2 specialShotChargeIconRightPosition;
    public ParticleSystem specialShotFullChargeParticles;
    public ParticleSystem specialShotChargeIncreaseParticles;
    /// <summary>
    /// Number of non-zero charge steps since the charge last hit zero; it raises the clip number
    /// and particle count of each charge-up effect.
    /// </summary>
    private int chargeLevel;
    /// <summary>
    /// True once a full-charge update has played its effect, so later full-charge updates play a
    /// sound-only variant.
    /// </summary>
    private bool hasFullCharge;
    
    [Space(10)] 
    public Text currentLevelText;
    public Text nextLevelText;
    public Image levelProgressFill;
    
    [Space(10)] 
    public Text coinsText;
    public Image coinsImage;
    
    [Space(10)]
    public GameObject[] messageObjects;
    
    [Space(10)] 
    public GameObject maxMessageObject;

    /// <summary>
    /// Runs before any Start and hides the top bar, start screen and charge bar and empties the
    /// level bar; HideStartScreen here also shows the pause button and clears isShowingStartScreen.
    /// </summary>
    void Awake()
    {
        CanvasHelper.Hide(topBarCanvasGroup);
        HideStartScreen();
        
        specialShotChargeCanvasGroup.alpha = 0;
        
        levelProgressFill.fillAmount = 0;
    }
    
    void Start()
    {
        // With the IncrementalUpgrades option on, the cross-promo panel is anchored and pivoted at
        // bottom center and raised by a fixed height, lower on tall screens (1160 versus 1240).
        if (ABTestOptions.IncrementalUpgrades)
        {
            crossPromoTransform.anchorMin = new Vector2(0.5f, 0f);
            crossPromoTransform.anchorMax = new Vector2(0.5f, 0f);
            crossPromoTransform.pivot = new Vector2(0.5f, 0f);
            crossPromoTransform.anchoredPosition = new Vector2(0, UIHelper.TallScreen ? 1160 : 1240);
        }
        
        // Banners start invisible; each Show method fades its canvas group in from here.
        messageTextCG.alpha = 0;
        powerUpMessageTextCG.alpha = 0;
        bossMessageCG.alpha = 0;

        UpdateCoinsText();
        
        InitWinMessages();
        
        // Registering makes the skin manager call UpdateSkin, which recolors graphics and
        // particles.
        gameManager.skinManager.AddSkinChangeListener(this);
        
        // UpdateSpecialShotCharge restores these positions on every call, so they must be captured
        // here before the first charge update shakes the icons.
        specialShotChargeIconLeftPosition = specialShotChargeIconLeft.rectTransform.anchoredPosition;
        specialShotChargeIconRightPosition = specialShotChargeIconRight.rectTransform.anchoredPosition;
        
        // The bar was hidden in Awake and reappears here only if special shots are already
        // available; otherwise ShowSpecialShotChargeBar reveals it later.
        if(gameManager.upgradeManager.CanThrowSpecialShots) specialShotChargeCanvasGroup.alpha = 1;

        TestManager testManager = TestManager.Instance;

        // Test mode exposes the admin button and lets the test settings hide the message objects
        // and the max message.
        if (testManager.isInTestMode)
        {
            adminMenuButton.gameObject.SetActive(true);

            UpdateMessageObjects(!testManager.hideUIMessages);
            UpdateMaxMessageObject(!testManager.hideMaxMessage);
        }
        else adminMenuButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Pauses the game before opening the pause panel, then plays button clip 0.
    /// </summary>
    public void PressPauseButton()
    {
        gameManager.PauseGame();
        
        pauseUI.Show();
        
        audioManager.PlayButton(0);
    }

    public void ShowTopBar()
    {
        CanvasHelper.DoShow(topBarCanvasGroup, 0.25f);
    }
    
    public void PressAdminMenuButton()
    {
        adminUI.Show();
    }

    /// <summary>
    /// The newline splits the text into two lines; player turns use the player color, opponent
    /// turns the enemy color.
    /// </summary>
    public void ShowTurnMessage(ActorType actorType)
    {
        messageText.text = actorType == ActorType.Player ? "Your\nTurn" : "Opponent's\nTurn";
        
        ShowMessage(actorType);
    }

    /// <summary>
    /// Fills the pools with fixed strings; it must run before any win, ace, perfect or coin-rain
    /// message, which Start ensures by calling it once.
    /// </summary>
    private void InitWinMessages()
    {
        earlyRoundWinMessageBag = new MagicBag<string>(new[]
        {
            "Crushed!",
            "Destroyed!",
            "Shattered!",
            "Smashed!",
            "Fractured!",
            "Broken!",
            "Wrecked!"
        });
        
        midRoundWinMessageBag = new MagicBag<string>(new[]
        {
            "Deleted!",
            "Smashed Into\nPieces!",
            "Devastated!",
            "Demolished!",
            "Wrecked Hard!",
            "Pulverized!"
        });
        
        lateRoundWinMessageBag = new MagicBag<string>(new[]
        {
            "On a Roll!",
            "Master of\nDestruction!",
            "Invincible!",
            "Unrivaled!",
            "Break Them All!",
            "Undefeated!"
        });
        
        aceWinMessageBag = new MagicBag<string>(new[]
        {
            "Ace!",
            "No Chance at All!",
            "Untouchable!",
            "Shut Down!",
            "Unstoppable!",
            "Can't Touch This"
        });
        
        perfectMessageBag = new MagicBag<string>(new[]
        {
            "Perfect!",
            "Flawless!"
        });

        coinRainMessageStack = new MagicStack<string>(new[]
        {
            "Collect the Coins!",
            "Rain of Coins!",
            "Lets Get Rich!",
            "Show me the Money!",
        });
    }

    /// <summary>
    /// Picks a pool by round: above 3 uses late messages, exactly 3 uses mid, and 2, 1 or lower use
    /// early. For example round 3 gives a mid message and round 4 a late one.
    /// </summary>
    public void ShowMookWinMessage(int round)
    {
        string message;
        if (round > 3)
        {
            message = lateRoundWinMessageBag.Pick();
        }
        else if (round > 2)
        {
            message = midRoundWinMessageBag.Pick();
        }
        else
        {
            message = earlyRoundWinMessageBag.Pick();
        }

        ShowWinMessage(message);
    }

    public void ShowAceMessage()
    {
        ShowWinMessage(aceWinMessageBag.Pick());
    }

    /// <summary>
    /// Win-style messages use the player color plus the fade-to-foreground effect;
    /// durationMultiplier stretches the whole animation, as ShowCoinRainMessage does with 2.
    /// </summary>
    public void ShowWinMessage(string message, float durationMultiplier = 1f)
    {
        messageText.text = message;
        
        ShowMessage(ActorType.Player, true, true, durationMultiplier);
    }
    
    public void ShowLoseMessage()
    {
        messageText.text = "GAME\nOVER";
        
        ShowMessage(ActorType.Enemy);
    }

    public void ShowMoveLearnedMessage()
    {
        messageText.text = "Yep!";
        
        ShowMessage(ActorType.Player, true, true);
    }

    public void ShowCatchMessage()
    {
        messageText.text = "Now Catch the Ball!";
        
        ShowMessage(ActorType.Player);
    }
    
    public void ShowTutorialCompleteMessage()
    {
        messageText.text = "Tutorial\nComplete!";
        
        ShowMessage(ActorType.Player, true, true);
    }

    public void ShowPerfectMessage()
    {
        ShowWinMessage(perfectMessageBag.Pick());
    }

    public void ShowCoinRainMessage()
    {
        ShowWinMessage(coinRainMessageStack.Take(), 2f);
    }

    /// <summary>
    /// Shared banner routine: remembers the color owner for UpdateSkin, colors the text, kills any
    /// running sequence and resets alpha to 0 so the fade starts from invisible. Timing is 0.1 s
    /// fade in, 0.5 s hold and 0.5 s fade out, each scaled; a multiplier of 2 gives 0.2 + 1.0 + 1.0
    /// = 2.2 s in all.
    /// </summary>
    private void ShowMessage(ActorType actorType, bool positive = true, bool extraEffects = false, float durationMultiplier = 1f)
    {
        lastMessageColorOwner = actorType;
        
        // Stops an earlier color tween, which would otherwise keep fading the new color toward the
        // foreground color.
        messageText.DOKill();
        messageText.color = ColorManager.Instance.ColorForActorType(actorType);

        if (messageAnimationSequence != null)
        {
            messageAnimationSequence.Kill();

            messageTextCG.alpha = 0;
        }
        
        messageAnimationSequence = DOTween.Sequence();
        
        messageAnimationSequence.Append(messageTextCG.DOFade(1, 0.1f * durationMultiplier));
        messageAnimationSequence.AppendInterval(0.5f * durationMultiplier);
        messageAnimationSequence.Append(messageTextCG.DOFade(0, 0.5f * durationMultiplier));

        // With extraEffects the text fades from the actor color to the foreground color over 0.3 s
        // after a 0.3 s delay, both scaled; this tween runs outside the sequence, which is why the
        // DOKill above is needed.
        if (extraEffects)
        {
            messageText.DOColor(ColorHelper.ForegroundColor, 0.3f * durationMultiplier)
                .SetDelay(0.3f * durationMultiplier);
        }
        
        // Clip 2 for positive messages, clip 0 otherwise.
        audioManager.PlayButton(positive ? 2 : 0);
    }

    /// <summary>
    /// Opens the start screen with the settings panel collapsed: the flag is reset and
    /// settingsElements are popped out with zero timing arguments, so the first settings press
    /// opens the panel rather than closing it.
    /// </summary>
    public void ShowStartScreen()
    {
        isShowingSettingsElements = false;
        
        UpdateButtonProgress();
        
        CanvasHelper.DoPop(settingsElements, false, 0f, 0f);
        
        CanvasHelper.DoShow(startScreenCanvasGroup, 0.25f);
        CanvasHelper.DoHide(pauseButtonCanvasGroup, 0.25f);

        // Main elements pop in with the given delay and stagger arguments after the hidden
        // settings elements.
        CanvasHelper.DoPop(startScreenElements, true, 0.5f, 0.1f);

        if (ABTestOptions.IncrementalUpgrades) incUpgradeUI.Show();
        
        VoodooSauce.ShowCrossPromo();

        // The extra-life button is shown only with a positive stored count, which it displays.
        if (purchaseController.extraLifeCount > 0)
        {
            extraLifeButton.SetActive(true);
            extraLifeCountText.text = purchaseController.extraLifeCount.ToString();
        }
        else extraLifeButton.SetActive(false);

        // The shield button needs all three: the FsForShieldAfter20 option, a shown count above 20
        // (21 passes, 20 does not), and an interstitial that is available right now.
        bool isShowingShieldButton = ABTestOptions.FsForShieldAfter20 &&
                                     PersistenceHelper.GetInt(PersistenceKey.FSShownCount) > 20;
        bool isInterstitialAvailable = isShowingShieldButton && VoodooSauce.IsInterstitialAvailable();
        
        shieldButton.gameObject.SetActive(isInterstitialAvailable);
        
        isShowingStartScreen = true;
    }
    
    /// <summary>
    /// Reverses ShowStartScreen; killing pending tweens on the pause button first keeps an
    /// unfinished hide from overriding the show.
    /// </summary>
    public void HideStartScreen()
    {
        CanvasHelper.DoHide(startScreenCanvasGroup, 0.25f);
        pauseButtonCanvasGroup.DOKill();
        CanvasHelper.DoShow(pauseButtonCanvasGroup, 0.25f);
        
        if(ABTestOptions.IncrementalUpgrades) incUpgradeUI.Hide();
        
        VoodooSauce.HideCrossPromo();
        
        isShowingStartScreen = false;
    }

    /// <summary>
    /// Fills both progress meters: skins as owned over total, upgrades as level number minus one,
    /// capped at the fixed total of 63. For example 5 of 20 skins gives "5 / 20" and fill 0.25, and
    /// LevelNo 10 gives "9 / 63" and a fill of about 0.14.
    /// </summary>
    private void UpdateButtonProgress()
    {
        Skin[] allSkins = gameManager.skinManager.AllSkins;
        
        int ownedSkinCount = 0;
        
        // Count owned skins
        int allSkinCount = allSkins.Length;

        foreach (Skin skin in allSkins)
        {
            if (skin.IsOwned) ownedSkinCount++;
        }
        
        // Update skin count text
        skinsProgressText.text = ownedSkinCount + " / " + allSkinCount;
        
        // Update skin progress fill
        float skinProgress = (float)ownedSkinCount / allSkinCount;
        skinsProgressImage.fillAmount = skinProgress;

        
        // == Upgrades ==
        
        
        int allUpgradeCount = 63;
        int boughtUpgradeCount = Mathf.Min(gameManager.LevelNo-1, allUpgradeCount);

        upgradesProgressText.text = boughtUpgradeCount + " / " + allUpgradeCount;
        
        float upgradesProgress = (float)boughtUpgradeCount / allUpgradeCount;
        upgradesProgressImage.fillAmount = upgradesProgress;
    }
    
    public void PressLeaderboardButton()
    {
        SocialController.ShowLeaderboardUI();
    }
    
    /// <summary>
    /// Toggles between the settings panel and the other start-screen elements; on opening, the
    /// sound and haptic icons are first synced with the current settings because the toggle
    /// handlers read their state from those icons.
    /// </summary>
    public void PressSettingsButton()
    {
        isShowingSettingsElements = !isShowingSettingsElements;
        
        if (isShowingSettingsElements)
        {
            UpdateSoundButton(audioManager.soundOn);
            UpdateHapticButton(HapticFeedback.On);
            
            CanvasHelper.DoPop(settingsElements, true);
            CanvasHelper.DoPop(nonSettingsElements, false, 0.1f, 0.05f);
        }
        else
        {
            CanvasHelper.DoPop(nonSettingsElements, true);
            CanvasHelper.DoPop(settingsElements, false, 0.1f, 0.05f);
        }
    }

    /// <summary>
    /// The new state is the opposite of the icon now shown, not of audioManager.soundOn, so the
    /// icons must match the setting, which PressSettingsButton ensures on opening. A click plays
    /// only when turning sound on.
    /// </summary>
    public void PressSoundButton()
    {
        bool soundOn = !soundOnImage.activeSelf;

        audioManager.soundOn = soundOn;
        
        UpdateSoundButton(soundOn);

        if (soundOn) audioManager.PlayButton(1);
    }
    
    /// <summary>
    /// Same icon-driven toggle as sound; a success haptic confirms only when turning haptics on.
    /// </summary>
    public void PressHapticButton()
    {
        bool hapticOn = !hapticOnImage.activeSelf;

        HapticFeedback.On = hapticOn;
        
        UpdateHapticButton(hapticOn);

        if (hapticOn) HapticFeedback.Success();
    }
    
    private void UpdateSoundButton(bool on)
    {
        // Update icon
        if(on)
        {
            soundOnImage.SetActive(true);
            soundOffImage.SetActive(false);
        }
        else
        {
            soundOnImage.SetActive(false);
            soundOffImage.SetActive(true);
        }
    }
    
    private void UpdateHapticButton(bool on)
    {
        // Update icon
        if(on)
        {
            hapticOnImage.SetActive(true);
            hapticOffImage.SetActive(false);
        }
        else
        {
            hapticOnImage.SetActive(false);
            hapticOffImage.SetActive(true);
        }
    }

    /// <summary>
    /// Requests an interstitial, hides the start-screen buttons and cross promo, and in the same
    /// call gives the player a shield.
    /// </summary>
    public void PressShieldButton()
    {
        AdManager.Instance.ShowInterstitialForShield();
        
        CanvasHelper.DoPop(startScreenButtonElements, false);
        
        VoodooSauce.HideCrossPromo();
        
        gameManager.player.GainShield();
    }

    /// <summary>
    /// Like ShowMessage with the enemy color but with only a fade in, so the prompt stays visible
    /// until HideContinueMessage fades it out.
    /// </summary>
    public void ShowContinueMessage()
    {
        messageText.text = "Tap to Continue...";
        
        messageText.DOKill();
        messageText.color = ColorManager.Instance.ColorForActorType(ActorType.Enemy);
        
        lastMessageColorOwner = ActorType.Enemy;

        if (messageAnimationSequence != null)
        {
            messageAnimationSequence.Kill();

            messageTextCG.alpha = 0;
        }
        
        messageAnimationSequence = DOTween.Sequence();
        
        messageAnimationSequence.Append(messageTextCG.DOFade(1, 0.1f));
    }
    
    /// <summary>
    /// Fades from the current alpha rather than resetting it, so a half-shown prompt fades out
    /// smoothly over 0.3 s.
    /// </summary>
    public void HideContinueMessage()
    {
        if (messageAnimationSequence != null) messageAnimationSequence.Kill();
        
        messageAnimationSequence = DOTween.Sequence();
        messageAnimationSequence.Append(messageTextCG.DOFade(0, 0.3f));
    }
    
    /// <summary>
    /// Opens a dialog with the current count and passes BuyExtraLife as its callback; the purchase
    /// in turn calls back RevivePack10Purchased, which plays a sound and refreshes the count label.
    /// </summary>
    public void PressExtraLifeButton()
    {
        string message = $"You have {purchaseController.extraLifeCount} extra lives.\n\nWanna buy 10 more?";
        
        dialogUI.ShowMessage(message, BuyExtraLife);
    }

    private void BuyExtraLife()
    {
        purchaseController.PurchaseRevivePack10(RevivePack10Purchased);
    }

    private void RevivePack10Purchased()
    {
        AudioManager.Instance.PlayRicherPositive(2);
        
        extraLifeCountText.text = purchaseController.extraLifeCount.ToString();
    }
    
    /// <summary>
    /// Boss intro in enemy color: 0.1 s fade in, 1.8 s hold and 0.5 s fade out, 2.4 s in all. The
    /// sequence is not stored, so a second call runs alongside the first. Three button clips play
    /// at 0, 0.1 and 0.2 s through Invoke.
    /// </summary>
    public void ShowBossMessage(string name, string title)
    {
        // Update texts
        bossNameText.text = name;
        bossTitleText.text = title;
        
        // Update color
        Color enemyColor = ColorManager.Instance.ColorForActorType(ActorType.Enemy);
        bossIcon.color = enemyColor;
        bossNameText.color = enemyColor;
        bossTitleText.color = enemyColor;

        // Animate
        Sequence sequence = DOTween.Sequence();
        
        sequence.Append(bossMessageCG.DOFade(1, 0.1f));
        sequence.AppendInterval(1.8f);
        sequence.Append(bossMessageCG.DOFade(0, 0.5f));

        CanvasHelper.DoPop(bossMessageElements, true);
        
        audioManager.PlayButton(0);
        Invoke(nameof(PlayButtonHigh), 0.1f);
        Invoke(nameof(PlayButtonHigher), 0.2f);
    }

    private void PlayButtonHigh()
    {
        audioManager.PlayButton(-1);
    }
    
    private void PlayButtonHigher()
    {
        audioManager.PlayButton(1);
    }

    public void ShowPlayerPowerUpMessage()
    {
        ShowPowerUpMessage(ActorType.Player);
    }
    
    public void ShowEnemyPowerUpMessage()
    {
        ShowPowerUpMessage(ActorType.Enemy);
    }
    
    /// <summary>
    /// The power-up banner slides toward screen center, from an offset of 350 to 270 over 1.5 s:
    /// below center for the player, above for the enemy. Its color fades to the foreground color
    /// over 0.7 s after 0.3 s, and the fade sequence holds 0.9 s, longer than the main banner.
    /// </summary>
    private void ShowPowerUpMessage(ActorType actorType)
    {
        bool isPlayerActor = (actorType == ActorType.Player);
        
        lastMessageColorOwner = actorType;

        float offsetY = 350;
        float animationOffsetY = 270;
        
        if (isPlayerActor)
        {
            powerUpMessageText.rectTransform.anchoredPosition = new Vector3(0, -offsetY);
            powerUpMessageText.rectTransform.DOLocalMoveY(-animationOffsetY, 1.5f);
        }
        else
        {
            powerUpMessageText.rectTransform.anchoredPosition = new Vector3(0, offsetY);
            powerUpMessageText.rectTransform.DOLocalMoveY(animationOffsetY, 1.5f);
        }
        
        powerUpMessageText.color = ColorManager.Instance.ColorForActorType(actorType);

        // Restarting the sequence from alpha 0 makes a new power-up banner replace a running one.
        if (powerUpMessageAnimationSequence != null)
        {
            powerUpMessageAnimationSequence.Kill();

            powerUpMessageTextCG.alpha = 0;
        }
        
        powerUpMessageAnimationSequence = DOTween.Sequence();
        
        powerUpMessageAnimationSequence.Append(powerUpMessageTextCG.DOFade(1, 0.1f));
        powerUpMessageAnimationSequence.AppendInterval(0.9f);
        powerUpMessageAnimationSequence.Append(powerUpMessageTextCG.DOFade(0, 0.5f));

        powerUpMessageText.DOColor(ColorHelper.ForegroundColor, 0.7f)
            .SetDelay(0.3f);
        
        audioManager.PlayButton(isPlayerActor ? 2 : 0);
    }
    
    /// <summary>
    /// Shared action-banner routine with the same scaled 0.1/0.5/0.5 s timing as ShowMessage; small
    /// multipliers make a quick flash, for example 0.1 gives 0.01 + 0.05 + 0.05 = 0.11 s. Only
    /// player banners fade text and icon to the foreground color; enemy banners keep the enemy
    /// color.
    /// </summary>
    private void ShowActionMessage(float durationMultiplier = 1f, ActorType actorType = ActorType.Player)
    {
        Color actorColor = ColorManager.Instance.ColorForActorType(actorType);
        
        actionMessageText.DOKill();
        actionMessageText.color = actorColor;
        
        actionMessageIcon.DOKill();
        actionMessageIcon.color = actorColor;

        if (actionMessageAnimationSequence != null)
        {
            actionMessageAnimationSequence.Kill();

            actionMessageCanvasGroup.alpha = 0;
        }
        
        actionMessageAnimationSequence = DOTween.Sequence();
        
        actionMessageAnimationSequence.Append(actionMessageCanvasGroup.DOFade(1, 0.1f * durationMultiplier));
        actionMessageAnimationSequence.AppendInterval(0.5f * durationMultiplier);
        actionMessageAnimationSequence.Append(actionMessageCanvasGroup.DOFade(0, 0.5f * durationMultiplier));

        if (actorType == ActorType.Player)
        {
            actionMessageText.DOColor(ColorHelper.ForegroundColor, 0.3f * durationMultiplier)
                .SetDelay(0.3f * durationMultiplier);
            
            actionMessageIcon.DOColor(ColorHelper.ForegroundColor, 0.3f * durationMultiplier)
                .SetDelay(0.3f * durationMultiplier);
        }
        
        audioManager.PlayButton(2);
    }
    
    public void ShowSuperCounterMessage()
    {
        actionMessageText.text = "Super\nCounter!";
        actionMessageIcon.sprite = superCounterSprite;
        
        ShowActionMessage(0.2f);
    }
    
    public void ShowDangerSenseMessage()
    {
        actionMessageText.text = "Danger\nSense!";
        actionMessageIcon.sprite = dangerSenseSprite;
        
        ShowActionMessage(0.15f);
    }

    public void ShowCheatDeathMessage()
    {
        actionMessageText.text = "Cheated Death!";
        actionMessageIcon.sprite = cheatDeathSprite;
        
        ShowActionMessage();
    }
    
    public void ShowReviveMessage()
    {
        actionMessageText.text = "Second Chance!";
        actionMessageIcon.sprite = reviveSprite;
        
        ShowActionMessage();
    }
    
    public void ShowDodgeMessage()
    {
        actionMessageText.text = "Emergency Teleportation!";
        actionMessageIcon.sprite = dodgeSprite;
        
        ShowActionMessage(0.1f);
    }

    public void ShowAimMessage()
    {
        actionMessageText.text = "Chance to Correct Aim!";
        actionMessageIcon.sprite = aimSprite;
        
        ShowActionMessage();
    }

    /// <summary>
    /// duration is used as the animation multiplier, but the three sound steps at 0.2, 0.4 and 0.6
    /// s are not scaled by it.
    /// </summary>
    public void ShowEnemyExtraLifeMessage(float duration, string message)
    {
        actionMessageText.text = message;
        actionMessageIcon.sprite = cheatDeathSprite;
        
        ShowActionMessage(duration, ActorType.Enemy);
        
        // Play sounds
        Invoke(nameof(PlayExtraLifeSound1), 0.2f);
        Invoke(nameof(PlayExtraLifeSound2), 0.4f);
        Invoke(nameof(PlayExtraLifeSound3), 0.6f);
    }

    private void PlayExtraLifeSound1()
    {
        audioManager.PlayButton(0);
        audioManager.PlayPositive(0);
    }
    
    private void PlayExtraLifeSound2()
    {
        audioManager.PlayButton(-2);
        audioManager.PlayPositive(-2);
    }
    
    private void PlayExtraLifeSound3()
    {
        audioManager.PlayButton(-1);
        audioManager.PlayPositive(-1);
    }
    
    /// <summary>
    /// Any other direction falls through to Right. The hand crosses 600 units, from -300 to 300 or
    /// the reverse, in 0.075 s, and the trail is rotated 180 degrees for right swipes so it faces
    /// the other way.
    /// </summary>
    public void ShowSwipeMessage(SwipeDirection swipeDirection, float durationMultiplier = 1f)
    {
        // Set texts
        Vector2 handStartPosition;
        Vector2 handEndPosition;

        float offsetX = 300;
        
        switch (swipeDirection)
        {
            default:
            case SwipeDirection.Right:
                swipeMessageText.text = "Swipe Right!";

                handStartPosition = new Vector2(-offsetX, 0);
                handEndPosition = new Vector2(offsetX, 0);

                swipeHandTrail.transform.rotation = Quaternion.Euler(0,0, 180);
                break;
            
            case SwipeDirection.Left:
                swipeMessageText.text = "Swipe Left!";
                
                handStartPosition = new Vector2(offsetX, 0);
                handEndPosition = new Vector2(-offsetX, 0);

                swipeHandTrail.transform.rotation = Quaternion.Euler(0,0, 0);
                break;
        }
        
        swipeHandTransform.anchoredPosition = handStartPosition;
        swipeHandTransform.DOAnchorPos(handEndPosition, 0.075f);
        
        // Set colors
        Color playerColor = ColorManager.Instance.ColorForActorType(ActorType.Player);
        // The prompt text and hand start in the player color and tween to the foreground color
        // after a scaled 0.3 s delay; the trail and trick-shot graphics start in the foreground
        // color.
        Color fgColor = ColorHelper.ForegroundColor;

        swipeMessageText.color = playerColor;
        swipeHandImage.color = playerColor;
        swipeHandTrail.color = fgColor;
        trickShotText.color = fgColor;
        trickShotImage.color = fgColor;

        // Animate
        swipeMessageText.DOColor(fgColor, 0.3f * durationMultiplier)
            .SetDelay(0.3f * durationMultiplier);
        
        swipeHandImage.DOColor(fgColor, 0.3f * durationMultiplier)
            .SetDelay(0.3f * durationMultiplier);
        
        swipeHandTrail.DOColor(fgColor, 0.3f * durationMultiplier)
            .SetDelay(0.3f * durationMultiplier);

        // A new swipe prompt cancels a running one and starts from alpha 0; fade in is 0.05 s,
        // hold 0.55 s and fade out 0.5 s, all scaled.
        if (swipeMessageAnimationSequence != null)
        {
            swipeMessageAnimationSequence.Kill();

            swipeMessageCanvasGroup.alpha = 0;
        }
        
        swipeMessageAnimationSequence = DOTween.Sequence();
        
        swipeMessageAnimationSequence.Append(swipeMessageCanvasGroup.DOFade(1, 0.05f * durationMultiplier));
        swipeMessageAnimationSequence.AppendInterval(0.55f * durationMultiplier);
        swipeMessageAnimationSequence.Append(swipeMessageCanvasGroup.DOFade(0, 0.5f * durationMultiplier));
    }

    /// <summary>
    /// Cancels the swipe prompt at once and flashes the result at quarter timing: 0.025 + 0.125 +
    /// 0.125 = 0.275 s. Success uses the player color, scales the icon from 1 to 2 and plays a
    /// charge-up effect at the current chargeLevel with 30 extra particles; failure uses the
    /// foreground color.
    /// </summary>
    public void ShowSwipeResult(bool success, string message)
    {
        const float speedMultiplier = 0.25f;
        
        // Hide swipe message
        swipeMessageAnimationSequence?.Kill();
        swipeMessageCanvasGroup.alpha = 0;
        
        // Animate result message
        swipeResultIcon.sprite = success ? swipeResultSuccessSprite : swipeResultFailSprite;
        swipeResultMessageText.text = message;
        
        Sequence swipeResultMessageAnimationSequence = DOTween.Sequence();
        
        swipeResultMessageAnimationSequence.Append(swipeResultMessageCanvasGroup.DOFade(1, 0.1f * speedMultiplier));
        swipeResultMessageAnimationSequence.AppendInterval(0.5f * speedMultiplier);
        swipeResultMessageAnimationSequence.Append(swipeResultMessageCanvasGroup.DOFade(0, 0.5f * speedMultiplier));
        
        // Update color
        Color messageColor = success ? ColorManager.Instance.ColorForActorType(ActorType.Player) : ColorHelper.ForegroundColor;
        
        swipeResultMessageText.color = messageColor;
        swipeResultIcon.color = messageColor;

        // Reset so an earlier success's scale tween does not leave the icon enlarged.
        swipeResultIcon.transform.localScale = Vector3.one;

        // Do scale animation
        if (success)
        {
            swipeResultIcon.transform.DOScale(2, 1f * speedMultiplier);
            PlaySpecialShotChargeUpEffect(chargeLevel, 30);
        }
    }

    /// <summary>
    /// charge is a fraction where 1 or more means full; each side fills to half of it, so a full
    /// charge gives 0.5 per side. Icon tweens are killed and positions restored first, so each
    /// update starts from rest.
    /// </summary>
    public void UpdateSpecialShotCharge(float charge)
    {
        const float duration = 0.15f;
        
        specialShotChargeFillLeft.DOFillAmount(charge / 2, duration).SetEase(Ease.InOutBack);
        specialShotChargeFillRight.DOFillAmount(charge / 2, duration).SetEase(Ease.InOutBack);

        specialShotChargeIconLeft.transform.DOKill();
        specialShotChargeIconRight.transform.DOKill();
        
        specialShotChargeIconLeft.rectTransform.anchoredPosition = specialShotChargeIconLeftPosition;
        specialShotChargeIconRight.rectTransform.anchoredPosition = specialShotChargeIconRightPosition;
        
        // Full charge shakes both icons in an endless loop until the next update kills it. The
        // first full update plays the effect at chargeLevel + 1; repeated full updates play
        // chargeLevel + 2 as sound only.
        if (charge >= 1f)
        {
            specialShotChargeText.text = "SPECIAL SHOT READY!";
            specialShotChargeIconLeft.transform.DOShakePosition(0.5f, 5, 20, 90)
                .SetLoops(-1);
            specialShotChargeIconRight.transform.DOShakePosition(0.5f, 5, 20, 90)
                .SetLoops(-1);
            
            specialShotFullChargeParticles.Play();

            if (hasFullCharge)
            {
                PlaySpecialShotChargeUpEffect(chargeLevel + 2, 30, true);
            }
            else
            {
                hasFullCharge = true;

                PlaySpecialShotChargeUpEffect(chargeLevel + 1, 30);
            }
        }
        else
        {
            // Below full: zero resets chargeLevel without an effect; otherwise the effect plays at
            // the current level and the level then increases, so successive partial steps use
            // rising clip numbers.
            hasFullCharge = false;
            
            if(MathHelper.IsApproximatelyZero(charge)) chargeLevel = 0;
            else
            {
                PlaySpecialShotChargeUpEffect(chargeLevel, 20);
            
                chargeLevel++;
            }
            
            specialShotChargeText.text = "SPECIAL SHOT CHARGE";
            
            specialShotFullChargeParticles.Stop();
            specialShotChargeIncreaseParticles.Play();
        }
    }
    
    public void ShowSpecialShotChargeBar()
    {
        specialShotChargeCanvasGroup.alpha = 1;
    }

    /// <summary>
    /// Clip number is level + 5 minus the upgrade's SpecialShotPeriod, capped at 16, and the burst
    /// emits (clip + 5) * 10 plus the extra count. For example level 2 with period 3 gives clip 4
    /// and 90 + 20 = 110 particles; level 20 with period 3 is capped at 16 and gives 210 + 30 = 240
    /// with 30 extra.
    /// </summary>
    private void PlaySpecialShotChargeUpEffect(int level, int additionalParticleCount, bool soundOnly = false)
    {
        int clipNo = Mathf.Min(level + 5 - gameManager.upgradeManager.SpecialShotPeriod, 16);
        
        audioManager.PlayPositive(clipNo);

        if(!soundOnly) specialShotChargeIncreaseParticles.Emit((clipNo+5) * 10 + additionalParticleCount);
    }

    /// <summary>
    /// For level 4 the labels read 4 and 5.
    /// </summary>
    public void UpdateLevelText(int level)
    {
        currentLevelText.text = level.ToString();
        nextLevelText.text = (level + 1).ToString();
    }
    
    /// <summary>
    /// Fill is completed rounds over level length: round 3 of a 5-round level gives 2 / 5 = 0.4. On
    /// round 1 the bar snaps to 0 without a tween.
    /// </summary>
    public void UpdateProgress()
    {
        int levelRoundNo = gameManager.round - 1;
        if (levelRoundNo == 0)
        {
            levelProgressFill.fillAmount = 0;
        }
        else
        {
            levelProgressFill.DOFillAmount((float) levelRoundNo / gameManager.currentLevelLength, 0.25f)
                .SetEase(Ease.InOutBack);
        }
    }

    /// <summary>
    /// Killing the running punch and resetting y to 0 keeps repeated coin updates from leaving the
    /// icon offset; the punch then moves it 20 units up over 0.2 s.
    /// </summary>
    public void UpdateCoinsText()
    {
        int coins = CoinManager.GetCoins();
        coinsText.text = coins.ToString();
        
        coinsImage.rectTransform.DOKill();
        coinsImage.rectTransform.anchoredPosition = new Vector2(coinsImage.rectTransform.anchoredPosition.x, 0);
        coinsImage.rectTransform.DOPunchPosition(Vector3.up * 20, 0.2f, 10, 1f).SetEase(Ease.InOutCirc);
    }

    /// <summary>
    /// Skin-change callback registered in Start. The main message is recolored only while it is
    /// visible, using the owner stored by the last Show call.
    /// </summary>
    public void UpdateSkin(Skin skin)
    {
        UpdatePlayerColoredGraphics();
        UpdateEnemyColoredGraphics();
        UpdateAlternateColoredGraphics();
        
        if (!MathHelper.IsApproximatelyZero(messageTextCG.alpha))
            messageText.color =
                ColorManager.Instance.ColorForActorType(lastMessageColorOwner);
        
        Color playerColor = ColorHelper.PlayerColor;

        // The bar background sits halfway between the player and background colors.
        specialShotChargeBarBG.color = Color.Lerp(playerColor, ColorHelper.BackgroundColor, 0.5f);

        // Particle colors are drawn at random from a gradient running from a light player tint
        // (80% toward foreground) at 0.3 to the alternate player color at 1; both charge particle
        // systems share it.
        Color startColor = Color.Lerp(playerColor, ColorHelper.ForegroundColor, 0.8f);
        Color endColor = ColorHelper.AlternatePlayerColor;
        
        var mixedColorGradient = new Gradient
        {
            mode = GradientMode.Blend,
            colorKeys = new[]
            {
                new GradientColorKey(startColor, 0.3f),
                new GradientColorKey(endColor, 1f),
            }
        };
        
        ParticleSystem.MinMaxGradient particleGradient = new ParticleSystem.MinMaxGradient(mixedColorGradient)
        {
            mode = ParticleSystemGradientMode.RandomColor
        };

        var chargeMainColor = specialShotFullChargeParticles.main;
        chargeMainColor.startColor = particleGradient;
        
        var increaseMainColor = specialShotChargeIncreaseParticles.main;
        increaseMainColor.startColor = particleGradient;
    }
    
    private void UpdatePlayerColoredGraphics()
    {
        Color playerColor = ColorHelper.PlayerColor;

        foreach (Graphic graphic in playerColoredGraphics)
        {
            graphic.color = playerColor;
        }
    }
    
    private void UpdateEnemyColoredGraphics()
    {
        var enemyColor = ColorHelper.EnemyColor;
        
        foreach (var graphic in enemyColoredGraphics)
        {
            graphic.color = enemyColor;
        }
    }

    
    private void UpdateAlternateColoredGraphics()
    {
        Color alternatePlayerColor = ColorHelper.AlternatePlayerColor;
        
        foreach (var graphic in alternateColoredGraphics)
        {
            graphic.color = alternatePlayerColor;
        }
    }

    /// <summary>
    /// Shows or hides every message object at once; Start calls it in test mode.
    /// </summary>
    public void UpdateMessageObjects(bool isShown)
    {
        foreach (GameObject obj in messageObjects)
        {
            obj.SetActive(isShown);
        }
    }

    public void UpdateMaxMessageObject(bool isShown)
    {
        maxMessageObject.SetActive(isShown);
    }
}
