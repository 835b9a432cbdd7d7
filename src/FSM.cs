/*
 * Drives each AI snake's behaviour with a finite-state machine. FSMSystem keeps a list of FSMState
 * objects, at most one per STATETYPE, and forwards every Update to the current one. Each concrete
 * state throttles itself with a TimedTask2 and then runs Action. Action steps through SensorSystem
 * checks guarded by HasState, sets snakeHead.destination and calls ChangeState when a check fires;
 * later checks still run and can override earlier ones, so the last check to fire wins. OnEnter
 * and OnExit switch lineSpeed and angleSpeed between the ConfigManager normal and high values, and
 * fsmSys.powerUpGiveUpTime is shared state read by several states.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 蛇 AI 巡逻状态
/// </summary>
public class FSMStateGuard : FSMState
{
    SnakeHead snakeHead;
    /// <summary>
    /// Update calls AddTime every frame and runs Action only when IsTimeUp reports true, so sensing
    /// happens at the pace set by the 0.3 setting rather than every frame; Reset starts the next
    /// interval.
    /// </summary>
    TimedTask2 aiTaskTimer = new TimedTask2(true, 0.3f);
    float avoidanceCheckRadius = 150;  // 避障检测半径
    /// <summary>
    /// The state keeps its own snake reference, while Update and Action act on the snake passed in
    /// by FSMSystem.Update.
    /// </summary>
    public FSMStateGuard(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateGuard;
        snakeHead = _snakeHead;
    }
    /// <summary>
    /// 设置观察半径
    /// </summary>
    /// <param name="_checkRadius"></param>
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// Does nothing while the timer is inactive; otherwise it advances the timer and fires Action
    /// once per elapsed interval.
    /// </summary>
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
    /// <summary>
    /// Two independent checks run in order, and both can call ChangeState in the same pass, so
    /// avoidance overrides the guard decision when it fires.
    /// </summary>
    public void Action(SnakeHead _snakeHead)
    {
        // HasState tests whether the state is registered in the machine, not whether it is
        // current, so this block runs on every tick while Guard is registered.
        if (fsmSys.HasState(STATETYPE.StateGuard))
        {

            Vector3 avoidanceVector = Vector3.zero;
            if (SensorSystem.CheckGuardChest(_snakeHead, ref avoidanceVector))
            {
                // The target is an offset from the head's current position, so the vector from
                // CheckGuardChest is treated as relative, not as a world point.
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                // Changing to the state that is already current still runs OnExit and OnEnter on
                // this same object; for Guard both are the empty base versions.
                fsmSys.ChangeState(STATETYPE.StateGuard);
            }
            else
            {
                // Without a chest to guard, control falls back to Wander; this call is not guarded
                // by HasState(StateWander).
                fsmSys.ChangeState(STATETYPE.StateWander);
            }
        }
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 avoidanceVector = Vector3.zero;
            // CheckAvoidance receives null as its second argument and this state's
            // avoidanceCheckRadius, 150 unless SetAvoidanceCheckRadius changed it.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref avoidanceVector, avoidanceCheckRadius))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
}




/// <summary>
/// 蛇 AI 猎杀大蛇状态
/// </summary>
public class FSMStateKillBig : FSMState
{
    SnakeHead snakeHead;//该蛇头
    /// <summary>
    /// Filled by SetBigSnake, which callers invoke right after switching into this state, and
    /// refreshed on each tick while CheckKillBig keeps finding a target.
    /// </summary>
    SnakeHead snakeHeadBig;//要击杀的蛇头
    TimedTask2 aiTaskTimer = new TimedTask2(true, 0.3f);//感知计时器
    float avoidanceCheckRadius = 40f;  // 避障检测半径
    float escapeEnclosedDegree = 135f;  // 逃离大蛇的角度
    /// <summary>
    /// Passed straight to SensorSystem.CheckKillBig; ToEat and Wander keep their own copies with
    /// the same default, so setting one does not change the others.
    /// </summary>
    float killBigBodyRatio = 3.5f;  // 猎杀大蛇的长度比
    public FSMStateKillBig(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateKillBig;
        snakeHead = _snakeHead;
        snakeHeadBig = null;
    }
    /// <summary>
    /// 设置要击杀的蛇头。
    /// </summary>
    /// <param name="_snakeHead"></param>
    public void SetBigSnake(SnakeHead _snakeHead)
    {
        snakeHeadBig = _snakeHead;
    }
    /// <summary>
    /// 设置避障检测半径。
    /// </summary>
    /// <param name="_checkRadius"></param>
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// 设置逃离大蛇的角度
    /// </summary>
    /// <param name="_degree"></param>
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }
    /// <summary>
    /// 猎杀大蛇的长度比
    /// </summary>
    /// <param name="_ratio"></param>
    public void SetKillBigBodyRatio(float _ratio)
    {
        killBigBodyRatio = _ratio;
    }
    /// <summary>
    /// 进入。
    /// </summary>
    public override void OnEnter()
    {
        // Only snakes with more than 5 body segments get the high line and angle speed; shorter
        // ones keep whatever speed they had on entry.
        if (snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
        }
    }
    /// <summary>
    /// 退出。
    /// </summary>
    public override void OnExit()
    {
        // Restores the normal speeds on every exit, even if OnEnter skipped the boost because the
        // body was short.
        snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
        snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
    }
    /// <summary>
    /// 刷新。
    /// </summary>
    /// <param name="_snakeHead"></param>
    public override void Update(SnakeHead _snakeHead)
    {
        // Same throttled pattern as the other states: the timer advances each frame and Action
        // runs only when an interval is up.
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
    /// <summary>
    /// 执行动作。
    /// </summary>
    /// <param name="_snakeHead"></param>
    public void Action(SnakeHead _snakeHead)
    {
        // 猎杀大蛇
        if (fsmSys.HasState(STATETYPE.StateKillBig))
        {
            SnakeHead big = null;
            // On success `big` holds the snake found by the sensor, and it is both the new
            // destination and the stored target.
            if (SensorSystem.CheckKillBig(_snakeHead, ref big, killBigBodyRatio))
            {
                // The destination follows the target's current position, refreshed on each tick so
                // the chase tracks a moving snake.
                _snakeHead.destination = big.transform.position;
                (fsmSys.CurrentState as FSMStateKillBig).SetBigSnake(big);
            }
            else if (fsmSys.HasState(STATETYPE.StateToEat))
            {
                // Losing the target hands control to ToEat when it is registered, and to Wander
                // otherwise.
                fsmSys.ChangeState(STATETYPE.StateToEat);
            }
            else
            {
                fsmSys.ChangeState(STATETYPE.StateWander);
            }
        }
        // 逃离大蛇
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead big = null;
            // The constant 3 is passed to CheckEscape here and in every other state; escaping also
            // needs IsNeedEscape to accept the angle set by escapeEnclosedDegree.
            if (SensorSystem.CheckEscape(_snakeHead, ref big, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, big, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }
        // 即将远离墙壁避免碰撞
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 avoidanceVector = Vector3.zero;
            // Unlike Guard, this call also passes the snake's revengeSnakeHead as an extra
            // argument to CheckAvoidance.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref avoidanceVector, avoidanceCheckRadius, _snakeHead.revengeSnakeHead))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
}
/// <summary>
/// 蛇 AI 寻找小道具状态
/// </summary>
public class FSMStatePursuitPowerUps : FSMState
{
    SnakeHead snakeHead;
    PowerUps powerUp;
    /// <summary>
    /// Set by OnEnter from Time.time and compared in Action against powerUpGiveUpTime to end the
    /// pursuit.
    /// </summary>
    float startPursuitTime;
    TimedTask2 aiTaskTimer = new TimedTask2(true, 0.3f);
    float avoidanceCheckRadius = 150f; // 避障检测半径
    /// <summary>
    /// Seconds since entry after which the pursuit is abandoned; for example, entering at 10.0 with
    /// the default 5 leads to giving up on the first tick after 15.0.
    /// </summary>
    float powerUpGiveUpTime = 5f;   // 超时放弃小道具
    float escapeEnclosedDegree = 135f;  // 逃离大蛇的角度
    public FSMStatePursuitPowerUps(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StatePursuitPowerUps;
        snakeHead = _snakeHead;
    }
    /// <summary>
    /// 设置避障检测半径
    /// </summary>
    /// <param name="_checkRadius"></param>
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// 设置超时放弃小道具时间
    /// </summary>
    /// <param name="_seconds"></param>
    public void SetPowerUpGiveUpTime(float _seconds)
    {
        powerUpGiveUpTime = _seconds;
    }
    /// <summary>
    /// 设置逃离大蛇的角度
    /// </summary>
    /// <param name="_degree"></param>
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }
    /// <summary>
    /// 开始追逐小道具
    /// </summary>
    public override void OnEnter()
    {
        if (snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
        }
        // Re-entering this state, including a ChangeState to itself, restarts the timeout clock.
        startPursuitTime = Time.time;
    }
    /// <summary>
    /// 退出时恢复速度
    /// </summary>
    public override void OnExit()
    {
        snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
        snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
    }
    public override void Update(SnakeHead _snakeHead)
    {
        if (aiTaskTimer.GetActive())
        {
            aiTaskTimer.AddTime();
            if (aiTaskTimer.IsTimeUp())
            {
                aiTaskTimer.Reset();
                // CheckPowerUp runs before Action, so a vanished power-up switches to Wander
                // first; Action still runs afterwards with powerUp null and keeps the other
                // checks.
                CheckPowerUp();
                Action(_snakeHead);
            }
        }
    }
    /// <summary>
    /// 检查小道具是否还存在
    /// </summary>
    public void CheckPowerUp()
    {
        //检查小道具是否还存在
        if (!powerUp.gameObject.activeSelf)
        {
            // Clearing the reference stops Action from steering toward the deactivated object on
            // later ticks.
            powerUp = null;
            fsmSys.ChangeState(STATETYPE.StateWander);
        }
    }
    public void Action(SnakeHead _snakeHead)
    {
        //检查抢小道具时限是否超时
        if (Time.time - startPursuitTime > powerUpGiveUpTime)
        {
            // Giving up needs Wander to be registered; if it is not, the pursuit goes on past the
            // timeout.
            if (fsmSys.HasState(STATETYPE.StateWander))
            {
                // GiveUp stamps the shared fsmSys.powerUpGiveUpTime, which ToEat and Wander use to
                // block a new pursuit for 7 seconds.
                GiveUp();
            }
        }
        else
        {
            // Inside the time limit the destination follows the power-up's current position on
            // each tick.
            if (powerUp != null)
            {
                snakeHead.destination = powerUp.transform.position;
            }
        }
        //检查是否需要报仇
        if (fsmSys.HasState(STATETYPE.StateRevenge))
        {
            Vector3 revengeTarget = Vector3.zero;
            // 640 is the range passed to CheckRevenge in every state that checks for revenge; on
            // success revengeTarget becomes the destination.
            if (SensorSystem.CheckRevenge(_snakeHead, ref revengeTarget, 640f))
            {
                _snakeHead.destination = revengeTarget;
                fsmSys.ChangeState(STATETYPE.StateRevenge);
            }
        }
        //如果需要逃离
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead big = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref big, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, big, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }
        // 检查是否靠近墙壁
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 avoidanceVector = Vector3.zero;
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref avoidanceVector, avoidanceCheckRadius))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
    /// <summary>
    /// Callers invoke this just after ChangeState into this state, so OnEnter has already run by
    /// the time the target is set.
    /// </summary>
    public void SetPowerUp(PowerUps _powerUp)
    {
        powerUp = _powerUp;
    }
    public void GiveUp()
    {
        // Recording the give-up time here gives the 7-second block in other states; with a give-up
        // at 30.0, a power-up seen at 36.5 is ignored and one seen at 37.1 is pursued.
        fsmSys.powerUpGiveUpTime = Time.time;
        powerUp = null;
        fsmSys.ChangeState(STATETYPE.StateWander);
    }
}

/// <summary>
/// 蛇 AI 追杀状态
/// </summary>
public class FSMStateRevenge : FSMState
{
    SnakeHead snakeHead;
    TimedTask2 aiTaskTimer = new TimedTask2(true, 0.3f);
    float avoidanceCheckRadius = 80f; // 避障检测半径
    float escapeEnclosedDegree = 135f;  // 逃离大蛇的角度
    public FSMStateRevenge(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateRevenge;
        snakeHead = _snakeHead;
    }
    /// <summary>
    /// 设置避障检测半径
    /// </summary>
    /// <param name="_checkRadius"></param>
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// 设置逃离大蛇的角度
    /// </summary>
    /// <param name="_degree"></param>
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }
    /// <summary>
    /// Same speed boost as KillBig and PursuitPowerUps, applied only when the body has more than 5
    /// segments.
    /// </summary>
    public override void OnEnter()
    {
        if (snakeHead.bodyList.Count > 5)
        {
            snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
        }
    }
    public override void OnExit()
    {
        snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
        snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
    }
    /// <summary>
    /// The revenge countdown runs every frame, outside the timer, so the time limit follows real
    /// elapsed time while the sensing stays throttled.
    /// </summary>
    public override void Update(SnakeHead _snakeHead)
    {
        //检查报仇状态是否到时
        if (_snakeHead.revengeSnakeHead != null)
        {
            // Each frame subtracts Time.deltaTime; with 2.0 seconds left at 60 frames per second,
            // this lasts about 120 frames before the else branch runs.
            if (_snakeHead.revengeLeftTime > 0)
            {
                _snakeHead.revengeLeftTime -= Time.deltaTime;
            }
            else
            {
                // Pinning the value to -1 leaves it non-positive after the switch to Wander; this
                // state's Update then stops running because it is no longer current.
                _snakeHead.revengeLeftTime = -1;
                fsmSys.ChangeState(STATETYPE.StateWander);
            }
        }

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
    /// <summary>
    /// Keeps chasing the revenge target while the sensor finds it, and lets escape and avoidance
    /// override in that order.
    /// </summary>
    public void Action(SnakeHead _snakeHead)
    {
        //检查杀手是否还存在
        if (fsmSys.HasState(STATETYPE.StateWander))
        {
            // This check is guarded by HasState(StateWander) because its fallback switches to
            // Wander when CheckRevenge fails.
            Vector3 revengeTarget = Vector3.zero;
            if (SensorSystem.CheckRevenge(_snakeHead, ref revengeTarget, 640f))
            {
                _snakeHead.destination = revengeTarget;
            }
            else
            {
                fsmSys.ChangeState(STATETYPE.StateWander);
            }
        }
        //如果需要逃离
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead big = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref big, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, big, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }
        // 即将远离墙壁避免碰撞
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 avoidanceVector = Vector3.zero;
            // As in KillBig, revengeSnakeHead is passed to CheckAvoidance along with the radius,
            // 80 unless set otherwise.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref avoidanceVector, avoidanceCheckRadius, _snakeHead.revengeSnakeHead))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
}



/// <summary>
/// 蛇 AI 寻找食物状态
/// </summary>
public class FSMStateToEat : FSMState
{
    SnakeHead snakeHead;

    /// <summary>
    /// Same timer pattern as the other states under a different field name.
    /// </summary>
    TimedTask2 timeAITask = new TimedTask2(true, 0.3f);
    float competeEatView = 100; // 竞争食物范围

    float avoidanceCheckRadius = 150f; // 避障检测半径
    /// <summary>
    /// Read in OnEnter: "yes" always boosts, "random" boosts with a coin flip, and any other value,
    /// including the default "no", leaves speed unchanged.
    /// </summary>
    string isHighSpeed = "no";  // 是否加速冲刺
    float powerUpSnakeView = 300;   // 寻找小道具的范围
    float attackBodyRatio = 1.3f;   // 拦蛇攻击的长度比例
    float killBigBodyRatio = 3.5f;  // 猎杀大蛇的长度比

    float escapeEnclosedDegree = 135;  // 逃离大蛇的角度

    float approachDistance = 120f;   // 想吃大蛇的距离

    public FSMStateToEat(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateToEat;
        snakeHead = _snakeHead;
    }
    /// <summary>
    /// 设置避障检测半径
    /// </summary>
    /// <param name="_checkRadius"></param>
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// 设置竞争食物范围
    /// </summary>
    /// <param name="_view"></param>
    public void SetCompeteEatView(float _view)
    {
        competeEatView = _view;
    }
    /// <summary>
    /// 设置是否加速冲刺，随机加速需要设置为 random
    /// </summary>
    /// <param name="_isHighSpeed"></param>
    public void SetHighSpeed(string _isHighSpeed)
    {
        // Lower-casing here, together with ToLower again in OnEnter, makes the comparison
        // case-insensitive, so "Random" and "RANDOM" both select random mode.
        isHighSpeed = _isHighSpeed.ToLower();
    }
    /// <summary>
    /// 设置寻找小道具的范围
    /// </summary>
    /// <param name="_view"></param>
    public void SetPowerUpSnakeView(float _view)
    {
        powerUpSnakeView = _view;
    }
    /// <summary>
    /// 设置是否攻击蛇的长度比
    /// </summary>
    /// <param name="_ratio"></param>
    public void SetAttackBodyRatio(float _ratio)
    {
        attackBodyRatio = _ratio;
    }
    /// <summary>
    /// 设置猎杀大蛇的长度比
    /// </summary>
    /// <param name="_ratio"></param>
    public void SetKillBigBodyRatio(float _ratio)
    {
        killBigBodyRatio = _ratio;
    }
    /// <summary>
    /// 设置逃离大蛇的角度
    /// </summary>
    /// <param name="_degree"></param>
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }
    /// <summary>
    /// 设置想吃大蛇的距离
    /// </summary>
    /// <param name="_distance"></param>
    public void SetApproachDistance(float _distance)
    {
        approachDistance = _distance;
    }
    public override void OnEnter()
    {
        // Speed is changed only while the game state is GameStatePlayLevel; in any other game
        // state entering ToEat leaves speed untouched.
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            // 如果设置为 random ，随机变速
            if (isHighSpeed.ToLower() == "yes")
            {
                if (snakeHead.bodyList.Count > 5)
                {
                    snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
                    snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
                }
            }
            else if (isHighSpeed.ToLower() == "random")
            {
                // Random.Range with int bounds 1 and 101 returns 1 to 100, and the values 51 to
                // 100 pass, so a snake with more than 5 segments is boosted on half of its
                // entries.
                if (Random.Range(1, 101) > 50 && snakeHead.bodyList.Count > 5)
                {
                    snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
                    snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
                }
            }
        }
    }
    public override void OnExit()
    {
        // OnExit restores normal speed under the same PlayLevel condition as OnEnter, so outside
        // PlayLevel neither method changes speed.
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
            snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
        }
    }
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
    /// Eleven checks run in fixed order on each tick, and every one that fires may call
    /// ChangeState; because later checks override earlier ones, Guard and then Avoidance have the
    /// final say.
    /// </summary>
    public void Action(SnakeHead _snakeHead)
    {
        // 如果视野内没有可寻找的食物，则读取无规则移动状态。
        // 寻找食物
        if (fsmSys.HasState(STATETYPE.StateWander))
        {
            Vector3 food = Vector3.zero;
            // Steers to the food the sensor reports; when none is found the state switches to
            // Wander, but the remaining checks below still run in this pass.
            if (SensorSystem.LookForFood(_snakeHead, ref food))
            {
                _snakeHead.destination = food;
            }
            else
            {
                fsmSys.ChangeState(STATETYPE.StateWander);
            }
        }

        //检查是否找到想吃的蛇大头
        if (fsmSys.HasState(STATETYPE.StateApproach))
        {
            Vector3 teamPosition = Vector3.zero;
            // Switches to Approach whenever CheckApproach succeeds for approachDistance; this
            // block does not set the destination.
            if (SensorSystem.CheckApproach(_snakeHead, ref teamPosition, approachDistance))
            {
                fsmSys.ChangeState(STATETYPE.StateApproach);
            }
        }

        // 检查是否需要猎杀大蛇
        if (fsmSys.HasState(STATETYPE.StateKillBig))
        {
            SnakeHead big = null;
            // The switch comes first so that CurrentState is the KillBig instance when SetBigSnake
            // is called on it just below.
            if (SensorSystem.CheckKillBig(_snakeHead, ref big, killBigBodyRatio))
            {
                fsmSys.ChangeState(STATETYPE.StateKillBig);
                (fsmSys.CurrentState as FSMStateKillBig).SetBigSnake(big);
            }
        }

        //检查是否需要协助攻击
        if (fsmSys.HasState(STATETYPE.StateAssistAttack))
        {
            SnakeHead _assistAttacker = null;
            SnakeHead _enemy = null;
            if (SensorSystem.CheckAssistAttack(_snakeHead, ref _assistAttacker, ref _enemy))
            {
                fsmSys.ChangeState(STATETYPE.StateAssistAttack);
                (fsmSys.CurrentState as FSMStateAssistAttack).SetAssist(_assistAttacker, _enemy);
            }
        }

        //检查是否需要攻击
        if (fsmSys.HasState(STATETYPE.StateAttack))
        {
            SnakeHead enemy = null;
            // The same order holds for Attack: ChangeState first, then SetEnemy on the new
            // CurrentState with the enemy found using attackBodyRatio.
            if (SensorSystem.CheckAttack(_snakeHead, ref enemy, attackBodyRatio))
            {
                fsmSys.ChangeState(STATETYPE.StateAttack);
                (fsmSys.CurrentState as FSMStateAttack).SetEnemy(enemy);
            }
        }

        //检查是否需要竞争
        if (fsmSys.HasState(STATETYPE.StateCompeteEat))
        {
            Vector3 food = Vector3.zero;
            if (SensorSystem.LookForLargeFood(_snakeHead, ref food, competeEatView))
            {
                _snakeHead.destination = food;
                fsmSys.ChangeState(STATETYPE.StateCompeteEat);
            }
        }

        //检查是否需要追逐小道具
        if (fsmSys.HasState(STATETYPE.StatePursuitPowerUps))
        {
            PowerUps powerUp = null;
            if (SensorSystem.LookForPowerUps(_snakeHead, ref powerUp, powerUpSnakeView))
            {
                // Power-ups are pursued only when more than 7 seconds have passed since the last
                // give-up; FSMSystem starts that stamp at its construction time, so the first 7
                // seconds are blocked too.
                if ((Time.time - fsmSys.powerUpGiveUpTime) > 7)
                {
                    fsmSys.ChangeState(STATETYPE.StatePursuitPowerUps);
                    (fsmSys.CurrentState as FSMStatePursuitPowerUps).SetPowerUp(powerUp);
                }
            }
        }

        //检查是否需要报仇
        if (fsmSys.HasState(STATETYPE.StateRevenge))
        {
            Vector3 revengeTarget = Vector3.zero;
            if (SensorSystem.CheckRevenge(_snakeHead, ref revengeTarget, 640f))
            {
                _snakeHead.destination = revengeTarget;
                fsmSys.ChangeState(STATETYPE.StateRevenge);
            }
        }

        //检查是否需要逃离
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead big = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref big, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, big, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }

        // 检查是否需要胸口食物
        if (fsmSys.HasState(STATETYPE.StateGuard))
        {
            Vector3 avoidanceVector = Vector3.zero;
            if (SensorSystem.CheckGuardChest(_snakeHead, ref avoidanceVector))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateGuard);
            }
        }
        
        // 检查是否靠近墙壁
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 avoidanceVector = Vector3.zero;
            // Avoidance is checked last, so when it fires its destination and state replace
            // anything chosen above.
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref avoidanceVector, avoidanceCheckRadius))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
}




/// <summary>
/// 蛇 AI 无行为状态
/// </summary>
public class FSMStateWander : FSMState
{
    SnakeHead snakeHead;
    bool isHighSpeed;
    /// <summary>
    /// Flipped on each Action call so the wander heading alternates between a positive and a
    /// negative turn.
    /// </summary>
    int sign = 1;
    TimedTask2 timeAITask = new TimedTask2(true, 0.3f);
    float competeEatView = 100; // 竞争食物范围
    float avoidanceCheckRadius = 150f; // 避障检测半径
    float powerUpSnakeView = 300;   // 寻找小道具的范围
    float escapeEnclosedDegree = 135;  // 逃离大蛇的角度
    float killBigBodyRatio = 3.5f;  // 猎杀大蛇的长度比
    /// <summary>
    /// Passed to CheckApproach; like the other tuning fields it is separate from the ToEat copy.
    /// </summary>
    float approachDistance = 120f;   // 想吃大蛇的距离
    public FSMStateWander(SnakeHead _snakeHead)
    {
        stateType = STATETYPE.StateWander;
        snakeHead = _snakeHead;
    }
    /// <summary>
    /// 设置竞争食物范围
    /// </summary>
    /// <param name="_view"></param>
    public void SetCompeteEatView(float _view)
    {
        competeEatView = _view;
    }
    /// <summary>
    /// 设置避障检测半径
    /// </summary>
    /// <param name="_checkRadius"></param>
    public void SetAvoidanceCheckRadius(float _checkRadius)
    {
        avoidanceCheckRadius = _checkRadius;
    }
    /// <summary>
    /// 设置是否需要快速移动
    /// </summary>
    /// <param name="_isHighSpeed"></param>
    public void SetHighSpeed(bool _isHighSpeed)
    {
        isHighSpeed = _isHighSpeed;
    }
    /// <summary>
    /// 设置寻找小道具的范围
    /// </summary>
    /// <param name="_view"></param>
    public void SetPowerUpSnakeView(float _view)
    {
        powerUpSnakeView = _view;
    }
    /// <summary>
    /// 设置逃离大蛇的角度
    /// </summary>
    /// <param name="_degree"></param>
    public void SetEscapeEnclosedDegree(float _degree)
    {
        escapeEnclosedDegree = _degree;
    }
    /// <summary>
    /// 设置猎杀大蛇的长度比
    /// </summary>
    /// <param name="_ratio"></param>
    public void SetKillBigBodyRatio(float _ratio)
    {
        killBigBodyRatio = _ratio;
    }
    /// <summary>
    /// 设置想吃大蛇的距离
    /// </summary>
    /// <param name="_distance"></param>
    public void SetApproachDistance(float _distance)
    {
        approachDistance = _distance;
    }
    public override void OnEnter()
    {
        //如果需要快速移动
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            // Wander boosts only when SetHighSpeed(true) was called and the body has more than 5
            // segments, and only during PlayLevel.
            if (isHighSpeed && snakeHead.bodyList.Count > 5)
            {
                snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
                snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
            }
        }
    }
    public override void OnExit()
    {
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
            snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
        }
    }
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
    public void Action(SnakeHead _snakeHead)
    {

        // 如果视野内没有可寻找的食物，则蛇头目标偏离一定角度，做弧线运动。
        if (sign == 1)
        {
            // The flip happens before the angle is computed, so the first Action call uses sign
            // -1.
            sign = -1;
        }
        else
        {
            sign = 1;
        }
        // The turn scales with frame time and turning speed; with deltaTime 0.02 and angleSpeed
        // 100 it is 18 degrees, alternating between +18 and -18 on successive calls.
        float angle = sign * Time.deltaTime * _snakeHead.angleSpeed * 9;
        // Rotating headDirection about the z axis keeps the target in the XY plane, 120 units
        // ahead along the tilted heading; any check below can replace this target.
        _snakeHead.destination = (_snakeHead.transform.position + (Quaternion.Euler(0, 0,  angle) * _snakeHead.headDirection) * 120);

        // 寻找食物
        if (fsmSys.HasState(STATETYPE.StateToEat))
        {
            Vector3 food = Vector3.zero;
            // Finding food both sets the destination and switches to ToEat, but the later checks
            // can still override that choice.
            if (SensorSystem.LookForFood(_snakeHead, ref food))
            {
                _snakeHead.destination = food;
                fsmSys.ChangeState(STATETYPE.StateToEat);
            }
        }

        //检查是否找到想吃的蛇大头
        if (fsmSys.HasState(STATETYPE.StateApproach))
        {
            Vector3 teamPosition = Vector3.zero;
            if (SensorSystem.CheckApproach(_snakeHead, ref teamPosition, approachDistance))
            {
                fsmSys.ChangeState(STATETYPE.StateApproach);
            }
        }

        // 检查是否需要猎杀大蛇
        if (fsmSys.HasState(STATETYPE.StateKillBig))
        {
            SnakeHead big = null;
            if (SensorSystem.CheckKillBig(_snakeHead, ref big, killBigBodyRatio))
            {
                fsmSys.ChangeState(STATETYPE.StateKillBig);
                (fsmSys.CurrentState as FSMStateKillBig).SetBigSnake(big);
            }
        }

        //检查是否需要协助攻击
        if (fsmSys.HasState(STATETYPE.StateAssistAttack))
        {
            SnakeHead _assistAttacker = null;
            SnakeHead _enemy = null;
            if (SensorSystem.CheckAssistAttack(_snakeHead, ref _assistAttacker, ref _enemy))
            {
                fsmSys.ChangeState(STATETYPE.StateAssistAttack);
                (fsmSys.CurrentState as FSMStateAssistAttack).SetAssist(_assistAttacker, _enemy);
            }
        }

        //检查是否需要竞争
        if (fsmSys.HasState(STATETYPE.StateCompeteEat))
        {
            Vector3 food = Vector3.zero;
            if (SensorSystem.LookForLargeFood(_snakeHead, ref food, competeEatView))
            {
                _snakeHead.destination = food;
                fsmSys.ChangeState(STATETYPE.StateCompeteEat);
            }
        }

        //检查是否需要追逐小道具
        if (fsmSys.HasState(STATETYPE.StatePursuitPowerUps))
        {
            PowerUps powerUp = null;
            if (SensorSystem.LookForPowerUps(_snakeHead, ref powerUp, powerUpSnakeView))
            {
                // Uses the same 7-second gate on fsmSys.powerUpGiveUpTime as ToEat, then passes
                // the found power-up to the new CurrentState.
                if ((Time.time - fsmSys.powerUpGiveUpTime) > 7)
                {
                    fsmSys.ChangeState(STATETYPE.StatePursuitPowerUps);
                    (fsmSys.CurrentState as FSMStatePursuitPowerUps).SetPowerUp(powerUp);
                }
            }
        }

        //检查是否需要报仇
        if (fsmSys.HasState(STATETYPE.StateRevenge))
        {
            Vector3 revengeTarget = Vector3.zero;
            if (SensorSystem.CheckRevenge(_snakeHead, ref revengeTarget, 640f))
            {
                _snakeHead.destination = revengeTarget;
                fsmSys.ChangeState(STATETYPE.StateRevenge);
            }
        }
        
        //检查是否需要逃离
        if (fsmSys.HasState(STATETYPE.StateEscape))
        {
            SnakeHead big = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref big, 3))
            {
                if (SensorSystem.IsNeedEscape(_snakeHead, big, escapeEnclosedDegree))
                {
                    fsmSys.ChangeState(STATETYPE.StateEscape);
                }
            }
        }

        // 检查是否需要胸口食物
        if (fsmSys.HasState(STATETYPE.StateGuard))
        {
            Vector3 avoidanceVector = Vector3.zero;
            if (SensorSystem.CheckGuardChest(_snakeHead, ref avoidanceVector))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateGuard);
            }
        }

        // 检查是否靠近墙壁
        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            Vector3 avoidanceVector = Vector3.zero;
            if (SensorSystem.CheckAvoidance(_snakeHead, null, ref avoidanceVector, avoidanceCheckRadius))
            {
                _snakeHead.destination = _snakeHead.transform.position + avoidanceVector;
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }
    }
}






/// <summary>
/// AI系统
/// </summary>
public abstract class FSMState
{
    /// <summary>
    /// Assigned by FSMSystem.AddState; each state calls HasState and ChangeState through it, so a
    /// state has to be added to a machine before its Update runs.
    /// </summary>
    public FSMSystem fsmSys;
    /// <summary>
    /// Set by each concrete constructor; FSMSystem uses it as the unique key for lookup and
    /// duplicate checks.
    /// </summary>
    protected STATETYPE stateType;
    public STATETYPE StateType
    {
        get { return stateType; }
    }
    /// <summary>
    /// Called by ChangeState on the incoming state after CurrentState has been switched to it;
    /// empty by default.
    /// </summary>
    public virtual void OnEnter()
    {

    }
    /// <summary>
    /// Called by ChangeState on the outgoing state before the switch; empty by default.
    /// </summary>
    public virtual void OnExit()
    {

    }
    /// <summary>
    /// FSMSystem.Update calls this on the current state with the snake the machine belongs to.
    /// </summary>
    public abstract void Update(SnakeHead _snakeHead);
}

/// <summary>
/// Holds the registered states and the current one, and is driven by Update; at least one AddState
/// must happen before Update or ChangeState, since both use CurrentState.
/// </summary>
public class FSMSystem
{
    public List<FSMState> states;
    public STATETYPE CurrentStateType;
    public FSMState CurrentState;
    /// <summary>
    /// Shared across states: GiveUp writes it, and ToEat and Wander compare Time.time against it
    /// with a 7-second gap.
    /// </summary>
    public float powerUpGiveUpTime = Time.time;
    public FSMSystem()
    {
        states = new List<FSMState>();
    }
    /// <summary>
    /// 为 FSM 添加一个状态
    /// </summary>
    /// <param name="_state"></param>
    public void AddState(FSMState _state)
    {
        // The first state added becomes current directly, without OnEnter being called.
        if (states.Count == 0)
        {
            states.Add(_state);
            _state.fsmSys = this;
            CurrentState = _state;
            CurrentStateType = _state.StateType;
            return;
        }
        // A second state with the same StateType is rejected with an error log, so lookups by type
        // always find at most one state.
        foreach (FSMState state in states)
        {
            if (state.StateType == _state.StateType)
            {
                Debug.LogError("FSM ERROR: Impossible to add state " + _state.StateType.ToString() +
                               " because state has already been added");
                return;
            }
        }
        // States after the first are only registered; the current state stays the same.
        _state.fsmSys = this;
        states.Add(_state);
    }

    /// <summary>
    /// 从 FSM 删除一个状态
    /// </summary>
    /// <param name="_stateType"></param>
    public void DeleteState(STATETYPE _stateType)
    {
        // Check for NullTransition before anything else
        if (_stateType == STATETYPE.NullStateType)
        {
            // Refuses NullStateType and leaves the list unchanged.
            Debug.LogError("FSM ERROR: NullStateID is not allowed for a real state");
            return;
        }
        foreach (FSMState state in states)
        {
            if (state.StateType == _stateType)
            {
                // Returning right after Remove keeps the foreach from advancing over a list that
                // was just modified. CurrentState is not touched, so removing the current state
                // leaves it running until the next ChangeState.
                states.Remove(state);
                return;
            }
        }
        Debug.LogError("FSM ERROR: Impossible to delete state " + _stateType.ToString() +
                       ". It was not on the list of states");
    }
    /// <summary>
    /// 删除所有状态。
    /// </summary>
    public void ClearAllState()
    {
        // CurrentState keeps its old reference; after a clear, the next AddState counts as the
        // first and becomes current.
        states.Clear();
    }
    //改变现在状态方法
    public void ChangeState(STATETYPE _stateType)
    {
        // Looks the target up by type; when no state matches, the current state stays as it is and
        // an error is logged.
        foreach (FSMState state in states)
        {
            if (state.StateType == _stateType)
            {
                // The order is exit, reassign, then enter, so OnEnter sees CurrentState already
                // pointing at the new state. Changing to the type that is already current runs
                // OnExit and OnEnter on the same object.
                CurrentState.OnExit();
                CurrentStateType = _stateType;
                CurrentState = state;
                CurrentState.OnEnter();
                return;
            }
        }
        Debug.LogError(_stateType.ToString() + " does not exist.");
    }

    /// <summary>
    /// 判断是否有此状态
    /// </summary>
    /// <param name="_stateType"></param>
    /// <returns></returns>
    public bool HasState (STATETYPE _stateType)
    {
        // A linear scan over the registered states; this checks registration only and says nothing
        // about which state is current.
        foreach (FSMState state in states)
        {
            if (state.StateType == _stateType)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 获取相应状态类型
    /// </summary>
    /// <param name="_stateType"></param>
    /// <returns></returns>
    public FSMState GetState(STATETYPE _stateType)
    {
        foreach (FSMState state in states)
        {
            if (state.StateType == _stateType)
            {
                return state;
            }
        }
        // Returns null when no registered state has the requested type.
        return null;
    }

    public void Update(SnakeHead _snakeHead)
    {
        // Delegates to whichever state is current at this moment; a ChangeState made during that
        // call takes effect on the next Update.
        CurrentState.Update(_snakeHead);
    }
}
