/*
 * Runs a snake away from an enemy at high speed and decides every 0.3 seconds whether the danger
 * is over. Action leaves for wandering only when a wander state is registered, and only when
 * CheckEscape finds no enemy or IsNeedEscape says the enemy found no longer needs escaping. An
 * avoidance hit is checked afterwards and overrides that in the same tick.
 */
using UnityEngine;

/// <summary>
/// 逃亡.
/// </summary>
public class FSMStateEscape : FSMState
{
    private SnakeHead snakeHead;
    private TimedTask2 timeAITask = new TimedTask2(true, 0.3f);
    private float avoidanceCheckRadius = 150f;
    private float escapeEnclosedDegree = 135f;

    public FSMStateEscape(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateEscape;
        snakeHead = _snakeHead;
    }

    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }

    public override void OnEnter()
    {
        // Boosting and the escape sound happen only from normal speed with more than five
        // segments, so entering while already boosted plays no sound.
        if (snakeHead.lineSpeed == ConfigManager.Instance.lineSpeed && snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
            UnitySingletonPersistent<SoundManager>.Instance.PlaySnakeEscape(snakeHead.transform.position);
        }
    }
    public override void OnExit()
    {
        // Restores normal speed unconditionally, also for snakes that entry did not boost.
        snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
        snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;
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
        if (fsmSys.HasState(STATETYPE.StateWander))
        {
            SnakeHead enemySnakeHead = null;
            // The argument 3 is the same as in the other states' CheckEscape calls.
            if (SensorSystem.CheckEscape(_snakeHead, ref enemySnakeHead, 3))
            {
                if (!SensorSystem.IsNeedEscape(_snakeHead, enemySnakeHead,escapeEnclosedDegree))
                {
                    // 切换为溜达状态
                    fsmSys.ChangeState(STATETYPE.StateWander);
                }
            }
            else
            {
                fsmSys.ChangeState(STATETYPE.StateWander);
            }

        }

        // ---- 调试 躲避 -----
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 worldDir = Vector3.zero;
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref worldDir, avoidanceCheckRadius, null))
            {
                _snakeHead.destination = _snakeHead.transform.position + worldDir;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }


    }
}
