/*
 * Attacks one enemy snake: it chases the enemy's head from afar and, once close, circles the
 * enemy's mass center at a safe radius. SetEnemy records the target and marks it as being
 * attacked, and OnExit sets it back to wandering. Update drives two timers: a 0.02 second one that
 * runs Action, and a one-shot give-up timer of random length, armed on entry, that abandons the
 * attack unless the enemy is enclosed by then. Action steers first, then checks food competition,
 * power-ups and avoidance, so a later success overrides an earlier change in the same tick.
 */
using UnityEngine;

/// <summary>
/// 攻击.
/// </summary>
public class FSMStateAttack : FSMState
{
    private SnakeHead snakeHead;
    /// <summary>
    /// Holds only the current enemy and is passed to CheckAvoidance where other states pass null.
    /// </summary>
    private SnakeHead[] excludeSnakes = new SnakeHead[1];
    private SnakeHead enemyHead = null;
    /// <summary>
    /// Set on the first tick the enemy is fully enclosed, so normal speed is restored once rather
    /// than every tick; cleared on entry.
    /// </summary>
    private bool IsFullEnclosed = false;
    private TimedTask2 timeAITask = new TimedTask2(true, 0.02f);
    /// <summary>
    /// Created inactive; SetGiveUpTime replaces the 15 second duration with a random one.
    /// </summary>
    private TimedTask2 timeTaskGiveUp = new TimedTask2(false, 15f);
    private float safeDistance = 20f;

    private float competeEatView = 100f;
    private float avoidanceCheckRadius = 150f;
    private float powerUpSnakeView = 300f;

    /// <summary>
    /// 攻击.
    /// </summary>
    /// <param name="_snakeHead">蛇头.</param>
    /// <param name="_safeDistance">安全距离.</param>
    public FSMStateAttack(SnakeHead _snakeHead, float _safeDistance)
    {
        stateType = STATETYPE.StateAttack;

        snakeHead = _snakeHead;
        safeDistance = _safeDistance;
    }
    /// <summary>
    /// 设置敌人.
    /// </summary>
    /// <param name="_enemy">Snake head.</param>
    public void SetEnemy(SnakeHead _enemy)
    {
        enemyHead = _enemy;
        excludeSnakes[0] = enemyHead;
        // Marks the target's own state; OnExit undoes it only while enemyHead is still set.
        enemyHead.snakeState = STATETYPE.StateBeAttacked;
    }

    /// <summary>
    /// 设置放弃时间.
    /// </summary>
    public void SetGiveUpTime()
    {
        timeTaskGiveUp.SetActive(true);
        // Random.Range with floats includes both ends, so each attack gets 7 to 25 seconds before
        // the give-up test.
        timeTaskGiveUp.SetDuration(Random.Range(7f, 25f));
        timeTaskGiveUp.Reset();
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
    public void SetAttackSafeRadius(float _radius)
    {
        safeDistance = _radius;
    }

    public override void OnEnter()
    {
        if (snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
            // 蛇攻击音效
            if (snakeHead.GetFeature("SmallBoss") || snakeHead.GetFeature("MiddleBoss") || snakeHead.GetFeature("LargeBoss"))
            {
                UnitySingletonPersistent<SoundManager>.Instance.PlayBossAttack(snakeHead.transform.position);
            }
            else
            {
                UnitySingletonPersistent<SoundManager>.Instance.PlaySnakeAttack(snakeHead.transform.position);
            }
        }
        // Arming the give-up timer on every entry gives each attack a fresh random limit.
        SetGiveUpTime();
        IsFullEnclosed = false;
    }
    public override void OnExit()
    {
        snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
        snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;

        if (enemyHead != null)
        {
            // Skipped once AttackEnemy has cleared enemyHead after the enemy's death, so a dead
            // enemy is not set back to wandering.
            enemyHead.snakeState = STATETYPE.StateWander;
        }

        // 蛇取消攻击音效
        UnitySingletonPersistent<SoundManager>.Instance.PlaySnakeAttackGiveUp(snakeHead.transform.position);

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

        if (timeTaskGiveUp.GetActive())
        {
            timeTaskGiveUp.AddTime();
            if (timeTaskGiveUp.IsTimeUp())
            {
                timeTaskGiveUp.Reset();
                // The give-up test runs once per entry. If the enemy is enclosed at that moment,
                // the timer stays off and the attack continues with no further time limit.
                timeTaskGiveUp.SetActive(false);
                if (!SensorSystem.IsEnclosed(_snakeHead, enemyHead))
                {
                    GiveUp();
                }
            }
        }
    }

    // 敌人已经离开时,放弃进攻
    public void GiveUp()
    {
        // Does nothing when no wander state is registered, leaving the attack running.
        if (fsmSys.HasState(STATETYPE.StateWander))
        {
            fsmSys.ChangeState(STATETYPE.StateWander);
        }
    }

    /// <summary>
    /// 响应.
    /// </summary>
    /// <param name="_snakeHead">蛇头.</param>
    public void Action(SnakeHead _snakeHead)
    {
        // 调试 攻击 行为
        AttackEnemy();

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
            if (SensorSystem.LookForPowerUps(_snakeHead, ref powerUps, powerUpSnakeView) && Time.time - fsmSys.powerUpGiveUpTime > 7f)
            {
                fsmSys.ChangeState(STATETYPE.StatePursuitPowerUps);
                (fsmSys.CurrentState as FSMStatePursuitPowerUps).SetPowerUp(powerUps);
            }
        }

        // ---- 调试 躲避 -----
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 worldDir = Vector3.zero;
            if (SensorSystem.CheckAvoidance(_snakeHead, excludeSnakes, ref worldDir, avoidanceCheckRadius,null))
            {
                _snakeHead.destination = _snakeHead.transform.position + worldDir;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }

    #region 攻击敌人
    /// <summary>
    /// 攻击敌人的计算.
    /// </summary>
    public void AttackEnemy()
    {
        // Steering runs before the enclosure and death checks on each tick.
        TryAttack();

        // The flag is tested first, so the sensor call is skipped once full enclosure has been
        // seen.
        if (!IsFullEnclosed && SensorSystem.IsFullEnclosed(snakeHead, enemyHead))
        {
            // 恢复自己的速度
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeed;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeed;
            
            IsFullEnclosed = true;
        }

        if (enemyHead.snakeState == STATETYPE.StateDead)
        {
            // Cleared so later ticks see no dead target; the attack state is left either way.
            enemyHead = null;
            // 变更状态
            if (fsmSys.HasState(STATETYPE.StateCompeteEat))
            {
                fsmSys.ChangeState(STATETYPE.StateCompeteEat);
            }
            else
            {
                GiveUp();
            }
            return;
        }
    }
    /// <summary>
    /// 攻击的计算.
    /// </summary>
    public void TryAttack()
    {
        // 计算敌人的质心
        Vector2 enemyMassCenter = SensorSystem.CalcMassCenter(enemyHead);    // 敌人质心
        float enemyMinRadius = SensorSystem.CalcSnakeMinRadius(enemyHead, enemyMassCenter);           // 敌人的包含圆半径
        float enemyCollisionRadius = enemyMinRadius + snakeHead.transform.localScale.x * 30f;  // 敌人的碰撞半径
        // Example: a minimal radius of 100, an own x scale of 1 and a safeDistance of 20 give a
        // collision radius of 100 + 30 = 130 and a safe radius of 130 + 10 = 140.
        float enemySafeRadius = enemyCollisionRadius + safeDistance / 2f;                               // 敌人的安全半径
        float distFromMe = (enemyMassCenter - (Vector2)snakeHead.transform.position).magnitude;      // 计算距离自己的蛇头的距离
        enemyHead.isDrawEnemy = true;
        enemyHead.massCenter2 = enemyMassCenter;
        enemyHead.collisionRadius = enemyCollisionRadius;
        enemyHead.safeRadius = enemySafeRadius;

        snakeHead.isDrawSelf = true;
        // runRadius is ten frames of movement at the current line speed.
        snakeHead.runRadius = snakeHead.lineSpeed * Time.deltaTime * 10;

        // 如果距离超过了3倍的碰撞距离,沿着敌人的运动方向, 往前去
        if (distFromMe > enemyCollisionRadius + 3 * safeDistance)
        {
            // Beyond the collision radius plus three safe distances (190 in the example above),
            // the destination is the enemy head pushed ahead by one frame of its own movement
            // along its headDirection.
            Vector3 dir = enemyHead.headDirection.normalized * Time.deltaTime * enemyHead.lineSpeed * 1;
            snakeHead.destination = VectorTool.ToVector2(enemyHead.transform.position + dir);
        }
        // 否则绕着安全半径 环绕
        else
        {
            Vector3 v = new Vector3(enemyMassCenter.x, enemyMassCenter.y, 0) - snakeHead.transform.position;
            // The sign of the cross product's z tells which side of the heading the mass center
            // lies on and sets the orbit direction; Mathf.Sign returns 1 for zero, so a center
            // straight ahead counts as positive.
            int sign = (int)Mathf.Sign(Vector3.Cross(snakeHead.headDirection, v).z);
            // The angle is one frame's travel divided by the safe circle's circumference, scaled
            // to degrees.
            float preAngle = sign * (Time.deltaTime * snakeHead.lineSpeed * 360f / (2 * Mathf.PI * enemySafeRadius));
            // Negating v gives the direction from the mass center to the head, which is then
            // rotated around the center.
            Vector3 dir = -1 * v;
            dir = Quaternion.Euler(0, 0, preAngle) * dir;

            // 方便调试看到
            float oldLength = v.magnitude;
            // Lerp with 0.8 moves 80% of the way toward the safe radius on each tick: from 190
            // toward a safe radius of 140 gives 150.
            float newLength = Mathf.Lerp(oldLength, enemySafeRadius, 0.8f);

            snakeHead.destination = (Vector3)enemyMassCenter + dir.normalized * newLength;
        }
    }
    #endregion

}
