/*
 * Steers a snake away from nearby snakes and hands control back once the way is clear. Every 0.3
 * seconds Action first checks for an escape. Then, while a threatening enemy stays near, it widens
 * its fear radius, uses that as the avoidance check radius and speeds up. Steering and the return
 * to the around or wander state happen only when a wander state is registered. Speed changes on
 * entry and exit apply only while the game is in the play-level state.
 */
using UnityEngine;

/// <summary>
/// 躲避状态. isHighSpeed: 是否高速躲避.
/// </summary>
public class FSMStateAvoidance : FSMState
{
    private SnakeHead snakeHead;
    private TimedTask2 timeAITask = new TimedTask2(true, 0.3f);
    /// <summary>
    /// Starts at 150 but is overwritten with the growing fear radius and is not reset on entry, so
    /// it carries its last value into later visits.
    /// </summary>
    private float avoidanceCheckRadius = 150f;
    private float fearRadius = 100f;        // 恐惧半径,就是靠近蛇头身体的多远的距离时,会让蛇躲避
    private float fearRadiusDelta = 2f;     // 恐惧半径每次增加的量
    private float escapeEnclosedDegree = 135f;

    // 低速躲避
    private bool isHighSpeed = false;

    /// <summary>
    /// 躲避.
    /// </summary>
    /// <param name="_snakeHead">蛇头.</param>
    public FSMStateAvoidance(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateAvoidance;
        snakeHead = _snakeHead;
        fearRadius = 100f;
    }
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    public void SetHighSpeed(bool _isHighSpeed)
    {
        isHighSpeed = _isHighSpeed;
    }
    public void SetFearRadiusDelta(float _delta)
    {
        fearRadiusDelta = _delta;
    }
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }

    public override void OnEnter()
    {
        // Reset on each entry so the growth starts over from 100.
        fearRadius = 100f;
        // 如果是机器蛇加速
        if ((UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel) && isHighSpeed && snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
        }
        
    }
    public override void OnExit()
    {
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;
        }
    }

    //加速
    public void HighSpeed(SnakeHead _snakeHead)
    {
        if (_snakeHead.bodyList.Count > 5)
        {
            // 音效
            if (_snakeHead.lineSpeed == ConfigManager.Instance.lineSpeed)
                UnitySingletonPersistent<SoundManager>.Instance.PlaySnakeEnclosedNo(_snakeHead.transform.position);
            // The sound plays only when the head was still at normal speed, so repeated calls
            // while boosted stay silent.
            _snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            _snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
        }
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
        // ---- 调试 逃亡 -----
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead enemy = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref enemy, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, enemy, escapeEnclosedDegree))
                {
                    // No return follows, so the around or wander switch below can replace this
                    // change in the same tick.
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }

        SnakeHead nearestEnemy = null;
        // With a delta of 2 the radius goes 102, 104, 106 on successive threatened ticks, and the
        // check radius follows it, so the first growth drops it below its 150 default.
        if (SensorSystem.CheckEscape(_snakeHead, ref nearestEnemy, 3)&&SensorSystem.IsNeedEscape(_snakeHead,nearestEnemy,360f))
        {
            fearRadius += fearRadiusDelta;
            SetAvoidanceCheckRadius(fearRadius);
            HighSpeed(_snakeHead);
        }

        // 可能躲避过程中, 开始溜达了
        if (fsmSys.HasState(STATETYPE.StateWander))
        {
            Vector3 worldDir = Vector3.zero;
            // Keeps moving along the offset while something is in range; once nothing is, switches
            // to circling if that state is registered, otherwise to wandering.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref worldDir, avoidanceCheckRadius, null))
            {
                _snakeHead.destination = _snakeHead.transform.position + worldDir;
            }
            else
            {
                if (fsmSys.HasState(STATETYPE.StateAround))
                {
                    fsmSys.ChangeState(STATETYPE.StateAround);
                }
                else
                {
                    fsmSys.ChangeState(STATETYPE.StateWander);
                }
                
            }
        }
        
    }
}
