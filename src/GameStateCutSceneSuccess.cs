/*
 * Plays the level-cleared cut scene and banks the result. OnEnter reports the win, fades the
 * music, advances and saves level progress, spawns the clear circle and black-hole effects, and
 * starts two timers polled by Update: one grows the player's mouth radius up to the configured
 * maximum, the other slows every snake. When the player's snake has stopped, StartSpeedDown
 * computes the level's coins, saves again, restores the mouth radius and switches to
 * GameStateScore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class GameStateCutSceneSuccess : FSMGameState
{
    /// <summary>
    /// Gates the deceleration; it is cleared together with speedDownTimer once the player's snake
    /// has stopped.
    /// </summary>
    private bool startSpeedDown;

    /// <summary>
    /// Kept so that StartSpeedDown can schedule the effect's destruction when the cut scene ends.
    /// </summary>
    private ParticleBlackHole particleBlackHole;

    private TimedTask2 speedDownTimer = new TimedTask2(false, 0.02f);
    /// <summary>
    /// Drives the mouth-radius growth in Update, independently of the speed-down.
    /// </summary>
    private TimedTask2 mouthMostTimer = new TimedTask2(false, 0.02f);

    public GameStateCutSceneSuccess()
    {
        stateType = GAMESTATETYPE.GameStateCutSceneSuccess;
    }

    public override void OnEnter()
    {
        //send analytics
        Analytics.CustomEvent("levelOver", new Dictionary<string, object>
        {
            {"levelID", UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID },
            {"leftTime", UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime },
            {"isSuccess", "Success" },
            {"coins", UnitySingletonPersistent<PlayerManager>.Instance.totalCoins },
        });

        //self analytics
        if (UnitySingletonPersistent<AnalyticsManager>.Instance.selfAnalytics)
        {
            // Both reports run before CalcPlayerCoins, so the coins sent do not yet include this
            // level's earnings. The time sent here is levelSuccessTime minus the time left.
            UnitySingletonPersistent<AnalyticsManager>.Instance.StartUploadLevel(
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID.ToString(),
            (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime - UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime).ToString(),
            "Success",
            UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString());
        }

        //fade out mp3
        UnitySingletonPersistent<SoundManager>.Instance.TitleFadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.CreditFadeOut(0.5f);


        //playerPrefs
        UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID++;
        //team mode
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 42 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 61)
        {
            // After the increment, IDs 42 to 61 update only teamLevelID; e.g. clearing level 41
            // makes 42 the team level. Any other ID except 62 updates singleLevelID.
            UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
        }
        //egg level
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 62)//next to 62 
        {
            // At 62, progress is recorded only while eggLevelUnlock is false; when it is true,
            // neither teamLevelID nor singleLevelID changes.
            if (!UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock)//not unlock egg
            {
                UnitySingletonPersistent<PlayerManager>.Instance.eggLevelPlayed = true;
                UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            }
        }
        //other mode
        else
        {
            UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
        }

        // Saves the advanced level before the cut scene plays; StartSpeedDown saves again once the
        // coins have been added.
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();

        //create circle
        ExtendGameObject clearCircle = UnitySingletonPersistent<GameManager>.Instance.CreateEffect("LevelClearCircle");
        // The circle takes only the head's x and y and starts at a tenth of full scale; Destroy
        // with a 10-second delay removes it with no further tracking.
        clearCircle.transform.position = new Vector2(UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position.x, UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position.y);
        clearCircle.transform.localScale = new Vector3(1f / 10, 1f / 10, 1);
        GameObject.Destroy(clearCircle.gameObject, 10.0f);
        //create effect
        particleBlackHole = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabEffectBlackHole).GetComponent<ParticleBlackHole>();
        particleBlackHole.transform.position = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position;
        particleBlackHole.PlayBlackHole();
        //play mp3
        UnitySingletonPersistent<SoundManager>.Instance.PlayLevelEnd();

        // The mouth timer starts alongside the speed-down timer, so the mouth widens while the
        // snakes slow.
        mouthMostTimer.SetActive(true);
        //all snakes go to the middle point
        AIControl playerAI = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.GetComponent<AIControl>();
        // The player's snake may lack an AIControl, so one is added before it is steered to the
        // middle.
        if (playerAI == null)
        {
            playerAI = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.gameObject.AddComponent<AIControl>();
        }
        playerAI.Enable();
        playerAI.SetAIType((int)AIType.TO_MIDDLE);


        speedDownTimer.SetActive(true);
        startSpeedDown = true;

        // Resetting to the ConfigManager speeds makes the deceleration start from the same values
        // for every snake.
        foreach (var snake in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            snake.GetComponent<AIControl>().SetAIType((int)AIType.TO_MIDDLE);
            snake.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
            snake.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
        }
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogCutSceneSuccess.SetActive(false);
    }

    /// <summary>
    /// The status bar is refreshed on every frame, not only on timer ticks.
    /// </summary>
    public override void Update()
    {
        UnitySingletonPersistent<UIManager>.Instance.RefreshStatusBar();

        if (speedDownTimer.GetActive())
        {
            speedDownTimer.AddTime();
            if (speedDownTimer.IsTimeUp())
            {
                speedDownTimer.Reset();
                StartSpeedDown();
            }
        }

        if (mouthMostTimer.GetActive())
        {
            mouthMostTimer.AddTime();
            if (mouthMostTimer.IsTimeUp())
            {
                mouthMostTimer.Reset();
                // Each tick widens the mouth by 5 until it reaches snakeMouthRadiusMost, where it
                // is clamped and the timer stops; e.g. going from 20 to a maximum of 60 takes
                // eight ticks.
                UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.mouthRadius += 5f;
                if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.mouthRadius >= UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusMost)
                {
                    UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusMost;
                    mouthMostTimer.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Lowers line speed by 0.8 and angle speed by 2.5 per tick, clamped at 0, a third of the retry
    /// cut scene's rates; e.g. a line speed of 12 needs about 15 ticks. The cut scene ends only
    /// once both speeds of the player's snake are 0.
    /// </summary>
    public void StartSpeedDown()
    {
        if (startSpeedDown)
        {
            //speed down
            foreach (var snake in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
            {
                snake.lineSpeed -= 0.80f;
                if (snake.lineSpeed <= 0)
                {
                    snake.lineSpeed = 0;
                }
                snake.angleSpeed -= 2.50f;
                if (snake.angleSpeed <= 0)
                {
                    snake.angleSpeed = 0;
                }
            }
        }
        // Coins are computed before the save so that the new totalCoins is persisted.
        if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.lineSpeed <= 0f && UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.angleSpeed <= 0f)
        {
            //calc
            CalcPlayerCoins();

            //postProcession
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            startSpeedDown = false;
            speedDownTimer.SetActive(false);
            // Puts the mouth back to its default radius, undoing the growth driven by
            // mouthMostTimer.
            UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadius;

            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateScore);


            // The delayed destroy lets the black hole outlive the switch to GameStateScore for up
            // to 10 seconds.
            GameObject.Destroy(particleBlackHole.gameObject, 10.0f);


        }
    }

    /// <summary>
    /// Splits the level's reward into parts stored on PlayerManager and adds their sum to
    /// totalCoins. Rates are 5 per second left (truncated), 3 per unit of length, 8 per pickup plus
    /// 2 per coin, 1 per candy and 15 per kill, bosses included. For example, 12.5 seconds left,
    /// length 40, 3 pickups, 10 coins, 7 candy and 2 kills give 62 + 120 + 44 + 7 + 30 = 263.
    /// </summary>
    public void CalcPlayerCoins()
    {
        float timeLeft = UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime;
        float playerLength = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength;
        // Team levels pay for the team length instead of the player's own length.
        if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
        {
            playerLength = UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength;
        }
        // These ten counters are summed and weighted equally at 8 coins each.
        int currentPowerUps = UnitySingletonPersistent<PlayerManager>.Instance.currentChangeSkin +
        UnitySingletonPersistent<PlayerManager>.Instance.currentMouthUp +
        UnitySingletonPersistent<PlayerManager>.Instance.currentSpeedUp +
        UnitySingletonPersistent<PlayerManager>.Instance.currentGrowUp +
        UnitySingletonPersistent<PlayerManager>.Instance.currentKeys +
        UnitySingletonPersistent<PlayerManager>.Instance.currentChests +
        UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds +
        UnitySingletonPersistent<PlayerManager>.Instance.currentColorDiamonds +
        UnitySingletonPersistent<PlayerManager>.Instance.currentAddTime +
        UnitySingletonPersistent<PlayerManager>.Instance.currentSpreadCandy;
        int currentPowerCandy = UnitySingletonPersistent<PlayerManager>.Instance.currentCandy;
        int currentKillSnakes = UnitySingletonPersistent<PlayerManager>.Instance.currentKill + UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;

        UnitySingletonPersistent<PlayerManager>.Instance.timeLeftCoins = (int)(timeLeft * 5f);
        UnitySingletonPersistent<PlayerManager>.Instance.lengthCoins = (int)(playerLength * 3f);
        UnitySingletonPersistent<PlayerManager>.Instance.powerUpsCoins = currentPowerUps * 8 + UnitySingletonPersistent<PlayerManager>.Instance.currentCoins * 2;
        UnitySingletonPersistent<PlayerManager>.Instance.candyCoins = currentPowerCandy;
        UnitySingletonPersistent<PlayerManager>.Instance.killSnakesCoins = currentKillSnakes * 15;
        UnitySingletonPersistent<PlayerManager>.Instance.levelCoins =
        UnitySingletonPersistent<PlayerManager>.Instance.timeLeftCoins +
        UnitySingletonPersistent<PlayerManager>.Instance.lengthCoins +
        UnitySingletonPersistent<PlayerManager>.Instance.powerUpsCoins +
        UnitySingletonPersistent<PlayerManager>.Instance.candyCoins +
        UnitySingletonPersistent<PlayerManager>.Instance.killSnakesCoins;
        // totalCoins is increased rather than replaced, so each call adds the whole levelCoins
        // again.
        UnitySingletonPersistent<PlayerManager>.Instance.totalCoins = UnitySingletonPersistent<PlayerManager>.Instance.totalCoins + UnitySingletonPersistent<PlayerManager>.Instance.levelCoins;
    }
}
