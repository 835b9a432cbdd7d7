/*
 * Steers a snake head in a circle of fixed radius around a fixed point, speeding it up when it is
 * long enough. Update ticks a 0.02 second timer. Each time the timer runs out, the speed boost is
 * re-applied, the destination moves a little further around the circle, and Action checks whether
 * a threatening enemy calls for avoidance.
 */
using UnityEngine;

public class FSMStateAround : FSMState
{
    private SnakeHead snakeHead;
    private Vector3 target;
    private float radius;

    private TimedTask2 aiTaskTimer = new TimedTask2(true, 0.02f);


    public FSMStateAround(SnakeHead _snakeHead, Vector3 _target, float _radius)
    {
        stateType = STATETYPE.StateAround;
        snakeHead = _snakeHead;
        target = _target;
        radius = _radius;
    }

    // 加速
    private void HighSpeed()
    {
        // 如果第一次进入状态, 并且是正常速度移动
        if (snakeHead.lineSpeed == ConfigManager.Instance.lineSpeed && snakeHead.bodyList.Count > 5)
        {
            // Boosts only from normal speed and only past five segments, so calling it on every
            // tick changes nothing once boosted and leaves any other speed as it is.
            snakeHead.lineSpeed = ConfigManager.Instance.lineSpeedHigh;
            snakeHead.angleSpeed = ConfigManager.Instance.angleSpeedHigh;
        }
    }

    public override void OnEnter()
    {
        HighSpeed();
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
                aiTaskTimer.Reset();
                HighSpeed();
                Action(_snakeHead);
            }
        }
    }

    public void Action(SnakeHead _snakeHead)
    {
        Around(_snakeHead);

        if (fsmSys.HasState(STATETYPE.StateAvoidance))
        {
            SnakeHead enemySnakeHead = null;
            if (SensorSystem.CheckEscape(_snakeHead, ref enemySnakeHead, 3) && SensorSystem.IsNeedEscape(_snakeHead, enemySnakeHead,360f))
            {
                fsmSys.ChangeState(STATETYPE.StateAvoidance);
            }
        }

        if (fsmSys.HasState(STATETYPE.StateEscape))
        {

        }

    }

    public void Around(SnakeHead _snakeHead)
    {
        // 蛇头本来要走的线路,要先往前走，相对于圆心需要预测的角度
        float preAngle = -1 * (aiTaskTimer.GetDuration() * snakeHead.lineSpeed * 360 / (2 * Mathf.PI * radius));
        // 本来的方向矢量
        Vector3 dir = snakeHead.transform.position - target;
        // preAngle is the arc the head covers in one timer period, as a fraction of the
        // circumference in degrees, negated so the turn about z runs clockwise. For example, a
        // period of 0.02, lineSpeed 100 and radius 50 give 2 / 314.16 * 360 ≈ -2.29°.
        dir = Quaternion.Euler(0, 0, preAngle) * dir;
        // Rescaling to radius pulls the destination back onto the circle even when the head has
        // drifted in or out; a head exactly on the target gives a zero dir and therefore the
        // target itself.
        snakeHead.destination = target + dir.normalized * radius;
    }
}
