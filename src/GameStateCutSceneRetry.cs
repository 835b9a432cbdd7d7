/*
 * Plays the failure cut scene when a level is lost. OnEnter reports the result, fades the music,
 * steers every snake toward the middle and starts the speed-down timer. Update polls three timers
 * that run as a chain of phases. StartSpeedDown slows all snakes until the player's snake has
 * stopped, then turns on the body-close phase. BodyCloseEffect pulls each body segment onto the
 * head and, once none moves, explodes it and turns on the bomb phase, where BodyBombEffect
 * scatters head and segments for 30 ticks before switching to GameStateRetry. Each phase turns off
 * its own timer as it turns on the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class GameStateCutSceneRetry : FSMGameState
{
    /// <summary>
    /// Gates the deceleration in StartSpeedDown; it is cleared together with speedDownTimer once
    /// the player's snake has stopped.
    /// </summary>
    private bool startSpeedDown;


    /// <summary>
    /// Counts BodyBombEffect ticks since InitBombData reset it to 0; the state ends on tick 30.
    /// </summary>
    private int bombTick;

    /// <summary>
    /// All three timers are polled in Update, and each is switched on by the phase before it:
    /// OnEnter, StartSpeedDown, then BodyCloseEffect.
    /// </summary>
    private TimedTask2 speedDownTimer = new TimedTask2(false, 0.02f);
    private TimedTask2 bodyCloseEffectTimer = new TimedTask2(false, 0.02f);
    private TimedTask2 bodyBombEffectTimer = new TimedTask2(false, 0.02f);

    public GameStateCutSceneRetry()
    {
        stateType = GAMESTATETYPE.GameStateCutSceneRetry;
    }

    public override void OnEnter()
    {
        //send analytics
        Analytics.CustomEvent("levelOver", new Dictionary<string, object>
        {
            {"levelID", UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID },
            {"leftTime", UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime },
            {"isSuccess", "Fail" },
            {"coins", UnitySingletonPersistent<PlayerManager>.Instance.totalCoins },
        });

        //self analytics
        if (UnitySingletonPersistent<AnalyticsManager>.Instance.selfAnalytics)
        {
            // The uploaded time is levelSuccessTime minus the time left, e.g. 180 − 30 is sent as
            // "150", while the Unity Analytics event above sends the time left itself.
            UnitySingletonPersistent<AnalyticsManager>.Instance.StartUploadLevel(
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID.ToString(),
            (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime - UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime).ToString(),
            "Fail",
            UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString());
        }

        //fade out mp3
        UnitySingletonPersistent<SoundManager>.Instance.TitleFadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.CreditFadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.PlayTimeUp();

        //all snakes go to the middle point
        AIControl playerAI = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.GetComponent<AIControl>();
        // The player's snake may lack an AIControl, so one is added before it is enabled.
        if (playerAI == null)
        {
            playerAI = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.gameObject.AddComponent<AIControl>();
        }
        // From here the player's snake is steered by the AI with type TO_MIDDLE, like the other
        // snakes in the loop below.
        playerAI.Enable();
        playerAI.SetAIType((int)AIType.TO_MIDDLE);

        // Arms the first phase; StartSpeedDown changes speeds only while startSpeedDown is also
        // true.
        speedDownTimer.SetActive(true);
        startSpeedDown = true;

        // Speeds are reset to the ConfigManager values, so the deceleration always starts from the
        // same speeds rather than whatever each snake had.
        foreach (var snake in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            snake.GetComponent<AIControl>().SetAIType((int)AIType.TO_MIDDLE);
            snake.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
            snake.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
        }
    }

    /// <summary>
    /// Hides the retry dialog when the state machine leaves this state.
    /// </summary>
    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogCutSceneRetry.SetActive(false);
    }

    /// <summary>
    /// Each timer follows one pattern: while active, add time, and when its period is up, reset it
    /// and run one step of its phase. A timer switched on by an earlier block already adds time in
    /// this same call, because its check comes later.
    /// </summary>
    public override void Update()
    {
        if (speedDownTimer.GetActive())
        {
            speedDownTimer.AddTime();
            if (speedDownTimer.IsTimeUp())
            {
                speedDownTimer.Reset();
                StartSpeedDown();
            }
        }
        if (bodyCloseEffectTimer.GetActive())
        {
            bodyCloseEffectTimer.AddTime();
            if (bodyCloseEffectTimer.IsTimeUp())
            {
                bodyCloseEffectTimer.Reset();
                BodyCloseEffect();
            }
        }
        if (bodyBombEffectTimer.GetActive())
        {
            bodyBombEffectTimer.AddTime();
            if (bodyBombEffectTimer.IsTimeUp())
            {
                bodyBombEffectTimer.Reset();
                BodyBombEffect();
            }
        }
    }

    /// <summary>
    /// Lowers line speed by 2.4 and angle speed by 7.5 per tick, clamped at 0; e.g. a line speed of
    /// 12 reaches 0 after about five ticks. The phase ends only when both speeds of the player's
    /// snake are 0, whatever the other snakes are doing.
    /// </summary>
    public void StartSpeedDown()
    {
        if (startSpeedDown)
        {
            //speed Down
            foreach (var snake in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
            {
                snake.lineSpeed -= 2.40f;
                if (snake.lineSpeed <= 0)
                {
                    snake.lineSpeed = 0;
                }
                snake.angleSpeed -= 7.50f;
                if (snake.angleSpeed <= 0)
                {
                    snake.angleSpeed = 0;
                }
            }
        }
        if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.lineSpeed <= 0f && UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.angleSpeed <= 0f)
        {
            startSpeedDown = false;
            speedDownTimer.SetActive(false);
            // Hands over to BodyCloseEffect and marks the player's snake with isStop.
            bodyCloseEffectTimer.SetActive(true);

            UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.isStop = true;
        }
    }

    /// <summary>
    /// Moves every body segment toward the head's current position by a fixed step per tick; e.g.
    /// with a timer duration of 0.02, 3000 × 0.02 = 60 units per tick. MoveTowards never
    /// overshoots, so each segment lands on the head and then stops counting as moved.
    /// </summary>
    public void BodyCloseEffect()
    {
        float lineSpeed = 3000f;

        //snakemove
        float stepLength = lineSpeed * bodyCloseEffectTimer.GetDuration();
        Vector3 dest = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position;
        // anyBodyMoved stays false only when every segment already sits on the head; an empty
        // bodyList therefore goes straight to the explosion.
        bool anyBodyMoved = false;

        //burn to head
        foreach (var body in UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bodyList)
        {
            if (body.transform.position != dest)
            {
                body.transform.position = Vector3.MoveTowards(body.transform.position, dest, stepLength);
                anyBodyMoved = true;
            }
        }

        if (!anyBodyMoved)
        {
            // Closing is done. InitBombData has to run before the first BodyBombEffect tick so
            // that every part has a speed and a destination.
            bodyCloseEffectTimer.SetActive(false);
            bodyBombEffectTimer.SetActive(true);

            ParticleExplosion explode = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabEffectParticleExplosion).GetComponent<ParticleExplosion>();
            explode.transform.position = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position;
            explode.PlayExplode();
            UnitySingletonPersistent<SoundManager>.Instance.PlayRetryBomb();

            InitBombData();

            // With player set to null, the camera's CameraLookat no longer refers to the player's
            // snake while its parts scatter.
            CameraLookat cameraFollow = Camera.main.GetComponent<CameraLookat>();
            cameraFollow.player = null;
        }
    }

    /// <summary>
    /// Moves the head and each segment toward its own random bombDest at its own bombSpeed, then
    /// lowers every speed by 20 per tick with a floor of 100. For example, a part starting at 1000
    /// moves at 1000, 980, and so on down to 420 over the 30 ticks.
    /// </summary>
    public void BodyBombEffect()
    {
        float lineSpeed = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombSpeed;
        //snakemove
        float stepLength = lineSpeed * bodyBombEffectTimer.GetDuration();

        //head move
        Vector3 dest = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombDest;
        if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position != dest)
        {
            UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position = Vector3.MoveTowards(UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position, dest, stepLength);
        }

        foreach (var body in UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bodyList)
        {
            stepLength = body.bombSpeed * bodyBombEffectTimer.GetDuration();
            dest = body.bombDest;
            if (body.transform.position != dest)
            {
                body.transform.position = Vector3.MoveTowards(body.transform.position, dest, stepLength);
            }
        }

        //speed down
        UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombSpeed -= 20f;
        if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombSpeed < 100f)
        {
            UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombSpeed = 100f;
        }
        foreach (var body in UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bodyList)
        {
            body.bombSpeed -= 20f;
            if (body.bombSpeed < 100f)
            {
                body.bombSpeed = 100f;
            }
        }

        //process
        bombTick++;
        // Exactly 30 ticks after InitBombData reset the counter, the timer stops and the state
        // machine moves to GameStateRetry; testing with == is enough because the timer is turned
        // off on that tick.
        if (bombTick == 30)
        {
            bodyBombEffectTimer.SetActive(false);

            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateRetry);
        }
    }

    /// <summary>
    /// Gives the head and every segment a random speed from 800 to 1400 and a random destination
    /// within 4000 units of the head. Resetting bombTick here restarts the 30-tick countdown.
    /// </summary>
    public void InitBombData()
    {
        bombTick = 0;

        //boom
        UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombSpeed = UnityEngine.Random.Range(800f, 1400f); ;
        // The offset comes from Random.insideUnitCircle, a 2D point, scaled to a 4000 radius
        // around the head.
        UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bombDest = UnityEngine.Random.insideUnitCircle * 4000f + UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position.ToVector2();
        foreach (var body in UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bodyList)
        {
            body.bombSpeed = UnityEngine.Random.Range(800f, 1400f);
            // Each segment's destination is centred on the head rather than on the segment, since
            // all segments were already pulled onto the head.
            body.bombDest = UnityEngine.Random.insideUnitCircle * 4000f + UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.transform.position.ToVector2();
        }
    }
}
