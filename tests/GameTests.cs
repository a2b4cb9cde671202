using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scene and drives it as the host does.
public class GameTests
{
    private Scene scene;

    public GameTests()
    {
        ABTestOptions.ManualAim = ABTestOptions.GoBackInsteadOfGameOver = false;
        VoodooSauce.purchasesPay = false;
        UnityEngine.Random.InitState(7);
        scene = Scene.Load();
    }

    private GameManager Game => scene.gameManager;
    private MainUI UI => scene.mainUI;
    private string Message => UI.messageText.text;

    private static void Wait(float seconds) => PlayerLoop.Step(seconds);

    private static void Hit(string first, string second) => PlayerLoop.Contact(GameObject.Find(first), GameObject.Find(second));

    private static void Finger(bool down, float x = 540) => Input.Touch(down, new Vector3(x, 480));

    private static void Hold(float seconds)
    {
        Finger(true);
        Wait(seconds);
        Finger(false);
        Wait(0.1f);
    }

    // Start screen, a tap, and the player ready to charge a serve
    private void StartPlay()
    {
        Wait(0.1f);
        Hold(0.1f);
        Wait(1);
    }

    // The player serves, the enemy catches it and counters: its ball is on the way
    private void Rally()
    {
        StartPlay();
        Hold(0.2f);
        Wait(1);
        Hit("Ball", "Enemy/LeftHand");
        Wait(0.3f);
    }

    [Fact]
    public void StartScreenThenATapStartsThePlayersTurn()
    {
        PlayerPrefs.SetInt("LevelNo", 3);
        Wait(0.1f);
        Assert.True(UI.isShowingStartScreen);
        Assert.Equal(("3", "1 / 2", "2 / 63"), (UI.currentLevelText.text, UI.skinsProgressText.text, UI.upgradesProgressText.text));

        Hold(0.1f);
        Assert.False(UI.isShowingStartScreen);
        Assert.Equal("Your\nTurn", Message);
        Assert.Same(scene.player.transform, scene.ball.transform.parent);
    }

    [Theory]
    [InlineData(1536, 2048, 5.333333f)]
    [InlineData(1080, 2340, 6.5f)]
    public void CameraFitsWideAndTallScreens(int width, int height, float size)
    {
        (Screen.width, Screen.height) = (width, height);
        Camera.main.GetComponent<CameraResizer>().ResizeCamera();
        Assert.Equal(size, Camera.main.orthographicSize, 4);
    }

    [Fact]
    public void ColourGroupsAndAlternateColours()
    {
        Assert.Equal(ColorGroup.Turquoise, new Color(0.1f, 0.8f, 0.9f).GetColorGroup());
        Assert.Equal(Color.magenta, new Color(0.9f, 0.2f, 0.7f).PrimaryColor());
        Assert.Equal(Color.blue, new Color(0.2f, 0.3f, 0.4f).PrimaryColor());
        Assert.Equal(ColorHelper.CoinColor, ColorHelper.AlternatePlayerColor);

        PlayerPrefs.SetInt("SkinIndex", 1);
        Assert.Equal(ColorHelper.AlternateCoinColor, ColorHelper.AlternatePlayerColor);
    }

    [Fact]
    public void ADragMovesThePlayerThenItSlowsToAStop()
    {
        StartPlay();
        Game.turnOwner = ActorType.Enemy;
        Game.RestartTurn();
        Finger(true);
        Wait(0.1f);
        Finger(true, 740);
        Wait(0.5f);
        Assert.InRange(scene.player.transform.position.x, 0.9f, 1.3f);

        Finger(false);
        Wait(3);
        Assert.Equal(0, scene.player.actorRigidBody.velocity.x);
    }

    [Theory]
    [InlineData(1.2f, 30, true)]
    [InlineData(0.1f, 6, false)]
    public void TheServeFliesAtTheEnemyWithItsCharge(float holdSeconds, int power, bool sureKill)
    {
        StartPlay();
        Hold(holdSeconds);
        Wait(2.5f);
        Assert.Equal(("PlayerBall", power, sureKill), (scene.ball.gameObject.tag, scene.ball.power, scene.ball.isSureKill));
        Assert.True(scene.ball.ballRigidBody.velocity.y > 0);
        Assert.Equal(sureKill ? 1 : 0, PlayerPrefs.GetInt("MaxServeCount"));
    }

    [Fact]
    public void ACaughtBallIsCounteredButASureKillIsNot()
    {
        Rally();
        Assert.Equal(("EnemyBall", 6 + 2), (scene.ball.gameObject.tag, scene.ball.power));

        Hit("Ball", "Player/RightHand");
        Wait(0.3f);
        Assert.Equal(("PlayerBall", 8 + 3), (scene.ball.gameObject.tag, scene.ball.power));

        scene.ball.isSureKill = true;
        Hit("Ball", "Enemy/LeftHand");
        Wait(0.3f);
        Assert.Equal("PlayerBall", scene.ball.gameObject.tag);
    }

    [Fact]
    public void ThePlayersCatchesChargeTheSpecialShot()
    {
        PlayerPrefs.SetInt("LevelNo", 12);
        Rally();
        for (int catches = 1; catches <= 5; catches++)
        {
            Hit("Ball", "Player/LeftHand");
            Wait(0.3f);
            Assert.Equal(catches < 5 ? "SPECIAL SHOT CHARGE" : "SPECIAL SHOT READY!", UI.specialShotChargeText.text);
            Assert.Equal(catches / 5f / 2, UI.specialShotChargeFillLeft.fillAmount, 3);
            Hit("Ball", "Enemy/LeftHand");
            Wait(0.3f);
        }
    }

    [Fact]
    public void UpgradedHandsGrowAndNoneHidesTheHand()
    {
        PlayerPrefs.SetInt("LevelNo", 10);
        ABTestOptions.ManualAim = true;
        Wait(0.1f);
        Hand left = scene.player.leftHand;
        left.StopIdleAnim();
        Assert.Equal(0.95f, left.transform.localScale.x, 3);
        Assert.Equal(0.7f, left.handCollider.radius, 3);
        Assert.Equal(0.5f, scene.player.rightHand.handCollider.radius, 3);
        Assert.Equal(0.4f, scene.enemy.leftHand.handCollider.radius, 3);

        left.handSize = HandSize.None;
        left.ResetHand();
        Assert.False(left.handCollider.enabled || left.spriteRenderer.enabled);
    }

    [Fact]
    public void TheDodgeTeleportsThePlayerInSlowMotion()
    {
        Rally();
        scene.ball.willBeDodged = true;
        Hit("Ball", "Player");
        Wait(0.1f);
        Assert.True(scene.player.isAlive);
        Assert.Equal(-1.5f, scene.player.transform.position.x, 3);
        Assert.Equal("Emergency Teleportation!", UI.actionMessageText.text);
        Assert.InRange(Time.timeScale, 0.04f, 0.06f);

        Wait(2);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheShieldThrowsTheBallBack()
    {
        Rally();
        UI.PressShieldButton();
        Hit("Ball", "Player");
        Assert.Equal(("PlayerBall", 30, true, false), (scene.ball.gameObject.tag, scene.ball.power, scene.ball.isSureKill, scene.player.hasShield));
        Assert.True(scene.player.isAlive);
    }

    [Fact]
    public void CheatingDeathGivesTheEnemyTheTurn()
    {
        Rally();
        TestManager.Instance.testCheatDeath = true;
        Hit("Ball", "Player");
        Assert.Equal("Cheated Death!", UI.actionMessageText.text);

        Wait(2.5f);
        Assert.True(scene.player.isAlive);
        Assert.Equal("Opponent's\nTurn", Message);
    }

    [Theory]
    [InlineData(true, "Opponent's\nTurn")]
    [InlineData(false, "GAME\nOVER")]
    public void AfterTheFirstRoundARevivalIsOffered(bool revive, string message)
    {
        Rally();
        Game.round = 2;
        TestManager.Instance.testRewardedAds = true;
        Hit("Ball", "Player");
        Assert.True(Game.reviveUI.canvasGroup.interactable);

        if (revive) Game.reviveUI.PressReviveButton();
        else Game.reviveUI.PressNoThanksButton();
        Wait(1.2f);
        Assert.Equal(message, Message);
        Assert.Equal(revive, scene.player.isAlive);
    }

    [Fact]
    public void WithoutAdsThePlayerGoesBackARound()
    {
        ABTestOptions.GoBackInsteadOfGameOver = true;
        Rally();
        Game.round = 3;
        Hit("Ball", "Player");
        Assert.Equal(2, Game.round);

        Wait(2);
        Assert.True(scene.player.isAlive);
        Assert.Equal("Your\nTurn", Message);
    }

    [Fact]
    public void AHitInTheFirstRoundIsGameOver()
    {
        Rally();
        Hit("Ball", "Player");
        Wait(0.2f);
        Assert.Equal("GAME\nOVER", Message);
        Assert.False(scene.player.isAlive);

        Wait(2);
        Assert.True(UI.isShowingStartScreen);
        Assert.Equal(1, Game.round);
    }

    [Fact]
    public void HittingTheEnemyWinsTheRoundAndTheLevel()
    {
        StartPlay();
        Hold(0.2f);
        Wait(1);
        Hit("Ball", "Enemy");
        Assert.Contains(Message, new[] { "Ace!", "No Chance at All!", "Untouchable!", "Shut Down!", "Unstoppable!", "Can't Touch This" });
        Assert.False(scene.enemy.isAlive);
        Wait(0.5f);
        Assert.Equal(0.2f, UI.levelProgressFill.fillAmount, 3);

        Game.round = 5;
        Wait(1.5f);
        Rally();
        Hit("Ball", "Player/LeftHand");
        Wait(0.3f);
        Hit("Ball", "Enemy");
        Assert.Contains(Message, new[] { "On a Roll!", "Master of\nDestruction!", "Invincible!", "Unrivaled!", "Break Them All!", "Undefeated!" });
        Assert.Equal((1, "2"), (Game.round, UI.currentLevelText.text));
    }

    [Fact]
    public void ASpecialShotChargeUpFallsToBeCollectedOrMissed()
    {
        PlayerPrefs.SetInt("LevelNo", 12);
        Rally();
        scene.player.chanceToDropSuperShotChargeUp = 1;
        Hit("Ball", "Player/LeftHand");
        Wait(0.5f);
        GameObject chargeUp = GameObject.Find("SpecialShotChargeUp(Clone)");
        Assert.True(chargeUp.transform.position.y < scene.enemy.transform.position.y - 0.5f);

        Hit("SpecialShotChargeUp(Clone)", "Player");
        Wait(0.3f);
        Assert.Equal(2 / 5f / 2, UI.specialShotChargeFillLeft.fillAmount, 3);
        Wait(0.3f);
        Assert.Null(GameObject.Find("SpecialShotChargeUp(Clone)"));

        Hit("Ball", "Enemy/LeftHand");
        Wait(0.3f);
        Hit("Ball", "Player/LeftHand");
        Wait(0.3f);
        Hit("SpecialShotChargeUp(Clone)", "PlayerWall");
        Wait(0.3f);
        Assert.Equal(3 / 5f / 2, UI.specialShotChargeFillLeft.fillAmount, 3);
    }

    [Fact]
    public void TutorialTargetsAreLearnedThenComplete()
    {
        Wait(0.1f);
        Hit("Player", "TutorialTarget1");
        Assert.Equal("Yep!", Message);
        Hit("Player", "TutorialTarget2");
        Assert.Equal("Tutorial\nComplete!", Message);
        Wait(1.1f);
        Assert.Null(GameObject.Find("TutorialTarget1"));
    }

    [Fact]
    public void StartScreenButtons()
    {
        TestManager.Instance.isInTestMode = true;
        Wait(0.1f);
        UI.PressSettingsButton();
        Assert.True(UI.soundOnImage.activeSelf && UI.hapticOnImage.activeSelf);
        UI.PressSoundButton();
        UI.PressHapticButton();
        Assert.False(UI.audioManager.soundOn || HapticFeedback.On || UI.soundOnImage.activeSelf);

        UI.PressExtraLifeButton();
        Assert.StartsWith("You have 0 extra lives.", UI.dialogUI.messageText.text);
        UI.dialogUI.PressYesButton();
        Assert.Equal(0, UI.purchaseController.extraLifeCount);
        VoodooSauce.purchasesPay = true;
        UI.PressExtraLifeButton();
        UI.dialogUI.PressYesButton();
        Assert.Equal(("10", false), (UI.extraLifeCountText.text, UI.dialogUI.canvasGroup.interactable));

        UI.PressShieldButton();
        Assert.True(scene.player.hasShield);
        Assert.True(UI.adminMenuButton.activeSelf);
        UI.PressAdminMenuButton();
        Assert.True(UI.adminUI.canvasGroup.interactable);
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        StartPlay();
        UI.PressPauseButton();
        float time = Time.time;
        Wait(1);
        Assert.Equal(time, Time.time);
        Assert.True(UI.pauseUI.canvasGroup.interactable);

        UI.pauseUI.PressResumeButton();
        Wait(1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Time.time > time);
    }

    [Fact]
    public void ASkinDressesThePlayer()
    {
        Wait(0.1f);
        Skin skin = Game.skinManager.AllSkins[1];
        PlayerPrefs.SetInt("SkinIndex", 1);
        scene.player.UpdateSkin(skin);
        Assert.Same(skin.bodySprite, scene.player.actorBody.sprite);
        Assert.Equal((Color.yellow, Color.yellow), (scene.player.actorBody.color, scene.player.leftHand.spriteRenderer.color));
        Assert.Equal((2, 1), (scene.player.actorFace.sortingOrder, scene.player.actorFaceAccent.sortingOrder));
        Assert.Equal(1.5f, scene.player.leftHand.idleAnimationPeriod);
    }

    [Fact]
    public void MessagesByRoundInOrderAndInTheActorsColour()
    {
        Wait(0.1f);
        UI.ShowMookWinMessage(1);
        Assert.Contains(Message, new[] { "Crushed!", "Destroyed!", "Shattered!", "Smashed!", "Fractured!", "Broken!", "Wrecked!" });
        UI.ShowMookWinMessage(3);
        Assert.Contains(Message, new[] { "Deleted!", "Smashed Into\nPieces!", "Devastated!", "Demolished!", "Wrecked Hard!", "Pulverized!" });

        UI.ShowCoinRainMessage();
        UI.ShowCoinRainMessage();
        Assert.Equal("Rain of Coins!", Message);

        UI.ShowBossMessage("Brute", "The Wall");
        Assert.Equal(ColorHelper.EnemyColor, UI.bossNameText.color);
        UI.ShowEnemyExtraLifeMessage(1, "Extra Life!");
        Assert.Equal(ColorHelper.EnemyColor, UI.actionMessageText.color);
    }
}
