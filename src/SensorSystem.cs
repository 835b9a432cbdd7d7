/*
 * Static sensing queries for an AI snake. Each one runs overlap-circle searches on the body, wall,
 * head, candy or power-up layers and returns a bool saying whether something was found, while the
 * steering offset, target position or target snake comes back through a ref parameter. All queries
 * share the static buffers colliders and egos and the two head dictionaries, so a buffer's
 * contents hold only until the next query refills it. Geometry helpers (mass center, bounding
 * radius, swept enclosure angle) let the attack, escape and assist checks judge how far one snake
 * wraps around another. Several searches widen their radius in steps and stop at the first ring
 * that yields a candidate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// AI传感器系统
/// 主要负责规避、寻找食物、追踪敌人、寻找敌人等。
/// </summary>
public class SensorSystem : MonoBehaviour
{
    /// <summary>
    /// Shared result buffer for the Physics2D.OverlapCircleNonAlloc calls; that API fills at most
    /// the array length, so hits beyond 512 are dropped without error.
    /// </summary>
    private static Collider2D[] colliders = new Collider2D[512];
    /// <summary>
    /// GetSnakePoints writes the head plus every body segment; CalcSnakeMinRadius grows this buffer
    /// for a snake with more than 99 segments.
    /// </summary>
    private static Vector2[] snakePoints = new Vector2[100];
    /// <summary>
    /// Per-query map from snakeID to head, used to count each nearby snake once however many of its
    /// segments were hit; CheckAttack, CheckKillBig and CheckAssistAttack clear and refill it.
    /// </summary>
    private static Dictionary<int,SnakeHead> uniqueHeads = new Dictionary<int, SnakeHead>();
    /// <summary>
    /// Separate map used only by CheckEscape, because CheckAssistAttack calls CheckEscape while
    /// iterating uniqueHeads, and changing a Dictionary during foreach throws
    /// InvalidOperationException.
    /// </summary>
    private static Dictionary<int,SnakeHead> uniqueHeads2 = new Dictionary<int, SnakeHead>();
    
    /// <summary>
    /// True when the collider belongs to the querying snake or to any snake in the exclusion array;
    /// a null array limits the test to the querying snake, but null entries inside the array are
    /// dereferenced.
    /// </summary>
    private static bool InExclude(Collider2D _collider,SnakeHead _snakeHead,SnakeHead[] _excludeSnakeHeads)
    {
        // 是否是自己
        if (ColliderInSnake(_collider,_snakeHead))
        {
            return true;
        }
        
        // A null exclusion list means that only the querying snake's own colliders are excluded.
        if (_excludeSnakeHeads == null)
        {
            return false;
        }
        
        // 排除被攻击的蛇
        for (int i=0;i<_excludeSnakeHeads.Length;i++)
        {
            // Each excluded snake is tested against its own collider set, so the first match ends
            // the scan.
            if (ColliderInSnake(_collider,_excludeSnakeHeads[i]))
            {
                return true;
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// Membership is a key lookup in the snake's colliderDict, so only colliders registered there
    /// count as part of the snake.
    /// </summary>
    private static bool ColliderInSnake(Collider2D _collider,SnakeHead _snakeHead)
    {
        return _snakeHead.colliderDict.ContainsKey(_collider);
    }

    
    /// <summary>
    /// 计算蛇的最小包围半径
    /// </summary>
    public static float CalcSnakeMinRadius(SnakeHead _snakeHead,Vector2 _massCenter)
    {
        // The buffer must hold the head plus every segment; for example, a snake with 150 segments
        // needs 151 slots, so the array is replaced with a larger one and never shrinks.
        if (snakePoints.Length < _snakeHead.bodyList.Count + 1)
        {
            snakePoints = new Vector2[_snakeHead.bodyList.Count + 1];
        }
        // Index 0 is the head and indices 1..count-1 are body segments, in bodyList order.
        int count = GetSnakePoints(_snakeHead, snakePoints);

        // Starting below zero means the first point, even one sitting exactly on the center,
        // always becomes the current farthest.
        float maxDist = -1;
        int maxIndex = -1;
        // Squared distances are compared so that only the chosen maximum needs a square root.
        for (int i = 0;i<count;i++)
        {
            float dist = (snakePoints[i] - _massCenter).sqrMagnitude;
            if (dist>maxDist)
            {
                maxDist = dist;
                maxIndex = i;
            }
        }

        float minRadius = 0;
        // With at least the head written, some index is always chosen; the guard keeps minRadius
        // at 0 if none is.
        if (maxIndex!=-1)
        {
            minRadius = (snakePoints[maxIndex] - _massCenter).magnitude;
        }

        // Adds half the head sprite's width, scaled by localScale.x, so the radius reaches the
        // outer edge of the farthest point rather than its center; for example, farthest point 40
        // away, sprite width 20 and scale 1.5 give 40 + 15 = 55.
        float bounds = _snakeHead.sr.sprite.bounds.size.x / 2;
        return minRadius + _snakeHead.transform.localScale.x*bounds;
    }

    /// <summary>
    /// Writes the head into slot 0 and segment i into slot i+1, then returns Count+1; the caller
    /// must pass an array of at least that length, or the writes throw IndexOutOfRangeException.
    /// </summary>
    public static int GetSnakePoints(SnakeHead _snakeHead,Vector2[] _points)
    {
        _points[0] = _snakeHead.transform.position.ToVector2(); 
        int count = _snakeHead.bodyList.Count;
        for (int i = 0;i<count;i++)
        {
            _points[i+1] = _snakeHead.bodyList[i].transform.position.ToVector2();
        }

        return count + 1;
    }

    /// <summary>
    /// 计算蛇质心
    /// </summary>
    public static Vector2 CalcMassCenter(SnakeHead _snakeHead)
    {
        // Unweighted average of the head and every segment position, with z dropped by the Vector2
        // conversion; for example, head (0,0) and segments (2,0) and (4,0) give (6,0)/3 = (2,0). A
        // snake with no segments yields the head position.
        Vector2 center = _snakeHead.transform.position;
        for (int i=0;i<_snakeHead.bodyList.Count;i++)
        {
            Vector2 pos = _snakeHead.bodyList[i].transform.position;
            center += pos;
        }

        // The divisor counts the head, so it is never zero.
        center /= (_snakeHead.bodyList.Count + 1);
        return center; 
    }
    
    /// <summary>
    /// 检查是否形成包围度角度
    /// </summary>
    public static bool IsEncloseDegree(SnakeHead _attackSnakeHead,SnakeHead _beAttackedSnakeHead,float _degree)
    {
        // A missing or dead snake on either side counts as not enclosing.
        if (_attackSnakeHead==null || _beAttackedSnakeHead == null)
        {
            return false;
        }

        if (_attackSnakeHead.snakeState == STATETYPE.StateDead || _beAttackedSnakeHead.snakeState == STATETYPE.StateDead)
        {
            return false;
        }
        
        // Angles are measured around the target's mass center, starting from the direction of the
        // attacker's head.
        Vector2 massCenter = CalcMassCenter(_beAttackedSnakeHead);
        Vector2 dir = _attackSnakeHead.transform.position.ToVector2() - massCenter;
        
        float totalDegree = 0;
        int count = 0;
        // Only every fourth segment is sampled (indices 3, 7, 11, ...), so an attacker with fewer
        // than 4 segments can never pass.
        for (int i=0;i<_attackSnakeHead.bodyList.Count;i++)
        {
            count ++;
            if (count==4)
            {
                count = 0;
                Vector2 pos = _attackSnakeHead.bodyList[i].transform.position.ToVector2();
                Vector2 newDir = pos - massCenter;
                // Vector2.Angle is unsigned (0..180), so each step adds its absolute turn and
                // doubling back still increases the total; for example, sample directions at 0°,
                // 90° and 200° add 90 + 110 = 200.
                float degree = Vector2.Angle(dir, newDir);
                totalDegree += degree;
                dir = newDir;

                // Strict comparison, so IsFullEnclosed with 360 needs more than one full turn; the
                // method returns as soon as the threshold is passed.
                if (totalDegree>_degree)
                {
                    return true;
                }
            }
        }
        
        return false;
    }

    /// <summary>
    /// Like IsEncloseDegree, but it measures the angle only over the stretch of the attacker's body
    /// lying near the target, stepping over every segment and not every fourth.
    /// </summary>
    public static bool IsEncloseDegree2(SnakeHead _attackSnakeHead,SnakeHead _beAttackedSnakeHead,float _degree)
    {
        if (_attackSnakeHead==null || _beAttackedSnakeHead == null)
        {
            return false;
        }

        if (_attackSnakeHead.snakeState == STATETYPE.StateDead || _beAttackedSnakeHead.snakeState == STATETYPE.StateDead)
        {
            return false;
        }
        
        Vector2 massCenter = CalcMassCenter(_beAttackedSnakeHead);

        // Search radius of 8 units per target segment; a target with no segments gives radius 0.
        float vineRadius = _beAttackedSnakeHead.bodyList.Count * 8;
        
        int layerMask = (1<<LayerMask.NameToLayer("SnakeBodyLayer"));
        // Collects the body segments on SnakeBodyLayer around the target's mass center; only the
        // attacker's segments are used below.
        int size = MyPhysics.OverlapCircleNonAlloc(massCenter, vineRadius, egos, layerMask);
 
        // Sentinels that become the smallest and largest bodyList indices of attacker segments
        // inside the circle; if no segment is found they stay unchanged and the check below
        // returns false.
        int left = 10000;
        int right = -10000;
        for (int i=0;i<size;i++)
        {
            ExtendGameObject ego = egos[i];
            // The cast assumes that every object found on SnakeBodyLayer carries a SnakeBody as
            // its mainBehaviour.
            SnakeBody snakeBody = (SnakeBody)ego.mainBehaviour;
            
            // 不是自己的身体
            if (snakeBody.snakeID!=_attackSnakeHead.snakeID)
            {
                continue;
            }
            
            // 获取左边包围点和右边包围点的位置
            int index = _attackSnakeHead.bodyList.IndexOf(snakeBody);
            // A segment with the attacker's snakeID that is not in its bodyList is ignored.
            if (index==-1)
            {
                continue;
            }
            
            if (left>index)
            {
                left = index;
            }
            
            if (right<index)
            {
                right = index;
            }
        }

        // Rejects the case where no attacker segment was found, as well as any out-of-range index.
        if (left < 0 || right >= _attackSnakeHead.bodyList.Count || left == 10000 || right == -10000)
        {
            return false;
        }
        
        Vector2 dir = _attackSnakeHead.bodyList[left].transform.position.ToVector2() - massCenter;
        
        float totalDegree = 0;
        int count = 0;
        // Walks every segment from left+1 to right, including segments in between that lie outside
        // the circle; for example, left=5 and right=8 sum the angles 5→6, 6→7 and 7→8.
        for (int i=left+1;i<=right;i++)
        {
            count ++;
            // The counter resets on every step, so each segment is sampled.
            if (count==1)
            {
                count = 0;

                Vector2 pos = _attackSnakeHead.bodyList[i].transform.position.ToVector2() - massCenter;
                totalDegree += Vector2.Angle(dir, pos);
                dir = pos;

                // Inclusive comparison, unlike the strict one in IsEncloseDegree.
                if (totalDegree>=_degree)
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    
    /// <summary>
    /// 手动避免（扇出检测）
    /// </summary>
    public static bool CheckAvoidance(SnakeHead _snakeHead, SnakeHead[] _excludeSnakeHeads, ref Vector3 _vector3, float _checkRadius = 150f, SnakeHead _revengeSnakeHead=null)
    {
        // The team list is only fetched in team mode; outside it, teammate filtering is skipped in
        // both passes.
        List<SnakeHead> teamSnakeHeads = null;
        if (LevelManager.Instance.sceneIsTeamMode)
        {
            teamSnakeHeads = GameManager.Instance.GetTeamSnakeHeads(_snakeHead);
        }
        
        // Each obstacle adds a push of fixed length 100 pointing from the obstacle toward the
        // head. The pushes are summed onto whatever the caller already put in _vector3; for
        // example, bodies due east and due north add (-100,-100).
        float avoidRadius = _checkRadius;
        int hitNumber = 0;
        float targetDist = 100;
        int layerMask = (1 << LayerMask.NameToLayer("SnakeBodyLayer"));
        // First pass covers body segments of other snakes within the radius, read from the shared
        // egos buffer.
        int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, avoidRadius, egos, layerMask);
        
        for (int i = 0; i < size; ++i)
        {
            ExtendGameObject ego = egos[i];
            // The cast assumes each hit on SnakeBodyLayer has a SnakeBody as its mainBehaviour.
            int snakeID = ((SnakeBody)ego.mainBehaviour).snakeID;
            int teamID = ((SnakeBody)ego.mainBehaviour).teamID;

            // 排除自己
            if (snakeID == _snakeHead.snakeID)
            {
                continue;
            }
            
            // 排除不计算的蛇头脚本
            if (_excludeSnakeHeads!=null)
            {
                bool isExclude = false;
                int len = _excludeSnakeHeads.Length;
                // Excluded snakes are matched by snakeID, so all of their segments are ignored.
                for (int j=0;j<len;j++)
                {
                    if (snakeID == _excludeSnakeHeads[j].snakeID)
                    {
                        isExclude = true;
                        break;
                    }
                }

                if (isExclude)
                {
                    continue;
                }
            }
            
            // 排除队友
            if (teamSnakeHeads!=null)
            {
                bool isTeammate = false;
                int teamCount = teamSnakeHeads.Count;
                // A segment is skipped when its teamID equals the teamID of any head in the team
                // list.
                for (int j = 0;j<teamCount;j++)
                {
                    if (teamID == teamSnakeHeads[j].teamID)
                    {
                        isTeammate = true;
                        break;
                    }
                }

                if (isTeammate)
                {
                    continue;
                }
            }
            
            // 如果是碰到身体上了
            Vector3 dir = (_snakeHead.transform.position - ego.transform.position).normalized * targetDist;
            // A hit whose position equals the head's position normalizes to zero, so it adds no
            // push but is still counted.
            _vector3 = _vector3 + dir;
            hitNumber++;
        }

        // Second pass covers walls and snake heads, and it uses the Physics2D colliders buffer
        // instead of egos.
        int wallLayer = LayerMask.NameToLayer("WallLayer");
        int snakeHeadLayer = LayerMask.NameToLayer("SnakeHeadLayer");
        int mask = (1 << wallLayer) | (1 << snakeHeadLayer);
        // 来检测墙壁碰撞
        int num = Physics2D.OverlapCircleNonAlloc(_snakeHead.transform.position, avoidRadius, colliders, mask);
        for (int i = 0; i < num; ++i)
        {
            Collider2D collider = colliders[i];
            // 排除挡路蛇头
            if (InExclude(collider,_snakeHead,_excludeSnakeHeads))
            {
                // Colliders of the querying snake and of excluded snakes (looked up in
                // colliderDict) are skipped.
                continue;
            }
            
            // 是否是仇家的身体
            if (_revengeSnakeHead!=null)
            {
                // Only the revenge target's head CircleCollider2D is skipped, so the snake is not
                // pushed away from the head it is chasing.
                if (collider == _revengeSnakeHead.GetComponent<CircleCollider2D>())
                {
                    continue;
                }
            }

            // 排除队友身体
            if (teamSnakeHeads!=null)
            {
                bool isTeammate = false;

                // Teammates' colliders are matched through each team head's colliderDict, not by
                // teamID.
                foreach (var item in teamSnakeHeads)
                {
                    if (ColliderInSnake(collider,item))
                    {
                        isTeammate = true;
                        break;
                    }
                }

                if (isTeammate)
                {
                    continue;
                }
            }
            
            // The push is taken from the collider's transform position, not from its nearest
            // point, which matters for long wall colliders.
            Vector3 dir = (_snakeHead.transform.position - collider.transform.position).normalized * targetDist;
            _vector3 = _vector3 + dir;
            ++hitNumber;
        }

        // True whenever at least one obstacle was counted, even if the summed pushes cancel out.
        if (hitNumber == 0)
            return false;

        return true;
    }
    
    public static bool LookForFood(SnakeHead _snakeHead, ref Vector3 _vector3)
    {
        // Searches rings of radius 100, 200 and 300 and returns on the first ring that contains
        // any candy.
        for (int i = 0; i < 3; ++i)
        {
            float foodDetectorRange = 100 * (i+1);
            int candyLayer = LayerMask.NameToLayer("CandyLayer");
            int layerMask = (1 << candyLayer);
            int num = Physics2D.OverlapCircleNonAlloc(_snakeHead.transform.position, foodDetectorRange, colliders, layerMask);
            if (num < 1)
                continue;

            float minScore = 100000000f;
            int target = 0;
            for (int j = 0; j < num; ++j)
            {
                Collider2D collider = colliders[j];
                float angle = Vector3.Angle(collider.transform.position - _snakeHead.transform.position, _snakeHead.headDirection);
                // Score = squared distance + 1000 × angle², with the angle in degrees from
                // headDirection, which strongly favours candy ahead. For example, a candy 50 units
                // straight ahead scores 2500, while one 10 units away at 10° scores 100 + 100000.
                float score = (collider.transform.position - _snakeHead.transform.position).sqrMagnitude + 1000 * angle * angle;
                if (score < minScore)
                {
                    minScore = score;
                    target = j;
                }
            }
            
            // Writes the candy's world position, not a steering offset.
            _vector3 = colliders[target].transform.position;
            return true;
        }

        return false;
    }
    
    public static bool LookForLargeFood(SnakeHead _snakeHead, ref Vector3 _vector3,float _view=100)
    {
        // Rings of radius _view × 1..5; with the default 100 that is 100 to 500.
        for (int i=0;i<5;++i)
        {
            float foodDetectorRange = (i+1) * _view;
            int candyLayer = LayerMask.NameToLayer("LargeCandyLayer");
            int layerMask = (1 << candyLayer);
            int num = Physics2D.OverlapCircleNonAlloc(_snakeHead.transform.position, foodDetectorRange, colliders, layerMask);
            if (num < 1)
                continue;

            float minScore = 100000000f;
            // The sentinel stays -1 only if every candidate's squared distance is at least 1e8,
            // that is, at least 10000 units away.
            int target = -1;
            for (int j = 0; j < num; ++j)
            {
                Collider2D collider = colliders[j];
                float score = (collider.transform.position - _snakeHead.transform.position).sqrMagnitude;
                if (score < minScore)
                {
                    minScore = score;
                    target = j;
                }
            }

            if (target!=-1)
            {
                _vector3 = colliders[target].transform.position;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Shared result buffer for every MyPhysics.OverlapCircleNonAlloc query in this class.
    /// </summary>
    private static ExtendGameObject[] egos = new ExtendGameObject[512];
    
    public static bool LookForPowerUps(SnakeHead _snakeHead, ref PowerUps _targetPowerUp,float _snakeView=300f)
    {
        int layer = (1 << LayerMask.NameToLayer("PowerUpsLayer"));
        // The ref target is left untouched whenever the method returns false.
        int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, _snakeView, egos, layer);

        if (size < 1)
        {
            return false;
        }
        
        // 对于蛋来说
        float eggSqrDist = 100000000f;
        // Nearest change-skin item, tracked only while bEggFirst is set; otherwise such items
        // compete in the general pool below.
        PowerUps eggPowerUp = null;
        // 对于通常的道具来说
        float otherSqrDist = 100000000f;
        PowerUps otherPowerUp = null;
        
        for (int i=0;i<size;i++)
        {
            ExtendGameObject ego = egos[i];
            
            PowerUps targetPowerUp = (PowerUps)ego.mainBehaviour;

            // Keys and chests are never chosen as targets.
            if (targetPowerUp.objectType == OBJECTTYPE.POWERUPSKEY || targetPowerUp.objectType == OBJECTTYPE.POWERUPSCHEST)
            {
                continue;
            }
            
            // Colour diamonds are skipped for snakes that have the IgnoreColorDiamond feature.
            if (_snakeHead.GetFeature("IgnoreColorDiamond") && targetPowerUp.objectType == OBJECTTYPE.POWERUPSCOLORDIAMOND)
            {
                continue;
            }

            if ((targetPowerUp.objectType == OBJECTTYPE.POWERUPSCHANGESKIN) && _snakeHead.bEggFirst)
            {
                // 优先选择离最近的
                float sqrMag = (ego.transform.position - _snakeHead.transform.position).sqrMagnitude;
                if (sqrMag < eggSqrDist)
                {
                    eggSqrDist = sqrMag;
                    eggPowerUp = targetPowerUp;
                }
            }
            else
            {
                // 优先选择离最近的
                float sqrMag = (ego.transform.position - _snakeHead.transform.position).sqrMagnitude;
                if (sqrMag < otherSqrDist)
                {
                    otherSqrDist = sqrMag;
                    otherPowerUp = targetPowerUp;
                }
            }
        }

        // With bEggFirst set, a change-skin item wins even when another power-up is nearer.
        if (_snakeHead.bEggFirst && eggPowerUp!=null)
        {
            _targetPowerUp = eggPowerUp;
            return true;
        }
        
        if (otherPowerUp!=null)
        {
            _targetPowerUp = otherPowerUp;
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// 检查是否有攻击目标
    /// </summary>
    public static bool CheckAttack(SnakeHead _snakeHead, ref SnakeHead _attackedSnakeHead,float _bodyRatio=1.3f)
    {       
        float radius = 100f;
        // Rings of radius 100 to 500; the first ring holding a qualifying target decides, so a
        // better target in an outer ring is never considered.
        for (int i = 0; i < 5; ++i)
        {
            float circleRadius = (i + 1) * radius;
            int layer = (1 << LayerMask.NameToLayer("SnakeBodyLayer"));
            int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, circleRadius, egos, layer);

            // The dictionary is rebuilt for each ring, so snakes seen in an inner ring are
            // collected again.
            uniqueHeads.Clear();
            for (int j=0;j<size;j++)
            {
                ExtendGameObject ego = egos[j];
                SnakeBody snakeBody = (SnakeBody) ego.mainBehaviour;
                
                // 排除自己
                if (snakeBody.snakeID==_snakeHead.snakeID)
                {
                    continue;
                }
                
                // 排除已经有的
                if (uniqueHeads.ContainsKey(snakeBody.snakeID))
                {
                    continue;
                }

                // Maps each snakeID to the head taken from its first segment found.
                uniqueHeads.Add(snakeBody.snakeID,snakeBody.head);
            }
            
            float minDist = 1000000f;
            int minKey = -1;
            foreach (KeyValuePair<int,SnakeHead> item in uniqueHeads)
            {
                SnakeHead targetHead = item.Value;
                
                // 目前体长比例要大于设定值
                float ratio = (float)_snakeHead.bodyList.Count/targetHead.bodyList.Count;
                // Ratio = own segments / target segments, and it must lie between _bodyRatio and
                // 10; for example, 26 against 20 gives 1.3, which passes the default because the
                // test is strict less-than. Targets already in StateBeAttacked and teammates in
                // team mode are skipped next.
                if (ratio < _bodyRatio || ratio > 10)
                {
                    continue;
                }

                // 排除被其他蛇攻击的人
                if (targetHead.snakeState == STATETYPE.StateBeAttacked)
                {
                    continue;
                }
                
                // 排除队友
                if (LevelManager.Instance.sceneIsTeamMode && targetHead.teamID == _snakeHead.teamID)
                {
                    continue;
                }
                
                // Distance is measured to the target's mass center, not to the segment that was
                // hit.
                Vector2 center = CalcMassCenter(targetHead);

                float sqrDist = (center - _snakeHead.transform.position.ToVector2()).sqrMagnitude;
                if (sqrDist<minDist)
                {
                    minDist = sqrDist;
                    minKey = item.Key;
                }
            }
            
            // 是否找到目标
            if (minKey!=-1)
            {
                // Returns the nearest qualifying snake of this ring.
                _attackedSnakeHead = uniqueHeads[minKey];
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// 检查是否有击杀巨头目标
    /// </summary>
    public static bool CheckKillBig(SnakeHead _snakeHead, ref SnakeHead _bigSnakeHead, float _killBigBodyRatio = 3.5f)
    {       
        // Only runs in team mode, and not when this snake's team is already top.
        if (!LevelManager.Instance.sceneIsTeamMode)
        {
            return false;
        }
        
        // 如果自己是团队第一名，就不进行该行为
        if (GameManager.Instance.TeamIsTopOne(_snakeHead))
        {
            return false;
        }

        float radius = 100f;
        // The loop runs once, with i = 4, so there is a single search of radius 500.
        for (int i = 4; i < 5; ++i)
        {
            float circleRadius = (i + 1) * radius;
            int layer = (1 << LayerMask.NameToLayer("SnakeBodyLayer"));
            int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, circleRadius, egos, layer);

            uniqueHeads.Clear();
            for (int j=0;j<size;j++)
            {
                ExtendGameObject ego = egos[j];
                SnakeBody snakeBody = (SnakeBody) ego.mainBehaviour;
                
                // 排除自己
                if (snakeBody.snakeID==_snakeHead.snakeID)
                {
                    continue;
                }
                
                // 排除已经有的
                if (uniqueHeads.ContainsKey(snakeBody.snakeID))
                {
                    continue;
                }

                uniqueHeads.Add(snakeBody.snakeID,snakeBody.head);
            }
            
            float maxRatio = -1000000f;
            int maxKey = -1;
            foreach (KeyValuePair<int,SnakeHead> item in uniqueHeads)
            {
                SnakeHead targetHead = item.Value;
                
                // 是队友不攻击
                if (LevelManager.Instance.sceneIsTeamMode && targetHead.teamID == _snakeHead.teamID)
                {
                    continue;
                }
                
                // 目前体长比例要大于设定值
                float ratio = (float)targetHead.bodyList.Count/_snakeHead.bodyList.Count;

                // 如果巨头就是团队第一名，比值加1
                if (GameManager.Instance.TeamIsTopOne(targetHead))
                {
                    // Ratio is target segments / own segments, plus 1 if the target's team is top;
                    // for example, 30 against 10 gives 3, which is raised to 4 and passes the
                    // default 3.5. Teammates were skipped just above.
                    ratio++;
                }
                
                if (ratio < _killBigBodyRatio)
                {
                    continue;
                }
                
                // The snake with the largest ratio wins, not the nearest.
                if (ratio>maxRatio)
                {
                    maxRatio = ratio;
                    maxKey = item.Key;
                }
            }
            
            // 是否找到目标
            if (maxKey!=-1)
            {
                _bigSnakeHead = uniqueHeads[maxKey];
                return true;
            }
        }

        return false;
    }

    public static bool IsEnclosed(SnakeHead _snakeHead, SnakeHead _enemyHead)
    {
        // Judges whether this snake surrounds the enemy using the angle between its head and tail
        // as seen from the enemy's mass center, plus the distance between the two mass centers.
        Vector2 massCenterOfI = CalcMassCenter(_snakeHead);
        Vector2 massCenterOfEnemy = CalcMassCenter(_enemyHead);
        float massSqrMagnitude = (massCenterOfEnemy - massCenterOfI).sqrMagnitude;
        Vector2 headVecToCenterOfEnemy = _snakeHead.transform.position.ToVector2() - massCenterOfEnemy;
        // Reads the last segment, so this snake must have at least one body segment.
        Vector2 tailVecToCenterOfEnemy = _snakeHead.bodyList[_snakeHead.bodyList.Count-1].transform.position.ToVector2() -
                                       massCenterOfEnemy;
        
        float angle = Vector2.Angle(headVecToCenterOfEnemy, tailVecToCenterOfEnemy);
        // Bounding radius of the enemy around its own mass center, including half the head sprite
        // width.
        float minR = CalcSnakeMinRadius(_enemyHead,massCenterOfEnemy);
        
        // 没有围住
        if (angle < 150 && massSqrMagnitude > minR * minR)
        {
            // Reports not enclosed only when the angle is under 150 and the mass centers are
            // farther apart than that radius; either condition alone yields true, so an angle of
            // 160 returns true at any distance.
            return false;
        }

        return true;
        
    }
    
    /// <summary>
    /// 是否正在被攻击
    /// </summary>
    public static bool CheckEscape(SnakeHead _snakeHead, ref SnakeHead _escapeFromSnakeHead,int loopNumber=3)
    {
        float radius = 100f;
        // loopNumber rings of 100 each (default 100, 200, 300); the first ring holding any other
        // non-teammate snake returns it, with no size check.
        for (int i = 0; i < loopNumber; ++i)
        {
            float circleRadius = (i + 1) * radius;
            int layer = (1 << LayerMask.NameToLayer("SnakeBodyLayer"));
            int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, circleRadius, egos, layer);

            // Uses uniqueHeads2 because CheckAssistAttack calls this method while iterating
            // uniqueHeads.
            uniqueHeads2.Clear();
            for (int j=0;j<size;j++)
            {
                ExtendGameObject ego = egos[j];
                SnakeBody snakeBody = (SnakeBody) ego.mainBehaviour;
                
                // 排除自己
                if (snakeBody.snakeID==_snakeHead.snakeID)
                {
                    continue;
                }
                
                // 排除已经有的
                if (uniqueHeads2.ContainsKey(snakeBody.snakeID))
                {
                    continue;
                }

                uniqueHeads2.Add(snakeBody.snakeID,snakeBody.head);
            }
            
            float minDist = 1000000f;
            int minKey = -1;
            foreach (KeyValuePair<int,SnakeHead> item in uniqueHeads2)
            {
                SnakeHead targetHead = item.Value;
                
                // 排除队友
                if (LevelManager.Instance.sceneIsTeamMode && targetHead.teamID == _snakeHead.teamID)
                {
                    continue;
                }
                
                // The nearest snake is chosen by its mass center.
                Vector2 center = CalcMassCenter(targetHead);

                float sqrDist = (center - _snakeHead.transform.position.ToVector2()).sqrMagnitude;
                if (sqrDist<minDist)
                {
                    minDist = sqrDist;
                    minKey = item.Key;
                }
            }
            
            // 是否找到目标
            if (minKey!=-1)
            {
                _escapeFromSnakeHead = uniqueHeads2[minKey];
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// 是否需要逃逸
    /// </summary>
    public static bool IsNeedEscape(SnakeHead _beAttackedSnakeHead,SnakeHead _attackSnakeHead,float _degree=135)
    {
        // Arguments are swapped on purpose: IsEncloseDegree2 takes the attacker first, so this
        // measures how far the attacker wraps around _beAttackedSnakeHead, with the inclusive 135°
        // default.
        return IsEncloseDegree2(_attackSnakeHead, _beAttackedSnakeHead, _degree);
    }

    // @param _attackSnakeHead 进攻蛇头
    // @param _beAttackedSnakeHead 被进攻蛇头
    public static bool IsFullEnclosed(SnakeHead _attackSnakeHead,SnakeHead _beAttackedSnakeHead)
    {
        // 被包围度，大于360度
        return IsEncloseDegree(_attackSnakeHead, _beAttackedSnakeHead,360);
    }
    
    /// <summary>
    /// 检查是否有宝箱需要守卫
    /// </summary>
    public static bool CheckGuardChest(SnakeHead _snakeHead,ref Vector3 _vector3)
    {
        // Each chest contributes a fixed-length 100 push onto the caller's _vector3.
        float targetDist = 100;
        float sightDist = 0;

        // 身体距离
        int layerMask = (1<<LayerMask.NameToLayer("PowerUpsLayer"));
        // Inner ring of 120: chests found here push the snake away (snake minus chest) and reset
        // it to the normal speeds.
        sightDist = 120;
        int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, sightDist, egos, layerMask);
        int hitNumber = 0;
        for (int j=0;j<size;j++)
        {
            ExtendGameObject ego = egos[j];
            PowerUps powerUp = (PowerUps)ego.mainBehaviour;
            if (powerUp.objectType == OBJECTTYPE.POWERUPSCHEST)
            {
                Vector3 dir = (_snakeHead.transform.position - ego.transform.position).normalized * targetDist;
                _vector3 = _vector3 + dir;
                hitNumber++;
            }
        }

        if (hitNumber != 0)
        {
            _snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
            _snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
            return true;
        }

        // Outer ring of 220, reached only when no chest lay within 120. Here the direction is
        // reversed (chest minus snake) to pull the snake back, and the high speeds are set, so the
        // snake tends to circle between 120 and 220. For example, a chest 150 away is seen only
        // here and pulls the snake toward it.
        sightDist = 220;
        size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, sightDist, egos, layerMask);
        hitNumber = 0;
        for (int j=0;j<size;j++)
        {
            ExtendGameObject ego = egos[j];
            PowerUps powerUp = (PowerUps)ego.mainBehaviour;
            if (powerUp.objectType == OBJECTTYPE.POWERUPSCHEST)
            {
                Vector3 dir = (ego.transform.position - _snakeHead.transform.position).normalized * targetDist;
                _vector3 = _vector3 + dir;
                hitNumber++;
            }
        }

        if (hitNumber != 0)
        {
            _snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
            _snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// 是否存在报仇对象
    /// </summary>
    public static bool CheckRevenge(SnakeHead _snakeHead, ref Vector3 _vector3,float _radius = 640f)
    {
        // No target, a dead target, or a target that is the snake itself all mean no revenge.
        if (_snakeHead.revengeSnakeHead == null)
        {
            return false;
        }

        if (_snakeHead.revengeSnakeHead.snakeState == STATETYPE.StateDead)
        {
            return false;
        }

        if (_snakeHead == _snakeHead.revengeSnakeHead)
        {
            return false;
        }
        
        float dist = (_snakeHead.revengeSnakeHead.transform.position - _snakeHead.transform.position).sqrMagnitude;
        // Squared comparison; the default 640 becomes 409600.
        if (dist<Mathf.Pow(_radius,2))
        {
            // Writes the target head's world position.
            _vector3 = _snakeHead.revengeSnakeHead.transform.position;
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// 检查是否需要靠近队友
    /// </summary>
    public static bool CheckApproach(SnakeHead _snakeHead, ref Vector3 _vector3,float _distance=120)
    {
        if (!LevelManager.Instance.sceneIsTeamMode)
        {
            return false;
        }
        
        // teamID -1 means the snake has no team.
        if (_snakeHead.teamID == -1)
        {
            return false;
        }
        
        // 检查自己视野范围内的蛇
        float sightDist = 500;
        int layerMask = (1<<LayerMask.NameToLayer("SnakeBodyLayer"));
        // Sight radius is 500, and body segments from every snake are scanned.
        int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, sightDist, egos, layerMask);

        // This sentinel exceeds 500², so any qualifying segment replaces it.
        float minDist = 10000000;
        Vector3 teamPosition = Vector3.zero;
        
        for (int j=0;j<size;j++)
        {
            ExtendGameObject ego = egos[j];
            SnakeBody snakeBody = (SnakeBody)ego.mainBehaviour;
            if (_snakeHead.teamID != snakeBody.teamID)
            {
                continue;
            }
            
            // 队友体重比太小，不列入考虑
            float ratio = (float) snakeBody.head.bodyList.Count/_snakeHead.bodyList.Count;
            // Only teammates more than 1.2 times longer count; the snake's own segments give a
            // ratio of 1 and drop out here.
            if (ratio<=1.2f)
            {
                continue;
            }
            
            float dist = (snakeBody.transform.position - _snakeHead.transform.position).sqrMagnitude;
            // If any qualifying segment is already within _distance, the snake is close enough and
            // the method returns false at once. Otherwise the nearest segment beyond it becomes
            // the target; for example, with the default 120, segments at 200 and 300 yield the one
            // at 200.
            if (dist > Mathf.Pow(_distance,2))
            {
                if (dist<minDist)
                {
                    minDist = dist;
                    teamPosition = snakeBody.transform.position;
                }
            }
            else
            {
                return false;
            }
        }
        
        if (minDist != 10000000)
        {
            _vector3 = teamPosition;
            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// 检查是否需要援助其他蛇攻击
    /// </summary>
    public static bool CheckAssistAttack(SnakeHead _snakeHead, ref SnakeHead _assistSnakeHead,ref SnakeHead _beAttackSnakeHead)
    {
        if (!LevelManager.Instance.sceneIsTeamMode)
        {
            return false;
        }
        
        if (_snakeHead.teamID == -1)
        {
            return false;
        }
        
        // 检查自己视野范围内的蛇
        float sightDist = 600;
        // Sight radius is 600, and each living snake other than this one is collected once.
        int layerMask = (1 << LayerMask.NameToLayer("SnakeBodyLayer"));
        int size = MyPhysics.OverlapCircleNonAlloc(_snakeHead.transform.position, sightDist, egos, layerMask);
        
        uniqueHeads.Clear();
        for (int j=0;j<size;j++)
        {
            ExtendGameObject ego = egos[j];
            SnakeBody snakeBody = (SnakeBody) ego.mainBehaviour;
            
            // 排除死掉的蛇
            if (snakeBody.head.snakeState == STATETYPE.StateDead)
            {
                // Snakes whose head is dead are left out.
                continue;
            }
            
            // 排除自己
            if (snakeBody.snakeID==_snakeHead.snakeID)
            {
                continue;
            }
            
            // 排除已经有的
            if (uniqueHeads.ContainsKey(snakeBody.snakeID))
            {
                continue;
            }

            uniqueHeads.Add(snakeBody.snakeID,snakeBody.head);
        }
        
        // Among enemies, the one whose nearest besieger has the greatest length ratio over it is
        // chosen.
        float maxRatio = -10000;
        foreach (KeyValuePair<int,SnakeHead> item in uniqueHeads)
        {
            SnakeHead targetHead = item.Value;
            // 排除队友
            if (targetHead.teamID == _snakeHead.teamID)
            {
                // Team mode and a valid teamID were checked above, so the teamID compare is enough
                // here.
                continue;
            }
            
            // 遍历所有敌蛇，如果离它最近的蛇是正在包围它的队友，那么援助该队友
            SnakeHead assistSnakeHead = null;
            // Finds the nearest non-teammate of the enemy within 300, which may be this snake
            // itself. Assistance needs that snake to be on our team and to wrap the enemy by more
            // than 90°, measured every fourth segment.
            if (CheckEscape(targetHead,ref assistSnakeHead))
            {
                // 计算在攻击蛇所在的范围，包围度大于90度，那么就满足援助条件
                if (IsEncloseDegree(assistSnakeHead, targetHead, 90)&&assistSnakeHead.teamID==_snakeHead.teamID)
                {
                    // The ratio is besieger length / enemy length, and the highest one overwrites
                    // both ref outputs.
                    float ratio = (float) assistSnakeHead.bodyList.Count/targetHead.bodyList.Count;
                    if (ratio>maxRatio)
                    {
                        maxRatio = ratio;
                        _assistSnakeHead = assistSnakeHead;
                        _beAttackSnakeHead = targetHead;
                    }
                }
            }
        }
        
        // Success is read from _assistSnakeHead itself, so a non-null value passed in by the
        // caller also returns true.
        if (_assistSnakeHead!=null)
        {
            return true;
        }

        return false;
    }
}
