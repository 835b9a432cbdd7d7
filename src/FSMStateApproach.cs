/*
 * Steers a snake head toward a target found by SensorSystem.CheckApproach while watching for
 * reasons to switch to another behavior. On entry it raises line and angle speed for snakes with
 * more than five body segments, and on exit it puts the normal speeds back. Update advances a
 * half-second timer, and each time the timer runs out Action runs a fixed series of sensor checks
 * against the inherited fsmSys. The checks run in order and none of them returns early. When
 * several succeed in one tick, the last ChangeState wins, so avoidance, checked last, takes
 * priority.
 */
using UnityEngine;

public  class FSMStateApproach : FSMState
{
    private SnakeHead snakeHead;
    /// <summary>
    /// Created active with a 0.5 second duration; Update drives it, and Action runs each time it
    /// runs out.
    /// </summary>
    private TimedTask2 aiTaskTimer = new TimedTask2(true, 0.5f);
    private float competeEatView = 100f;
    private float avoidanceCheckRadius = 80f;
    private float powerUpSnakeView = 300f;
    private float escapeEnclosedDegree = 135f;
    private float approachDistance = 120f;

    public FSMStateApproach(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateApproach;
        snakeHead = _snakeHead;
    }

    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    public void SetCompeteEatView(float _view)
    {
        competeEatView = _view;
    }
    public void SetPowerUpSnakeView(float _view)
    {
        powerUpSnakeView = _view;
    }
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }
    public void SetApproachDistance(float _distance)
    {
        approachDistance = _distance;
    }

    public override void OnEnter()
    {
        if (snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
        }
    }
    public override void OnExit()
    {
        snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
        snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    /// <param name="_snakeHead">蛇头.</param>
    public override void Update(SnakeHead _snakeHead)
    {
        if (aiTaskTimer.GetActive())
        {
            aiTaskTimer.AddTime();
            if (aiTaskTimer.IsTimeUp())
            {
                // Resetting before Action makes the next interval start from this tick even when
                // Action switches state.
                aiTaskTimer.Reset();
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
        // Approach depends on an eat state to fall back to. While CheckApproach finds a target
        // within approachDistance, the head is steered at it; once it finds none, the snake
        // returns to eating.
        if (fsmSys.HasState(STATETYPE.StateToEat))
        {
            Vector3 target = Vector3.zero;
            if (SensorSystem.CheckApproach(_snakeHead, ref target, approachDistance))
            {
                _snakeHead.destination = target;
            }
            else
            {
                fsmSys.ChangeState(STATETYPE.StateToEat);
            }
        }

        // ----  调试 助攻 ----
        if (fsmSys.HasState(STATETYPE.StateAssistAttack))
        {
            SnakeHead attackerSnakeHead = null;
            SnakeHead beAttackedSnakeHead = null;
            if (SensorSystem.CheckAssistAttack(_snakeHead, ref attackerSnakeHead, ref beAttackedSnakeHead))
            {
                // The next line reads CurrentState straight after the switch, so it relies on
                // ChangeState having made the assist-attack state current; any other state makes
                // the as-cast null.
                fsmSys.ChangeState(STATETYPE.StateAssistAttack);
                (fsmSys.CurrentState as FSMStateAssistAttack).SetAssist(attackerSnakeHead, beAttackedSnakeHead);
            }
        }

        // ---- 调试 竞争 -----
        if (fsmSys.HasState(STATETYPE.StateCompeteEat))
        {
            Vector3 foodWorldPosition = Vector3.zero;
            if (SensorSystem.LookForLargeFood(_snakeHead, ref foodWorldPosition, competeEatView))
            {
                _snakeHead.destination = foodWorldPosition;
                fsmSys.ChangeState(STATETYPE.StateCompeteEat);
            }
        }

        // ---- 可能进入追逐道具状态 ----
        if (fsmSys.HasState(STATETYPE.StatePursuitPowerUps))
        {
            PowerUps powerUps = null;
            // A power-up is chased only when one is in view and more than 7 seconds have passed
            // since fsmSys.powerUpGiveUpTime. For example, after giving up at 12 s, the snake
            // ignores power-ups until after 19 s.
            if (SensorSystem.LookForPowerUps(_snakeHead, ref powerUps,powerUpSnakeView)&&Time.time - fsmSys.powerUpGiveUpTime > 7f)
            {
                fsmSys.ChangeState(STATETYPE.StatePursuitPowerUps);
                (fsmSys.CurrentState as FSMStatePursuitPowerUps).SetPowerUp(powerUps);
            }
        }

        // ---- 调试 复仇 -----
        if (fsmSys.HasState(STATETYPE.StateRevenge))
        {
            Vector3 worldPosition = Vector3.zero;
            // Revenge uses a fixed range of 640 rather than a settable field.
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
            // Escape needs both an enemy from CheckEscape and IsNeedEscape judging that same enemy
            // against escapeEnclosedDegree.
            if (SensorSystem.CheckEscape(_snakeHead, ref enemy, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, enemy,escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }
        // ---- 调试 躲避 -----
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 worldDir = Vector3.zero;
            // CheckAvoidance fills worldDir with an offset that is added to the head position to
            // give the destination; revengeSnakeHead is passed as its last argument.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref worldDir, avoidanceCheckRadius, _snakeHead.revengeSnakeHead))
            {
                _snakeHead.destination = _snakeHead.transform.position + worldDir;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }


        
    }

}
