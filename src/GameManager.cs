/*
 * Runs the round loop. Start shows the start screen, and the first tap on it hands the turn to the
 * player. RestartTurn resets or respawns both actors and starts the turn owner's attack. WinRound
 * advances the round, and past currentLevelLength it raises the persisted LevelNo and starts again
 * at round 1. LoseRound goes back to round 1 and the start screen. Delayed steps are scheduled by
 * method name with Invoke, so RestartTurn and ShowStartScreen must keep their names.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public MainUI mainUI;
    public ReviveUI reviveUI;
    public Player player;
    public Enemy enemy;
    public SkinManager skinManager;
    public UpgradeManager upgradeManager;
    public AchievementManager achievementManager;
    public SpecialShotChargeUp specialShotChargeUpPrefab;

    [System.NonSerialized] public int round = 1;
    [System.NonSerialized] public int currentLevelLength = 5;
    [System.NonSerialized] public int playerRoundBonusPower = 0;
    [System.NonSerialized] public ActorType turnOwner = ActorType.Player;

    private int specialShotChargeCount = 0;
    private SpecialShotChargeUp fallingChargeUp;

    public int LevelNo
    {
        get { return PersistenceHelper.GetInt(PersistenceKey.LevelNo, 1); }
        private set { PersistenceHelper.SetInt(PersistenceKey.LevelNo, value); }
    }

    private void Start()
    {
        mainUI.UpdateLevelText(LevelNo);
        mainUI.UpdateProgress();
        mainUI.ShowStartScreen();
    }

    private void Update()
    {
        if (mainUI.isShowingStartScreen && Input.GetMouseButtonDown(0))
        {
            mainUI.HideStartScreen();
            mainUI.ShowTopBar();

            turnOwner = ActorType.Player;

            RestartTurn();
        }
    }

    public void RestartTurn()
    {
        // The player's bonus grows with the round: round 1 gives 0 and round 3 gives 2.
        playerRoundBonusPower = round - 1;

        foreach (Actor actor in new Actor[] { player, enemy })
        {
            // A living actor is only reset, while a dead one is respawned first.
            if (actor.isAlive)
            {
                actor.ResetActor();
            }
            else
            {
                actor.Respawn();
            }
        }

        mainUI.ShowTurnMessage(turnOwner);

        if (turnOwner == ActorType.Player)
        {
            player.BeginAttack();
        }
        else
        {
            enemy.BeginAttack();
        }
    }

    public void WinRound()
    {
        // enemy.ball is the same ball both actors share.
        if (enemy.ball.isAceShot)
        {
            mainUI.ShowAceMessage();
        }
        else
        {
            mainUI.ShowMookWinMessage(round);
        }

        round++;

        // For example, with a level length of 5, winning round 5 makes round 6, so the level rises
        // and round returns to 1.
        if (round > currentLevelLength)
        {
            // LevelNo is persisted, so it survives restarts, while round lives only in memory.
            LevelNo++;

            mainUI.UpdateLevelText(LevelNo);

            if (upgradeManager.CanThrowSpecialShots)
            {
                mainUI.ShowSpecialShotChargeBar();
            }

            round = 1;
        }

        mainUI.UpdateProgress();

        // After a win, the player always takes the next turn.
        turnOwner = ActorType.Player;

        Invoke("RestartTurn", 1.5f);
    }

    public void LoseRound()
    {
        mainUI.ShowLoseMessage();

        round = 1;

        mainUI.UpdateProgress();

        Invoke("ShowStartScreen", 1.5f);
    }

    private void ShowStartScreen()
    {
        mainUI.ShowStartScreen();
    }

    public void MovePlayerDown()
    {
        // The round never drops below 1, so round 1 stays 1.
        round = Mathf.Max(round - 1, 1);

        mainUI.UpdateProgress();

        Invoke("RestartTurn", 1.5f);
    }

    public void PauseGame()
    {
        // A time scale of 0 freezes scaled time, including the delays of pending Invoke calls.
        Time.timeScale = 0;
    }

    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    public void IncreaseSpecialShotCharge()
    {
        if (!upgradeManager.CanThrowSpecialShots)
        {
            return;
        }

        AddSpecialShotCharge();

        // At most one charge-up falls at a time: a new one may spawn only while none is tracked,
        // with probability chanceToDropSuperShotChargeUp. Collecting or missing it clears the
        // slot.
        if (fallingChargeUp == null && Random.value < player.chanceToDropSuperShotChargeUp)
        {
            fallingChargeUp = Instantiate(specialShotChargeUpPrefab, enemy.transform.position, Quaternion.identity);
            fallingChargeUp.gameManager = this;
            fallingChargeUp.isMobile = true;
        }
    }

    public void CollectSpecialShotChargeUp()
    {
        AddSpecialShotCharge();

        fallingChargeUp = null;
    }

    public void MissSpecialShotChargeUp()
    {
        fallingChargeUp = null;
    }

    public void ResetSpecialShotCharge()
    {
        specialShotChargeCount = 0;

        mainUI.UpdateSpecialShotCharge(0);
    }

    private void AddSpecialShotCharge()
    {
        specialShotChargeCount++;

        // The cast avoids integer division. For example, 3 charges with a SpecialShotPeriod of 5
        // show 0.6; the count keeps rising past the period, but the bar stays at 1.
        mainUI.UpdateSpecialShotCharge(Mathf.Min((float)specialShotChargeCount / upgradeManager.SpecialShotPeriod, 1));
    }
}
