/*
 * Sends a snake to a large piece of food in view and decides every 0.3 seconds whether to keep
 * competing for it. When a wander state is registered, Action retargets the food and drops back to
 * wandering once none is in view. It then checks power-ups, revenge, escape and avoidance in that
 * order, so the last success decides the state. Computer-controlled snakes with more than five
 * segments speed up on entry, and every non-player snake gets normal speed back on exit. For
 * players, speed is left untouched.
 */
using UnityEngine;

/// <summary>
/// 竞争食物.
/// </summary>
public class FSMStateCompeteEat : FSMState
{
    private SnakeHead snakeHead;
    private TimedTask2 timeAITask = new TimedTask2(true, 0.3f);
    private float competeEatView = 100f;
    private float avoidanceCheckRadius = 150f;
    private float powerUpSnakeView = 300f;
    private float escapeEnclosedDegree = 135f;
    /// <summary>
    /// Fixed at construction; it gates both speed changes.
    /// </summary>
    private bool isPlayer;

    public FSMStateCompeteEat(SnakeHead _snakeHead, bool _isPlayer)
    {
        stateType = STATETYPE.StateCompeteEat;
        snakeHead = _snakeHead;
        isPlayer = _isPlayer;
    }

    public void SetCompeteEatView(float _view)
    {
        competeEatView = _view;
    }
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    public void SetPowerUpSnakeView(float _view)
    {
        powerUpSnakeView = _view;
    }
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    /// <param name="_snakeHead">蛇头.</param>
    public override void Update(SnakeHead _snakeHead)
    {
        if (timeAITask.GetActive())
        {
            timeAITask.AddTime();
            if (timeAITask.IsTimeUp())
            {
                timeAITask.Reset();
                Action(_snakeHead);
            }
        }
    }

    /// <summary>
    /// 响应.
    /// </summary>
    /// <param name="_snakeHead">蛇头.</param>
    public void Action(SnakeHead _snakeHead)
    {
        // ---- 调试 竞争 -----
        if (fsmSys.HasState(STATETYPE.StateWander))
        {
            Vector3 foodWorldPosition = Vector3.zero;
            // Runs again on every tick, so the destination follows whichever large food
            // LookForLargeFood reports within competeEatView.
            if (SensorSystem.LookForLargeFood(_snakeHead, ref foodWorldPosition, competeEatView))
            {
                _snakeHead.destination = foodWorldPosition;
            }
            else
            {
                fsmSys.ChangeState(STATETYPE.StateWander);
            }
        }

        // ---- 可能进入追逐道具状态 ----
        if (fsmSys.HasState(STATETYPE.StatePursuitPowerUps))
        {
            PowerUps powerUps = null;
            // Uses the same 7 second cooldown after fsmSys.powerUpGiveUpTime as the other states.
            if (SensorSystem.LookForPowerUps(_snakeHead, ref powerUps, powerUpSnakeView) && Time.time - fsmSys.powerUpGiveUpTime > 7f)
            {
                fsmSys.ChangeState(STATETYPE.StatePursuitPowerUps);
                (fsmSys.CurrentState as FSMStatePursuitPowerUps).SetPowerUp(powerUps);
            }
        }

        // ---- 调试 复仇 -----
        if (fsmSys.HasState(STATETYPE.StateRevenge))
        {
            Vector3 worldPosition = Vector3.zero;
            // Revenge uses a fixed range of 640.
            if (SensorSystem.CheckRevenge(_snakeHead, ref worldPosition, 640f))
            {
                _snakeHead.destination = worldPosition;
                fsmSys.ChangeState(STATETYPE.StateRevenge);
            }
        }

        // ---- 检测进入逃亡状态 ----
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead enemy = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref enemy, 3))
            {
                // escapeEnclosedDegree, settable per snake, is the angle IsNeedEscape is asked to
                // test.
                if (SensorSystem.IsNeedEscape(_snakeHead, enemy, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 worldDir = Vector3.zero;
            // This is the last check, so a hit here overrides any switch made above in this tick.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref worldDir, avoidanceCheckRadius, null))
            {
                _snakeHead.destination = _snakeHead.transform.position + worldDir;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }

    public override void OnEnter()
    {

        // The count must be above five, so a five-segment snake keeps normal speed.
        if (!isPlayer && snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
        }
    }

    public override void OnExit()
    {
        if (!isPlayer)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;
        }
    }


}
