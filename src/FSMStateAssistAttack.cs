/*
 * Makes a snake follow the tail of another snake that is attacking a third, with both set through
 * SetAssist after the state is entered. Every 0.6 seconds Action retargets the tail, boosts speed
 * while the tail is more than 50 units away, and drops back to normal speed once close. The snake
 * returns to eating when the followed snake dies or when IsEncloseDegree no longer holds at 120
 * degrees for the attacker and its target. Revenge, escape and avoidance checks follow in that
 * order, so the last successful one decides the state.
 */
using UnityEngine;

/// <summary>
/// 助攻.
/// </summary>
public class FSMStateAssistAttack : FSMState
{
    private SnakeHead snakeHead;
    private SnakeHead assistAttackerSnakeHead;  // 被助攻的蛇
    private SnakeHead beAttackedSnakeHead;      // 被攻击的蛇

    private TimedTask2 aiTaskTimer = new TimedTask2(true, 0.6f);
    private float avoidanceCheckRadius = 75f;
    private float escapeEnclosedDegree = 135f;

    public FSMStateAssistAttack(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateAssistAttack;
        snakeHead = _snakeHead;
    }

    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// The approach state calls this right after switching here; while the attacker is null, Action
    /// skips the tail-following and speed steps.
    /// </summary>
    public void SetAssist(SnakeHead _assistAttacker,SnakeHead _beAttacked)
    {
        assistAttackerSnakeHead = _assistAttacker;
        beAttackedSnakeHead = _beAttacked;
    }
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }

    public override void OnEnter()
    {
        
    }
    /// <summary>
    /// OnEnter changes nothing, but Action may have raised the speed, so exit restores the normal
    /// pair.
    /// </summary>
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
                aiTaskTimer.Reset();
                Action(_snakeHead);
            }
        }
    }

    public void Action(SnakeHead _snakeHead)
    {
        // 发起助攻的蛇头已死亡,恢复平时状态
        if (fsmSys.HasState(STATETYPE.StateToEat) && assistAttackerSnakeHead != null && assistAttackerSnakeHead.snakeState == STATETYPE.StateDead)
        {
            fsmSys.ChangeState(STATETYPE.StateToEat);
        }

        // 调整 被助攻的蛇头坐标
        if (assistAttackerSnakeHead != null && assistAttackerSnakeHead.snakeState != STATETYPE.StateDead)
        {
            // The last entry of bodyList is the tail, so the followed snake's body list must hold
            // at least one segment.
            _snakeHead.destination = assistAttackerSnakeHead.bodyList[assistAttackerSnakeHead.bodyList.Count - 1].transform.position;
        }
        
        if (assistAttackerSnakeHead != null && assistAttackerSnakeHead.snakeState != STATETYPE.StateDead)
        {
            // 调整 蛇头的位置 距离身体50,进入减速状态
            if ((assistAttackerSnakeHead.bodyList[assistAttackerSnakeHead.bodyList.Count - 1].transform.position - _snakeHead.transform.position).sqrMagnitude > Mathf.Pow(50,2))
            {
                // Compares squared distance with 50² = 2500 to avoid a square root. A tail 60 away
                // gives 3600, so a snake with more than five segments speeds up; at 40 (1600) the
                // else branch restores normal speed.
                if (_snakeHead.bodyList.Count > 5)
                {
                    _snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
                    _snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
                }
            }
            else
            {
                _snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
                _snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;
            }
        }
        

        // 封闭互换方向
        if (fsmSys.HasState(STATETYPE.StateToEat))
        {
            // Leaves for eating once the attacker and its target no longer pass IsEncloseDegree at
            // 120 degrees.
            if (!SensorSystem.IsEncloseDegree(assistAttackerSnakeHead, beAttackedSnakeHead,120f))
            {
                fsmSys.ChangeState(STATETYPE.StateToEat);
            }
        }

        // ---- 调试 复仇 -----
        if (fsmSys.HasState(STATETYPE.StateRevenge))
        {
            Vector3 worldPosition = Vector3.zero;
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
                if (SensorSystem.IsNeedEscape(_snakeHead, enemy, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }
        // ---- 调试 躲避 -----
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 worldDir = Vector3.zero;
            // Unlike the approach state, this passes null instead of a revenge head as the last
            // argument.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref worldDir, avoidanceCheckRadius,null))
            {
                _snakeHead.destination = _snakeHead.transform.position + worldDir;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
}
