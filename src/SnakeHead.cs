/*
 * Runs one snake, player or AI, each frame. Update calls SnakeControl, which turns energy into
 * growth, steers the head, records each head position in headPath and lays body segments along
 * that trail. FixedUpdate tests the head against other snakes' bodies and against power-ups.
 * Eating candy in OnTriggerEnter2D raises currentEnergy, and CalcGrow turns that into one segment
 * at a time plus scale, spacing and zoom targets that are eased toward each frame. SnakeDie
 * spreads candy from the trail, then ResetSnake clears per-life state before the head returns to
 * the shared pool for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SnakeHead : MonoBehaviour
{
    /// <summary>
    /// Selects which sprite set SkinManager returns for head and segments; ChangeSkin moves it from
    /// Small to Middle once the head grows large enough.
    /// </summary>
    public SKINSIZE skinSize = SKINSIZE.Small;
    public Vector3 bombDest = Vector3.zero;
    public float lineSpeed = 130f, angleSpeed = 450f;
    /// <summary>
    /// Head positions with the newest first: Movement adds one node per frame, and CalcBodyPosition
    /// trims every node past the tail segment, so the list only spans the body's length.
    /// </summary>
    public LinkedList<Vector3> headPath = new LinkedList<Vector3>();  //autocalculate
    /// <summary>
    /// Segments in order from the head: index 0 follows closest, and only the last one has isTail
    /// set.
    /// </summary>
    public List<SnakeBody> bodyList = new List<SnakeBody>();  //autocalculate tail segment
    public Dictionary<Collider2D, int> colliderDict = new Dictionary<Collider2D, int>();
    /// <summary>
    /// A value of -1 means no team; in team mode two snakes that both have -1 still kill each
    /// other, because the same-team checks require a team other than -1.
    /// </summary>
    public int teamID = -1;
    public int maxLength = 50;
    public float snakeSize = 12f;
    /// <summary>
    /// Spacing, scale and camera zoom each have a current value and a target value; the Grow
    /// methods ease the current value toward its target by a fixed rate per second.
    /// </summary>
    public float snakeSizeTo = 12f;
    public float snakeScaleTo = 1f;
    public float cameraZoomSizeTo = 384f;
    
    /// <summary>
    /// currentEnergy changes right away when candy is eaten or boosting drains it; lastEnergy
    /// trails behind in 8% steps, and each step adds or removes one segment.
    /// </summary>
    public float currentEnergy = 10f;
    public float lastEnergy = 10f;
    float energyPerBody = 0.6f;
    public STATETYPE snakeState = STATETYPE.StateDead;
    public Dictionary<string, bool> hasFeatureDict = new Dictionary<string, bool>();
    
    public int snakeType = -1, startSegments = -1;
    public Vector3 startPosition = Vector3.zero;
    public bool firstFrame = true, canGrow = true;
    public float revengeLeftTime = -1;
    /// <summary>
    /// Sets how often CalcSnakeFade changes alpha while canHide is set; bodyFadeStep is the alpha
    /// change per tick, and its sign flips at 0 and 1 so the snake fades out and back in.
    /// </summary>
    TimedTask2 bodyFadeTimer = new TimedTask2(true, 0.03f);
    float bodyFadeStep = 0.01f;
    TimedTask2 mouthUpEffectTimer = new TimedTask2(false, 2f);
    TimedTask2 blinkingEyeTimer = new TimedTask2(true, 5f);
    public TimedTask2 spreadCandyTimer = new TimedTask2(false, 1f);
    int lastLargeCandyID = -1;
    /// <summary>
    /// Pitch index for the large-candy eating sound, and the direction it moves when consecutive
    /// large candies come from the same source.
    /// </summary>
    int largeCandyIndex = 0, largeCandyIndexTick = 1;
    /// <summary>
    /// While this timer runs, isPlayingLargeCandySound blocks new large-candy sounds, so a burst of
    /// pickups plays one sound per timer period.
    /// </summary>
    TimedTask2 largeCandySoundTimer = new TimedTask2(false, 0.08f);
    
    bool isPlayingLargeCandySound;
    
    public TimedTask2 changeSkinTimer;
    TimedTask2 growDownTimer;
    public bool hasPowerUpsSpeedUp = false;
    public string skinID;
    public Vector3 headDirection;
    public Vector3 destination;

    /// <summary>
    /// Result buffer for OverlapCircleNonAlloc in AttractCandy; at most 512 candies are handled per
    /// frame and any extra overlaps are not returned.
    /// </summary>
    Collider2D[] colliders = new Collider2D[512];
    public float bombSpeed = 0f;
    
    
    /// <summary>
    /// Counts the candies given out by the current spread-candy power-up; CheckSpreadCandy stops
    /// after 15.
    /// </summary>
    private int emitCandyNumber = 0;
    
    
    public RectTransform mapPointRectTransform;
    
    
    public bool isPlayer;
    public bool bEggFirst = false;
    public int snakeID;
    public CircleCollider2D circleCollider2D;
    public float mouthRadius;
    public bool relive = false;
    public bool canHide = false;
    public bool canRevenge = false;
    public bool isStop = false;
    public SnakeHead revengeSnakeHead;
    public SpriteRenderer sr;
    public bool bSmallBoss = false;
    public bool bMiddleBoss = false;
    public bool bLargeBoss = false;
    
    
    public MouthUpEffect mouthUpEffect;
    public BossParticleEffect bossParticleEffect;
    public EmitIndicatorEffect emitIndicatorEffect;
    public BlinkingEffect blinkingEffect;
    
    public bool isDrawSelf;
    public float runRadius;
    public Vector2 crossPoint1;
    public bool isDrawEnemy;
    public Vector2 massCenter2;
    public float collisionRadius;
    public float safeRadius;
    public Vector2 otherDest = Vector2.zero;
    
    private void OnDrawGizmos()
    {
    }
    
    void Awake()
    {
        // These four keys are the only features SetFeature can change, since it ignores names that
        // are not already in the dictionary.
        hasFeatureDict.Add("IgnoreColorDiamond", true);
        hasFeatureDict.Add("SmallBoss", false);
        hasFeatureDict.Add("MiddleBoss", false);
        hasFeatureDict.Add("LargeBoss", false);
    }
    
    void Start()
    {
        // The head starts facing +X; Movement keeps headDirection and the transform's rotation
        // turning by the same angle, so they stay aligned.
        headDirection = new Vector3(1f, 0f, 0f);
        growDownTimer = new TimedTask2(true, 0.1f);
        changeSkinTimer = new TimedTask2(false, 0.03f);
        // The mouth starts at the base tier; AttractCandy and HitPowerUps compare mouthRadius
        // against the three config radii to find the current tier.
        mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadius;
        circleCollider2D = GetComponent<CircleCollider2D>();
    }
    
    void Update()
    {
        SnakeControl();
        // Once this timer fires, it lets the next large candy play its sound again.
        if (largeCandySoundTimer.GetActive())
        {
            largeCandySoundTimer.AddTime();
            if (largeCandySoundTimer.IsTimeUp())
            {
                isPlayingLargeCandySound = false;
                largeCandySoundTimer.Reset();
                largeCandySoundTimer.SetActive(false);
            }
        }
    }
    
    private void FixedUpdate()
    {
        // Body and power-up hits are found by manual distance tests in FixedUpdate, while
        // head-to-head, candy and wall contacts come through OnTriggerEnter2D.
        CollisionDetection();
    }
    
    public void SnakeControl()
    {
        // While the level is paused, nothing runs: no growth, movement, input or candy attraction.
        if (!UnitySingletonPersistent<LevelManager>.Instance.isPaused)
        {
            // The boss flags are only ever set to true here; clearing a feature later leaves them
            // set.
            if (GetFeature("SmallBoss"))
            {
                bSmallBoss = true;
            }
            if (GetFeature("MiddleBoss"))
            {
                bMiddleBoss = true;
            }
            if (GetFeature("LargeBoss"))
            {
                bLargeBoss = true;
            }
            
            // Growth runs before movement, so segments added this frame are already positioned by
            // CalcBodyPosition in the same frame.
            CalcSpeedUpEnergy();  //calc if head speed back to normal
            
            CalcGrow();     //calc patch length
            GrowFollowDistance();
            GrowScale();
            
            if (isPlayer)
            {
                GrowCameraZoom();   //camera zoom
            }
            
            ChangeSkin();
            
            RevengeLockPlayer();    //Revenge system
            
            // The first frame after a spawn or reset only clears the flag; movement and segment
            // layout start on the next frame.
            if (firstFrame)
            {
                firstFrame = false;
            }
            else
            {
                // A stopped snake stays still and spreads no candy, but the player's time, length
                // and rank are still updated below.
                if (!isStop)
                {
                    Movement();
                    CalcBodyPosition();     //motion of snake
                    if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
                    {
                        CheckSpreadCandy();
                        CheckMouthUpEffect();
                    }
                }
                
                if (isPlayer)
                {
                    CalcPlayerData();
                    if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
                    {
                        LevelComplete();    //load complete scene (time up , level clear)
                        BlinkingEye();
                    }
                }
            }
            
            if (canHide)
            {
                HideBody();
            }
            
            // Candy attraction and the gradual skin change still run while the snake is stopped or
            // in its first frame.
            AttractCandy();  //attract candy in nearby
            
            ChangeSkinInFly(); // change snake skin in fly
            
            // Input is read last, so a boost speed change takes effect in the next frame's
            // Movement.
            UserInput();
        }
    }
    
    public void ChangeSkinInFly()
    {
        // Each time the timer fires, one segment is repainted, so a new skin moves down the body a
        // segment at a time.
        if (changeSkinTimer.GetActive())
        {
            changeSkinTimer.AddTime();
            if (changeSkinTimer.IsTimeUp())
            {
                changeSkinTimer.Reset();
                ChangeBodySegmentSkin();
            }
        }
    }
    
    //change body segment skin by segment
    public void ChangeBodySegmentSkin()
    {
        int n = bodyList.Count;
        for (int i = 0; i < n; ++i)
        {
            SnakeBody seg = bodyList[i];
            if (seg.skinID != skinID)
            {
                // The segment index picks the sprite, so patterned skins stay in the same order
                // along the body.
                seg.sr.sprite = UnitySingletonPersistent<SkinManager>.Instance.GetBodySprite(skinID, i, skinSize);
                seg.skinID = skinID;
                if (i == n - 1)
                {
                    changeSkinTimer.SetActive(false);
                }
                return;
            }
        }

        changeSkinTimer.SetActive(false);
    }
    
    public void LevelComplete()
    {
        // Clearing the level takes priority: if both conditions hold in the same frame, the
        // success cutscene is chosen.
        if (UnitySingletonPersistent<GameManager>.Instance.IsLevelClear())
        {
            UnitySingletonPersistent<UIManager>.Instance.ChangeToCutSceneSuccess();
        }
        else if (UnitySingletonPersistent<GameManager>.Instance.IsTimeUp())
        {
            UnitySingletonPersistent<UIManager>.Instance.ChangeToCutSceneRetry();
        }
    }
    
    public void SetSkinID(string _skinID)
    {
        skinID = _skinID;
    }
    
    public void CalcSpeedUpEnergy()
    {
        // Boosting costs energy only at exactly the config high speed, without the speed-up
        // power-up, and only for snakes that can grow.
        if (lineSpeed == UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh && !hasPowerUpsSpeedUp && canGrow)
        {
            if (growDownTimer.GetActive())
            {
                growDownTimer.AddTime();
                if (growDownTimer.IsTimeUp())
                {
                    growDownTimer.Reset();
                    // Snakes with 6 or fewer segments boost for free; longer ones lose 0.012
                    // energy per tick, which CalcGrow later turns into lost segments.
                    if (bodyList.Count > 6)
                    {
                        currentEnergy -= 0.012f;
                    }
                }
            }
        }
    }
    
    public void Movement2()
    {
        //Snake Head Motion
        if (isPlayer)
        {
            if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
            {
                destination = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                destination.z = 0f;
            }
        }
        
        Vector3 dir = destination - this.transform.position;
        transform.right = Vector3.Lerp(transform.right, dir, (Time.deltaTime * angleSpeed)).normalized;
        Vector3 vel = transform.right * (Time.deltaTime * lineSpeed);
        transform.position += vel;
        headPath.AddFirst(transform.position);
    }
    
    public void Movement()
    {
        if (isPlayer)
        {
            // In demo mode, or outside the play state, the player's destination is not taken from
            // the mouse, so whatever was last assigned stays in use.
            if (!UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode)
            {
                if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
                {
                    destination = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                }
            }
        }

        // The destination is flattened onto the z = 0 plane, so the screen-to-world conversion
        // does not tilt the direction vector.
        destination = VectorTool.ZeroZAxis(destination);
        
        Vector3 toDestination = destination - this.transform.position;
        
        // Vector2.Angle gives an unsigned angle from 0 to 180 degrees; the z of the cross product
        // supplies the turn direction, where positive means counter-clockwise.
        float angleToRotate = Vector2.Angle(headDirection, toDestination);
        float sign = Mathf.Sign(Vector3.Cross(headDirection, toDestination).z);
        // The turn per frame is capped at angleSpeed times the frame time. For example, at 450
        // degrees per second and a 0.02 s frame, the cap is 9 degrees, so a target only 5 degrees
        // away is reached exactly instead of being overshot.
        float rotateAngle = sign * Time.deltaTime * angleSpeed;
        if (Mathf.Abs(rotateAngle) > angleToRotate)
        {
            rotateAngle = sign * angleToRotate;
        }
        
        headDirection = Quaternion.Euler(0f, 0f, rotateAngle) * headDirection;
        // The same angle is applied to the transform so the head sprite faces headDirection.
        transform.Rotate(Vector3.forward, rotateAngle);

        Vector3 forwardMove = headDirection.normalized * (Time.deltaTime * lineSpeed);
        transform.position += forwardMove;
        
        // Every frame adds one path node, even when the head barely moved; CalcBodyPosition walks
        // these nodes by distance, so node spacing varies with frame time and speed.
        headPath.AddFirst(transform.position);
        
        if (emitIndicatorEffect != null)
        {
            // The indicator scale grows with length: 0.5 at 9 segments and about 1.0 at 50, since
            // 0.5 + 41 × 0.0122 ≈ 1.0.
            float percent = 0.5f + (bodyList.Count - 9) * 0.0122f;
            
            // Vertical offset above the head in world units: half the scaled head sprite width
            // plus a term that grows with the indicator scale. It is then converted to screen
            // space because the indicator sits on the UI canvas.
            float size = sr.sprite.rect.width / 2f * this.transform.localScale.x + (percent * 41f) + 25f;
            emitIndicatorEffect.transform.position = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y + size, transform.position.z));
            emitIndicatorEffect.transform.localScale = new Vector3(percent, percent, 1f);
        }
    }
    
    void UserInput()
    {
        if (isPlayer)
        {
            if (!UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode)
            {
                if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
                {
                    // Boosting needs more than 5 segments; GrowDown resets lineSpeed below 6
                    // segments, so a shrinking snake falls out of boost.
                    if ((Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space)) && bodyList.Count > 5)  //after play sound speed up
                    {
                        // The speeds switch only from the exact config values, so the speed-up
                        // sound plays once per press and a speed set elsewhere is left alone.
                        if (lineSpeed == UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed)
                        {
                            lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh;
                            UnitySingletonPersistent<SoundManager>.Instance.PlaySpeedUp();
                        }
                        if (angleSpeed == UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed)
                        {
                            angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh;
                        }
                    }
                    else  //regain normal speed (mouse up event)
                    {
                        // Releasing the input restores the normal speeds and plays the slow-down
                        // sound once, when the snake was boosting.
                        if (lineSpeed == UnitySingletonPersistent<ConfigManager>.Instance.lineSpeedHigh)
                        {
                            lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
                            UnitySingletonPersistent<SoundManager>.Instance.PlaySpeedDown();
                        }
                        if (angleSpeed == UnitySingletonPersistent<ConfigManager>.Instance.angleSpeedHigh)
                        {
                            angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
                        }
                    }
                }
            }
        }
    }
 
    public void AttractCandy()
    {
        // The attraction radius is the head's scaled collider radius plus the mouth tier's extra
        // reach, so the mouth power-up widens it without changing the collider.
        float radius = circleCollider2D.radius * transform.localScale.x + mouthRadius;
        
        int candyLayerIndex = LayerMask.NameToLayer("CandyLayer");
        int largeCandyLayerIndex = LayerMask.NameToLayer("LargeCandyLayer");
        // The layer mask selects only the two candy layers, so snakes and power-ups are never
        // returned as hits.
        int layerMask = (1 << candyLayerIndex) | (1 << largeCandyLayerIndex);
        
        int hitCount = Physics2D.OverlapCircleNonAlloc(transform.position, radius, colliders, layerMask);
        for (int i = 0; i < hitCount; ++i)
        {
            Collider2D hit = colliders[i];
            Candy candy = hit.GetComponent<Candy>();
            // Emitted candy is skipped here and also cannot be eaten in OnTriggerEnter2D.
            if (candy.isEmitted)
            {
                continue;
            }
            
            candy.isAttractted = true;
            
            // The pull speed is chosen by matching the mouth tier exactly; any radius other than
            // the base and medium ones gets the high speed.
            if (mouthRadius == UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadius)
            {
                candy.SetAttractSpeed(UnitySingletonPersistent<ConfigManager>.Instance.candyAttractSpeed);
            }
            else if (mouthRadius == UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusMedia)
            {
                candy.SetAttractSpeed(UnitySingletonPersistent<ConfigManager>.Instance.candyAttractSpeedMedia);
            }
            else
            {
                candy.SetAttractSpeed(UnitySingletonPersistent<ConfigManager>.Instance.candyAttractSpeedHigh);
            }
            // The candy records which head is pulling it; when two heads overlap the same candy in
            // one frame, the one that runs last sets it.
            candy.attractSnakeHead = this;
        }
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Triggers can still arrive for a head that died earlier in the same physics step; an
        // inactive head is ignored.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            SnakeHead hitSnake = other.GetComponent<SnakeHead>();
            if (hitSnake != null)
            {
                // If Scene Is Team And Other Snake Members Then No Die
                if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
                {
                    // Only team-mode snakes on the same real team pass through each other; any
                    // other head-to-head contact kills this snake, and the other snake decides its
                    // own fate in its own callback.
                    if (hitSnake.teamID == teamID)
                    {
                        if (teamID != -1)
                        {
                            return;
                        }
                    }
                }
                SnakeDie(hitSnake, "by head");
                return;
            }
        }
        
        Candy candy = other.GetComponent<Candy>();
        if (candy != null)
        {
            if (candy.isEmitted)
            {
                return;
            }
            if (canGrow)
            {
                // Energy is added only when the snake may grow and is below maxLength, but the
                // candy is still eaten and returned to the pool.
                if (bodyList.Count < maxLength)
                {
                    currentEnergy += candy.energy;
                }
            }
            
            if (!candy.isLargeCandy)
            {
                // Only ordinary candy is counted against the level's candy total; large candy,
                // such as candy spread when a snake dies, is not.
                --UnitySingletonPersistent<LevelManager>.Instance.candyCurrentNumber;
            }
            if (candy.isLargeCandy && isPlayer)
            {
                if (!isPlayingLargeCandySound)
                {
                    // Consecutive large candies from the same source snake step the sound index up
                    // and down between -1 and 21. It climbs to 21, where the step flips to -1,
                    // then falls to -1, where it flips back to +1. A new source restarts at 0.
                    if (lastLargeCandyID == candy.snakeID)
                    {
                        largeCandyIndex += largeCandyIndexTick;
                        if (largeCandyIndex > 20)
                        {
                            largeCandyIndexTick = -1;
                        }
                        if (largeCandyIndex < 0)
                        {
                            largeCandyIndexTick = 1;
                        }
                        UnitySingletonPersistent<SoundManager>.Instance.PlayEatLargeCandy(largeCandyIndex);
                        isPlayingLargeCandySound = true;
                        largeCandySoundTimer.SetActive(true);
                    }
                    else
                    {
                        lastLargeCandyID = candy.snakeID;
                        largeCandyIndex = 0;
                        largeCandyIndexTick = 1;
                        UnitySingletonPersistent<SoundManager>.Instance.PlayEatLargeCandy(largeCandyIndex);
                        isPlayingLargeCandySound = true;
                        largeCandySoundTimer.SetActive(true);
                    }
                }
            }
            
            // The candy is reset before it goes back to the pool, so a reused candy does not keep
            // its emitted or attracted state.
            candy.ResetCandy();
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(candy.gameObject);

            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentCandy;
            }
        }
        else
        {
            // Any contact that is not a head or a candy counts as a wall, but only while a level
            // is being played.
            if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
            {
                SnakeDie(null, "by wall");   //hit wall
                return;
            }
        }
    }
    
    public void CalcGrow()
    {
        // Above 100 segments, energy cannot rise past lastEnergy, so growth stops; below 6
        // segments, it cannot fall under lastEnergy, so the snake never shrinks that far.
        if (bodyList.Count > 100)
        {
            if (currentEnergy > lastEnergy)
            {
                currentEnergy = lastEnergy;
            }
        }
        if (bodyList.Count < 6)
        {
            if (currentEnergy < lastEnergy)
            {
                currentEnergy = lastEnergy;
            }
        }
        
        float currentEnergyChange = currentEnergy - lastEnergy;
        // Each step is 8% of lastEnergy, and at most one step happens per frame. For example, with
        // lastEnergy 10 and currentEnergy 11, the gap of 1 exceeds 0.8, so lastEnergy becomes 10.8
        // and one segment is added. The next frame's gap of 0.2 is under 0.864, so nothing
        // happens.
        float currentEnergyChangeUp = lastEnergy * 0.08f;  //up step percentage
        float currentEnergyChangeDown = lastEnergy * 0.08f;  //down step percentage
        if (currentEnergyChange > currentEnergyChangeUp)
        {
            lastEnergy += currentEnergyChangeUp;
            GrowUp();
        }
        else if (currentEnergyChange < 0f)
        {
            // Shrinking is symmetric: at currentEnergy 9 and lastEnergy 10, the gap of 1 exceeds
            // 0.8, so lastEnergy drops to 9.2 and one segment is removed.
            if (Mathf.Abs(currentEnergyChange) > currentEnergyChangeDown)
            {
                lastEnergy -= currentEnergyChangeDown;
                GrowDown();
            }
        }
    }
    
    public void GrowUp()
    {
        // Each step raises the targets by a fixed ratio: for example, scale 1.0 → 1.025, spacing
        // 12 → 12.276 and camera zoom 384 → 384.768. The Grow methods then ease toward these
        // targets over the following frames.
        SetScaleTo(snakeScaleTo * 1.025f);
        GrowLength(true);
        SetSizeTo(snakeSizeTo * 1.023f);
        SetCameraZoomSizeTo(cameraZoomSizeTo * 1.002f);
    }
    
    public void GrowDown()
    {
        SetScaleTo(snakeScaleTo * 0.975f);
        GrowLength(false);
        // speed control
        if (bodyList.Count < 6)
        {
            // Below 6 segments, boosting is no longer allowed, so the speed drops straight back to
            // normal.
            lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
        }
        SetSizeTo(snakeSizeTo * 0.977f);
        // Camera zoom shrinks by 0.2% per step but never below the config's normal camera size.
        float targetCameraSize = Mathf.Max(cameraZoomSizeTo * 0.998f, UnitySingletonPersistent<ConfigManager>.Instance.normalCameraSize);
        SetCameraZoomSizeTo(targetCameraSize);
    }
    
    /// <summary>
    /// Only raises the target: a value at or below the current snakeSizeTo is ignored.
    /// </summary>
    public void SetSizeTo(float _sizeTo)
    {
        if (_sizeTo > snakeSizeTo)
        {
            snakeSizeTo = _sizeTo;
        }
    }
    
    /// <summary>
    /// Only raises the target, in the same way as SetSizeTo: smaller scale requests leave
    /// snakeScaleTo unchanged.
    /// </summary>
    public void SetScaleTo(float _scaleTo)
    {
        if (_scaleTo > snakeScaleTo)
        {
            snakeScaleTo = _scaleTo;
        }
    }
    
    public void SetCameraZoomSizeTo(float _sizeTo)
    {
        cameraZoomSizeTo = _sizeTo;
    }
    
    public void SnakeDie(SnakeHead _killedBySnakeHead = null, string _byWhat = "none")
    {
        // player
        if (isPlayer)
        {
            // player status pattern
            UnitySingletonPersistent<PlayerManager>.Instance.isPlayerDead = true;
            
            // reborn timer
            UnitySingletonPersistent<GameManager>.Instance.relivePlayerTimer.SetActive(true);
            // show map crucifix symbol
            if (UnitySingletonPersistent<UIManager>.Instance.mapRedCrossRectTransform == null)
            {
                UnitySingletonPersistent<PlayerManager>.Instance.lastPlayerDeadPosition = transform.position;
                UnitySingletonPersistent<UIManager>.Instance.showRedCrossTimer.SetActive(true);
                ExtendGameObject redCrossObject = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.MAPREDCROSS);
                UnitySingletonPersistent<UIManager>.Instance.mapRedCrossRectTransform = redCrossObject.GetComponent<RectTransform>();
                redCrossObject.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.toolBarMap.transform);
            }
            else
            {
                UnitySingletonPersistent<PlayerManager>.Instance.lastPlayerDeadPosition = transform.position;
                UnitySingletonPersistent<UIManager>.Instance.showRedCrossTimer.Reset();
                UnitySingletonPersistent<UIManager>.Instance.showRedCrossTimer.SetActive(true);
            }
        }
        else
        {
            //AI snake save data for relive
            if (relive)
            {
                // Only AI snakes marked relive save spawn data, which the GameManager stack holds
                // for respawning.
                PushSnakeData(_killedBySnakeHead);
            }
        }
        
        if (UnitySingletonPersistent<LevelManager>.Instance.sceneDeadCandy)
        {
            // The dead snake's candy is spread along headPath before ResetSnake clears that trail;
            // reversing the order would leave no path to spread along.
            UnitySingletonPersistent<GameManager>.Instance.SpreadDeadCandy(headPath, this, _killedBySnakeHead);
        }
        
        // play sound
        if (GetFeature("SmallBoss") || GetFeature("MiddleBoss") || GetFeature("LargeBoss"))
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlayBossDead(transform.position);
        }
        else
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlaySnakeDead(transform.position);
        }
        
        ResetSnake();
        
        // The head leaves the live snake list before it is pooled, so ranking and AI code stop
        // seeing it.
        UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList.Remove(this);
        UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(gameObject);
    }
    
    /// <summary>
    /// Restores every per-life field, because heads are pooled and reused. It releases every effect
    /// and map marker attached to this head, returns all segments to the pool with full alpha, and
    /// empties headPath. Speeds, size and target scale are set to 0, so a spawner has to set them
    /// again before the snake moves sensibly.
    /// </summary>
    public void ResetSnake()
    {
        Color clearWhite = new Color(1f, 1f, 1f, 1f);
        //move snake to default
        transform.position = Vector3.zero;
        
        startSegments = -1;
        startPosition = Vector3.zero;
        firstFrame = true;
        relive = false;
        canHide = false;
        canGrow = true;
        canRevenge = false;
        isStop = false;
        revengeSnakeHead = null;
        revengeLeftTime = -1;
        //adjust move speed to zero
        lineSpeed = 0f;
        angleSpeed = 0f;
        snakeSize = 0f;
        snakeSizeTo = 0f;
        
        //adjust scale to 1 (default)
        transform.localScale = Vector3.one;
        snakeScaleTo = 0f;
        //snake state
        snakeState = STATETYPE.StateDead;
        //grow length and thickness
        currentEnergy = 10f;
        lastEnergy = 10f;
        hasPowerUpsSpeedUp = false;
        mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadius;
        
        if (sr != null)
        {
            sr.color = clearWhite;
        }
        
        spreadCandyTimer.SetDuration(1f);
        spreadCandyTimer.SetActive(false);
        
        mouthUpEffectTimer.SetActive(false);
        bEggFirst = false;
        
        lastLargeCandyID = -1;
        largeCandyIndex = 0;
        
        if (mouthUpEffect != null)
        {
            mouthUpEffect.PlayAnimationDefault();
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(mouthUpEffect.gameObject);
            mouthUpEffect = null;
        }
        
        if (bossParticleEffect != null)
        {
            bossParticleEffect.StopParticle();
            bossParticleEffect.transform.SetParent(null);
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(bossParticleEffect.gameObject);
            bossParticleEffect = null;
        }
        
        if (emitIndicatorEffect != null)
        {
            emitIndicatorEffect.transform.SetParent(null);
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(emitIndicatorEffect.gameObject);
            emitIndicatorEffect = null;
            
            emitCandyNumber = 0;
        }
        
        if (blinkingEffect != null)
        {
            blinkingEffect.OpenEye();
            blinkingEffect.transform.SetParent(null);
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(blinkingEffect.gameObject);
            blinkingEffect = null;
        }
        
        if (mapPointRectTransform != null)
        {
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(mapPointRectTransform.gameObject);
            mapPointRectTransform = null;
        }
        
        // isPlayer is read here before it is cleared below, so the camera stops following only if
        // this head was the player.
        if (isPlayer)    //player head
        {
            Camera.main.GetComponent<CameraLookat>().player = null;
        }
        else
        {
            AIControl aicontrol = GetComponent<AIControl>();
            if (aicontrol != null)
            {
                // An AI snake that was attacking is sent back to wandering before its AI is
                // cleared and disabled.
                if (aicontrol.GetFSMSys().CurrentStateType == STATETYPE.StateAttack)
                {
                    aicontrol.GetFSMSys().ChangeState(STATETYPE.StateWander);
                }
            }
        }
        isPlayer = false;
        //clear contacting list in teleport
        colliderDict.Clear();
        
        AIControl aiControl = GetComponent<AIControl>();
        if (aiControl != null)
        {
            aiControl.ClearStates();
            aiControl.Disable();
        }
        
        // Segments are set back to opaque white before pooling, so a segment faded by HideBody
        // does not come back invisible in another snake.
        foreach (SnakeBody body in bodyList)
        {
            if (body.sr != null)
            {
                body.sr.color = clearWhite;
            }
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(body.gameObject);
        }
        bodyList.Clear();
        headPath.Clear();
    }
    
    public void PushSnakeData(SnakeHead _killedBySnakeHead)
    {
        SnakeData snakeData = new SnakeData();
        snakeData.isPlayer = false;
        // The data saves the spawn settings (start segments and position), not the length at
        // death, so a revived snake starts over.
        snakeData.segments = startSegments;
        snakeData.position = startPosition;
        snakeData.skinID = skinID;
        snakeData.snakeType = GetSnakeType();
        snakeData.relive = relive;
        snakeData.canGrow = canGrow;
        snakeData.canHide = canHide;
        snakeData.teamID = teamID;
        snakeData.maxLength = maxLength;
        snakeData.canRevenge = canRevenge;
        snakeData.IgnoreColorDiamond = GetFeature("IgnoreColorDiamond");
        snakeData.SmallBoss = GetFeature("SmallBoss");
        snakeData.MiddleBoss = GetFeature("MiddleBoss");
        snakeData.LargeBoss = GetFeature("LargeBoss");
        if (_killedBySnakeHead != null)
        {
            // Random.Range with integers excludes the maximum, so this draws 1 to 99 and 20 of
            // those 99 values, about 20%, make the revived snake hunt its killer for 60 to 180
            // seconds.
            if (Random.Range(1, 100) <= 20)
            {
                snakeData.revengeSnakeHead = _killedBySnakeHead;
                snakeData.revengeLeftTime = Random.Range(60f, 180f);
            }
        }
        UnitySingletonPersistent<GameManager>.Instance.reliveSnakeStack.Push(snakeData);
    }
    
    public void AddBody(int num)
    {
        for (int i = 0; i < num; ++i)
        {
            AddSnakeBody();
        }
    }
    
    /// <summary>
    /// Appends one segment at the tail. Its spacing is (index + 1) × snakeSize along the path: with
    /// snakeSize 12, the third segment (index 2) follows 36 units behind the head. Its collider
    /// radius is half the sprite width times the head's current scale.
    /// </summary>
    void AddSnakeBody()
    {
        ExtendGameObject seg = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.SNAKEBODY);
        SpriteRenderer sr = seg.GetComponent<SpriteRenderer>();
        SnakeBody snakeBodyScript = seg.GetComponent<SnakeBody>();
        snakeBodyScript.sr = sr;
        sr.sprite = UnitySingletonPersistent<SkinManager>.Instance.GetBodySprite(skinID, bodyList.Count, skinSize);
        snakeBodyScript.colliderRadius = sr.sprite.rect.width / 2f; // the radius form consider width
        snakeBodyScript.rigidBody = seg.GetComponent<Rigidbody2D>();
        snakeBodyScript.followDistance = (bodyList.Count + 1) * snakeSize;
        snakeBodyScript.isTail = true;
        snakeBodyScript.head = this;
        snakeBodyScript.snakeID = snakeID;
        snakeBodyScript.teamID = teamID;
        
        seg.transform.localScale = this.transform.localScale;
        snakeBodyScript.colliderRadius = snakeBodyScript.colliderRadius * this.transform.localScale.x;  //the radius form consider scale
        
        snakeBodyScript.skinID = this.skinID;
        // Each later segment has a lower sorting order, so it draws behind the one before it and
        // the head stays on top.
        sr.sortingOrder = -(bodyList.Count + 1);
        
        // For a hiding snake, the new segment's alpha continues the fade wave: it is the previous
        // piece's alpha minus five of its fade steps, clamped to 0 to 1, with the step sign
        // flipped at either limit. This matches how CalcSnakeFade moves alpha.
        if (canHide)
        {
            float bodyOpacity = 1f;
            if (bodyList.Count <= 0)
            {
                bodyOpacity = this.sr.color.a - bodyFadeStep * 5f;
                if (bodyOpacity > 1f)
                {
                    bodyOpacity = 1f;
                    snakeBodyScript.bodyFadeStep = Mathf.Abs(snakeBodyScript.bodyFadeStep);
                }
                if (bodyOpacity < 0f)
                {
                    bodyOpacity = 0f;
                    snakeBodyScript.bodyFadeStep = -1f * Mathf.Abs(snakeBodyScript.bodyFadeStep);
                }
            }
            else
            {
                bodyOpacity = bodyList[bodyList.Count - 1].sr.color.a - bodyList[bodyList.Count - 1].bodyFadeStep * 5f;
                if (bodyOpacity > 1f)
                {
                    bodyOpacity = 1f;
                    snakeBodyScript.bodyFadeStep = Mathf.Abs(snakeBodyScript.bodyFadeStep);
                }
                if (bodyOpacity < 0f)
                {
                    bodyOpacity = 0f;
                    snakeBodyScript.bodyFadeStep = -1f * Mathf.Abs(snakeBodyScript.bodyFadeStep);
                }
            }
            Color snakeBodyColor = new Color(sr.color.r, sr.color.g, sr.color.b, bodyOpacity);
            sr.color = snakeBodyColor;
        }

        seg.transform.position = this.transform.position;
        // The new segment starts on the current tail, or on the head when the body is empty, so it
        // does not appear from elsewhere before CalcBodyPosition places it.
        if (bodyList.Count > 0)
        {
            seg.transform.position = bodyList[bodyList.Count - 1].transform.position;
        }

        // Only the newly added segment is marked as tail, and only the tail trims headPath.
        foreach (SnakeBody sb in bodyList)
        {
            sb.isTail = false;
        }
        bodyList.Add(snakeBodyScript);
    }
    
    void RemoveSnakeBody()
    {
        // At least one segment always remains; a shrink request with a single segment does
        // nothing.
        if (bodyList.Count < 2)
        {
            return;
        }

        bodyList[bodyList.Count - 1].isTail = false;
        bodyList[bodyList.Count - 2].isTail = true;
        UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(bodyList[bodyList.Count - 1].gameObject);
        bodyList.RemoveAt(bodyList.Count - 1);
    }
    
    public void GrowFollowDistance()
    {
        if (snakeSize == snakeSizeTo)
        {
            return;
        }
        if (snakeSize < snakeSizeTo)
        {
            // snakeSize moves toward its target at sizeSpeed per second and is clamped, so it
            // stops exactly on the target.
            snakeSize += UnitySingletonPersistent<ConfigManager>.Instance.sizeSpeed * Time.deltaTime;
            if (snakeSize > snakeSizeTo)
            {
                snakeSize = snakeSizeTo;
            }
        }
        else
        {
            snakeSize -= UnitySingletonPersistent<ConfigManager>.Instance.sizeSpeed * Time.deltaTime;
            if (snakeSize < snakeSizeTo)
            {
                snakeSize = snakeSizeTo;
            }
        }

        // Spacing is recomputed for every segment each frame it changes: with snakeSize 12,
        // segment 0 sits 12 units along the path and segment 4 sits 60 units along.
        for (int i = 0; i < bodyList.Count; ++i)
        {
            SnakeBody seg = bodyList[i];
            seg.followDistance = (i + 1) * snakeSize;
        }
    }
    
    public void GrowScale()
    {
        // Scale moves toward snakeScaleTo at scaleSpeed per second; the step is clamped so it ends
        // exactly on the target.
        float step = UnitySingletonPersistent<ConfigManager>.Instance.scaleSpeed * Time.deltaTime;
        if (this.transform.localScale.x == snakeScaleTo)
        {
            return;
        }
        if (this.transform.localScale.x < snakeScaleTo)
        {
            step = Mathf.Sign(snakeScaleTo - this.transform.localScale.x) * step;
            if (this.transform.localScale.x + step > snakeScaleTo)
            {
                step = snakeScaleTo - this.transform.localScale.x;
            }
        }
        else
        {
            step = Mathf.Sign(snakeScaleTo - this.transform.localScale.x) * step;
            if (this.transform.localScale.x + step < snakeScaleTo)
            {
                step = snakeScaleTo - this.transform.localScale.x;
            }
        }
        
        
        this.transform.localScale = new Vector3(this.transform.localScale.x + step, this.transform.localScale.y + step, 1f);
        
        if (bossParticleEffect != null)
        {
            // The boss particle effect is reset to unit local scale each frame, so the head's
            // scale change does not change its size through this field.
            bossParticleEffect.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        for (int i = 0; i < bodyList.Count; ++i)
        {
            SnakeBody body = bodyList[i];
            // Segments get the same additive step as the head, and their collider radius is
            // recomputed from the new scale so body collision tests match the visible size.
            body.transform.localScale = new Vector3(body.transform.localScale.x + step, body.transform.localScale.y + step, 1f);
            body.colliderRadius = body.sr.sprite.rect.width / 2f * body.transform.localScale.x;
        }
    }
    
    public void GrowLength(bool _isUp)
    {
        if (_isUp)
        {
            AddSnakeBody();
        }
        else
        {
            RemoveSnakeBody();
        }
    }
    
    public void GrowCameraZoom()
    {
        // The main camera's orthographic size eases toward cameraZoomSizeTo at cameraZoomSpeed per
        // second, using the same clamped stepping as GrowScale.
        float step = UnitySingletonPersistent<ConfigManager>.Instance.cameraZoomSpeed * Time.deltaTime;
        if (Camera.main.orthographicSize == cameraZoomSizeTo)
        {
            return;
        }
        if (Camera.main.orthographicSize < cameraZoomSizeTo)
        {
            step = Mathf.Sign(cameraZoomSizeTo - Camera.main.orthographicSize) * step;
            if (Camera.main.orthographicSize + step > cameraZoomSizeTo)
            {
                step = cameraZoomSizeTo - Camera.main.orthographicSize;
            }
        }
        else
        {
            step = Mathf.Sign(cameraZoomSizeTo - Camera.main.orthographicSize) * step;
            if (Camera.main.orthographicSize + step < cameraZoomSizeTo)
            {
                step = cameraZoomSizeTo - Camera.main.orthographicSize;
            }
        }
        
        Camera.main.orthographicSize += step;
    }
    
    /// <summary>
    /// Places each segment at its followDistance of arc length along headPath, measured from the
    /// newest point. One pass walks the path once for all segments, keeping the total distance used
    /// so far. If the path is shorter than a segment's spacing, that segment and all after it stay
    /// where they were this frame.
    /// </summary>
    public void CalcBodyPosition()
    {
        if (headPath.Count < 2)
        {
            return;
        }

        float distance = 0f;
        Vector3 prevPos = headPath.First.Value;
        LinkedListNode<Vector3> current = headPath.First.Next;
        foreach (SnakeBody seg in bodyList)
        {
            // Only the distance still needed past the previous segment is searched. For example,
            // with nodes 2 units apart and followDistance 12, five edges leave 2 still needed, and
            // the sixth edge gives r = 1.
            float followDistance = seg.followDistance - distance;
            for (; current != null; current = current.Next)
            {
                Vector3 currentPos = current.Value;
                Vector3 v = currentPos - prevPos;
                float d = v.magnitude;
                if (d >= followDistance)
                {
                    float r = followDistance / d;
                    // d × r equals the remaining followDistance, so the total distance becomes
                    // exactly this segment's spacing.
                    distance += d * r;
                    currentPos = prevPos + v * r;
                    seg.transform.position = currentPos;
                    // The segment faces from the older node toward the newer one, which is the
                    // direction of travel, so it points toward the head.
                    seg.transform.right = (-1f * v).normalized;
                    if (seg.isTail)
                    {
                        // Nodes past the tail are no longer needed, and removing them keeps
                        // headPath from growing every frame.
                        while (current.Next != null)
                        {
                            headPath.Remove(current.Next);
                        }
                    }
                    prevPos = currentPos;
                    // The next segment measures from the interpolated position to this same node,
                    // so no part of the trail is skipped.
                    break;
                }
                else
                {
                    // Records the last path node a segment has passed.
                    seg.pathNode = current;
                    followDistance -= d;
                    distance += d;
                    prevPos = currentPos;
                }
            }
        }
    }
    
    public void ChangeSkin()
    {
        // The switch happens once, when the head scale first reaches 1.5 while on the small skin;
        // no code here switches back or moves on to larger sizes.
        if (transform.localScale.x >= 1.5f)
        {
            if (skinSize == SKINSIZE.Small)
            {
                ChangeSkinSize(SKINSIZE.Middle);
            }
        }
    }
    
    void ChangeSkinSize(SKINSIZE _skinSize)
    {
        skinSize = _skinSize;
        
        //head
        float headOriginalSpriteWidth = sr.sprite.rect.width;
        sr.sprite = UnitySingletonPersistent<SkinManager>.Instance.GetHeadSprite(skinID, _skinSize);
        float headCurrentSpriteWidth = sr.sprite.rect.width;
        // Keeps the on-screen size unchanged across sprite sizes. For example, with an old width
        // of 64 and a new width of 96, the scale becomes 64 × 1.5 / 96 = 1.0.
        float newScale = (headOriginalSpriteWidth * 1.5f) / headCurrentSpriteWidth;
        transform.localScale = new Vector3(newScale, newScale, 1f);
        
        // adjust collider radius
        GetComponent<CircleCollider2D>().radius = sr.sprite.rect.width / 2f;

        if (blinkingEffect != null)
        {
            blinkingEffect.GetComponent<SpriteRenderer>().sprite = UnitySingletonPersistent<UIManager>.Instance.PlayerBlinkingLarge;
            blinkingEffect.transform.SetParent(this.transform);
            blinkingEffect.transform.localPosition = new Vector3(-23f, -1f, 0f);
        }
        
        //body
        for (int i = 0; i < bodyList.Count; ++i)
        {
            SnakeBody segment = bodyList[i];
            SpriteRenderer srTemp = segment.sr;
            srTemp.sprite = UnitySingletonPersistent<SkinManager>.Instance.GetBodySprite(skinID, i, _skinSize);
            segment.transform.localScale = new Vector3(newScale, newScale, 1f);
            // The segment collider radius is set unscaled here; the next GrowScale call multiplies
            // it by the segment scale again.
            segment.colliderRadius = srTemp.sprite.rect.width / 2f;
        }
        
        // scale to
        snakeScaleTo = snakeScaleTo * headOriginalSpriteWidth / headCurrentSpriteWidth;
    }
    
    /// <summary>
    /// Applies one touched power-up, chosen by its object type. Each branch updates the player's
    /// counters only when this is the player, returns the object to the pool and asks GameManager
    /// to respawn it. A chest the player cannot open is the one case left in the scene.
    /// </summary>
    public void HitPowerUps(PowerUps _powerUps)
    {
        OBJECTTYPE objType = _powerUps.objectType;
        if (objType == OBJECTTYPE.POWERUPSCHEST)
        {
            // Only player snake can open Chest
            if (isPlayer)
            {
                // Opening a chest uses one key. The key shown on screen is removed from the
                // flying-key stack first, for keys still in flight, and otherwise from the stack
                // of settled key icons.
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentKeys > 0)
                {
                    ++UnitySingletonPersistent<PlayerManager>.Instance.currentChests;
                    UnitySingletonPersistent<SoundManager>.Instance.PlayOpenChest();
                    UnitySingletonPersistent<GameManager>.Instance.SpreadChestCoin(_powerUps.transform.position, UnitySingletonPersistent<PlayerManager>.Instance.currentChests);
                    UnitySingletonPersistent<PlayerManager>.Instance.currentKeys--;
                    if (UnitySingletonPersistent<UIManager>.Instance.flyKeyEffectStack.Count > 0)
                    {
                        FlyKeyEffect flyKeyEffect = UnitySingletonPersistent<UIManager>.Instance.flyKeyEffectStack.Pop();
                        flyKeyEffect.Reset();
                        UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(flyKeyEffect.gameObject);
                    }
                    else
                    {
                        Image image = UnitySingletonPersistent<UIManager>.Instance.keyIconImageStack.Pop();
                        UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(image.gameObject);
                    }
                }
                else
                {
                    // With no key, the chest stays in place; its isHitting flag stays set, so
                    // CollisionDetection does not repeat this sound until the player leaves and
                    // touches it again.
                    UnitySingletonPersistent<SoundManager>.Instance.PlayNoKey();
                    return;
                }
                
                _powerUps.isHitting = false;
                UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
                // power up default position is in (OBJECTTYPE.POWERUPSCHEST, or OBJECTTYPE.POWERUPSKEY, ...) so reset their start point
                UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
            }
        }
        else if (objType == OBJECTTYPE.POWERUPSKEY)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentKeys;
                ExtendGameObject newObject = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTFLYKEY);
                FlyKeyEffect flyKeyEffect = (FlyKeyEffect)newObject.mainBehaviour;
                flyKeyEffect.transform.position = transform.position;
                flyKeyEffect.id = UnitySingletonPersistent<PlayerManager>.Instance.currentKeys;
                // The key flies to a screen point left of and below the clock progress icon, 30
                // pixels further right for each key held. For example, the second key lands 45
                // pixels left of the icon.
                flyKeyEffect.destination = Camera.main.ScreenToWorldPoint(new Vector3(UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform.position.x - 75 + (flyKeyEffect.id - 1) * 30, UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform.position.y - 65, UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform.position.z));
                flyKeyEffect.isFly = true;
                UnitySingletonPersistent<UIManager>.Instance.flyKeyEffectStack.Push(flyKeyEffect);
                UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpKey();
            }
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            
            // power up default position is in (OBJECTTYPE.POWERUPSCHEST, or OBJECTTYPE.POWERUPSKEY, ...) so reset their start point
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
        }
        else if (objType == OBJECTTYPE.POWERUPSSPEEDUP)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentSpeedUp;
            }
            // While this flag is set, boosting costs no energy in CalcSpeedUpEnergy; ResetSnake is
            // the only place shown that clears it.
            hasPowerUpsSpeedUp = true;
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            
            // power up default position is in (OBJECTTYPE.POWERUPSCHEST, or OBJECTTYPE.POWERUPSKEY, ...) so reset their start point
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
        }
        else if (objType == OBJECTTYPE.POWERUPSGROWUP)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentGrowUp;
            }
            if (canGrow)
            {
                // The large energy gain is not applied at once: CalcGrow turns it into at most one
                // segment per frame, so the snake grows over many frames.
                currentEnergy += UnitySingletonPersistent<ConfigManager>.Instance.candyEnergy * 200f;
            }
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            // power up default position is in (OBJECTTYPE.POWERUPSCHEST, or OBJECTTYPE.POWERUPSKEY, ...) so reset their start point
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
            UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpLength(_powerUps.transform.position);
        }
        else if (objType == OBJECTTYPE.POWERUPSMOUTHUP)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentMouthUp;
            }
            // The mouth moves up one tier per pickup, from base to medium to high, and stays at
            // high once there.
            if (mouthRadius == UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadius)
            {
                mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusMedia;
                if (mouthUpEffect != null)
                {
                    mouthUpEffect.PlayAnimationSmall();
                }
            }
            else if (mouthRadius == UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusMedia)
            {
                mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusHigh;
                if (mouthUpEffect != null)
                {
                    mouthUpEffect.PlayAnimationLarge();
                }
            }
            else
            {
                mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusHigh;
                if (mouthUpEffect != null)
                {
                    mouthUpEffect.PlayAnimationLarge();
                }
            }
            
            // Starts repeating the mouth effect animation and absorb sound in CheckMouthUpEffect;
            // the timer is only turned off in ResetSnake.
            mouthUpEffectTimer.SetActive(true);
            
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            // power up default position is in (OBJECTTYPE.POWERUPSCHEST, or OBJECTTYPE.POWERUPSKEY, ...) so reset their start point
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
            UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpMagnet(_powerUps.transform.position);
        }
        else if (objType == OBJECTTYPE.POWERUPSCOIN)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentCoins;
            }
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
        }
        else if (objType == OBJECTTYPE.POWERUPSDIAMOND)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds;
                UnitySingletonPersistent<PlayerManager>.Instance.currentCoins += 10;
            }
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
            UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpLollipop(_powerUps.transform.position);
        }
        else if (objType == OBJECTTYPE.POWERUPSCOLORDIAMOND)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentColorDiamonds;
                UnitySingletonPersistent<PlayerManager>.Instance.currentCoins += 20;
            }
            UnitySingletonPersistent<GameManager>.Instance.SpreadChestCoin(_powerUps.transform.position, _powerUps.GetID());
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
        }
        else if (objType == OBJECTTYPE.POWERUPSCHANGESKIN)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentChangeSkin;
            }
            //change skin
            changeSkinTimer.SetActive(true);
            // Setting skinID and starting the timer lets ChangeBodySegmentSkin repaint the body
            // one segment per tick.
            skinID = _powerUps.skinID;
            UnitySingletonPersistent<GameManager>.Instance.SpreadChestCoin(_powerUps.transform.position, _powerUps.GetID());
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
            UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpEgg(_powerUps.transform.position);
        }
        else if (objType == OBJECTTYPE.POWERUPSADDTIME)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentAddTime;
                ExtendGameObject newObject = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTFLYTIMER);
                FlyTimerEffect flyTimerEffect = (FlyTimerEffect)newObject.mainBehaviour;
                flyTimerEffect.transform.localScale = new Vector3(1f, 1f, 1f);
                flyTimerEffect.transform.position = transform.position;
                flyTimerEffect.destination = Camera.main.ScreenToWorldPoint(new Vector3(UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform.position.x - 75, UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform.position.y, UnitySingletonPersistent<UIManager>.Instance.toolBarIconClock_Progress.transform.position.z));
                flyTimerEffect.isFly = true;
                UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpClock();
            }
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
        }
        else if (objType == OBJECTTYPE.POWERUPSSPREADCANDY)
        {
            if (isPlayer)
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentSpreadCandy;
            }
            spreadCandyTimer.SetActive(true);
            // Another spread-candy pickup restarts the count of 15 and reuses an indicator that
            // already exists.
            emitCandyNumber = 0;
            if (emitIndicatorEffect == null)
            {
                emitIndicatorEffect = (EmitIndicatorEffect)UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTEMITINDICATOR).mainBehaviour;
            }
            
            float percent = 0.5f + (bodyList.Count - 9) * 0.0122f;
            
            float size = sr.sprite.rect.width / 2f * this.transform.localScale.x + (percent * 41f) + 25f;
            emitIndicatorEffect.transform.position = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y + size, transform.position.z));
            emitIndicatorEffect.transform.localScale = new Vector3(percent, percent, 1f);
            emitIndicatorEffect.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.UICanvas.transform);
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(_powerUps.gameObject);
            UnitySingletonPersistent<GameManager>.Instance.RelivePowerUp(_powerUps.GetID());
            UnitySingletonPersistent<SoundManager>.Instance.PlayPowerUpCandyShop(_powerUps.transform.position);
        }
    }
    
    /// <summary>
    /// Changes only the four features added in Awake; an unknown name is ignored instead of added.
    /// </summary>
    public void SetFeature(string _featureName, bool _enable)
    {
        if (!hasFeatureDict.ContainsKey(_featureName))
        {
            return;
        }
        
        hasFeatureDict[_featureName] = _enable;
    }
    
    /// <summary>
    /// Unknown feature names read as false.
    /// </summary>
    public bool GetFeature(string _featureName)
    {
        if (!hasFeatureDict.ContainsKey(_featureName))
        {
            return false;
        }
        
        return hasFeatureDict[_featureName];
    }
    
    public void SetSnakeType(int _snakeType)
    {
        snakeType = _snakeType;
    }
    
    public int GetSnakeType()
    {
        return snakeType;
    }
    
    public void CalcPlayerData()
    {
        // Time counts down once per frame from the player's head, since only the player head calls
        // this method.
        UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime -= Time.deltaTime;

        if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
        {
            List<SnakeHead> teamSnakeHeads = UnitySingletonPersistent<GameManager>.Instance.GetTeamSnakeHeads(UnitySingletonPersistent<PlayerManager>.Instance.playerSnake);
            int totalSegments = 0;
            foreach (SnakeHead sh in teamSnakeHeads)
            {
                totalSegments += sh.bodyList.Count;
            }
            
            // Team length is the total segment count of all team members times the length per
            // segment.
            UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength = totalSegments * UnitySingletonPersistent<ConfigManager>.Instance.lengthPerSegment;
        }
        else 
        {
            if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake != null)
            {
                // 파워 업 먹을 경우 current length가 오르지 않는 문제 해결
                UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.bodyList.Count * UnitySingletonPersistent<ConfigManager>.Instance.lengthPerSegment;
            }
        }
        
        if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
        {
            UnitySingletonPersistent<GameManager>.Instance.CalcTeamEnergy();
            // Team rank is 1 plus the number of other teams with strictly more total energy, so
            // tied teams share the better rank.
            UnitySingletonPersistent<PlayerManager>.Instance.currentTeamTopNumber = 1;
            float playerTeamTotalEnergy = UnitySingletonPersistent<GameManager>.Instance.teamCountDict[UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.teamID];
            foreach (KeyValuePair<int, float> keyValue in UnitySingletonPersistent<GameManager>.Instance.teamCountDict)
            {
                if (keyValue.Key == UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.teamID)
                {
                    continue;
                }
                if (keyValue.Value > playerTeamTotalEnergy)
                {
                    ++UnitySingletonPersistent<PlayerManager>.Instance.currentTeamTopNumber;
                }
            }
        }
        else
        {
            // Solo rank is 1 plus the number of other live snakes with strictly more current
            // energy. For example, two rivals above the player and one tied give rank 3.
            UnitySingletonPersistent<PlayerManager>.Instance.currentTopNumber = 1;
            foreach (SnakeHead sh in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
            {
                if (sh == UnitySingletonPersistent<PlayerManager>.Instance.playerSnake)
                {
                    continue;
                }
                if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake != null)
                {
                    if (sh.currentEnergy > UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.currentEnergy)
                    {
                        ++UnitySingletonPersistent<PlayerManager>.Instance.currentTopNumber;
                    }
                }
            }
        }
    }
    
    public void HideBody()
    {
        if (bodyFadeTimer.GetActive())
        {
            bodyFadeTimer.AddTime();
            if (bodyFadeTimer.IsTimeUp())
            {
                bodyFadeTimer.Reset();
                CalcSnakeFade();
            }
        }
    }
    
    public void CalcSnakeFade()
    {
        Color snakeColor = Color.white;
        float opacity = 1f;
        // for head
        opacity = sr.color.a - bodyFadeStep;
        if (opacity > 1f)
        {
            opacity = 1f;
            bodyFadeStep = Mathf.Abs(bodyFadeStep);
        }
        if (opacity < 0f)
        {
            opacity = 0f;
            bodyFadeStep = -1f * Mathf.Abs(bodyFadeStep);
        }
        snakeColor = new Color(sr.color.r, sr.color.g, sr.color.b, opacity);
        sr.color = snakeColor;
        
        // Each segment keeps its own step and alpha, so the wave set up in AddSnakeBody moves
        // along the body instead of all pieces fading together.
        foreach (SnakeBody sb in bodyList)
        {
            opacity = sb.sr.color.a - sb.bodyFadeStep;
            if (opacity > 1f)
            {
                opacity = 1f;
                sb.bodyFadeStep = Mathf.Abs(sb.bodyFadeStep);
            }
            if (opacity < 0f)
            {
                opacity = 0f;
                sb.bodyFadeStep = -1f * Mathf.Abs(sb.bodyFadeStep);
            }
            snakeColor = new Color(sb.sr.color.r, sb.sr.color.g, sb.sr.color.b, opacity);
            sb.sr.color = snakeColor;
        }
    }
    
    public void RevengeLockPlayer()
    {
        //for lock player
        if (canRevenge)
        {
            // A revenge snake always targets the player while the player is alive; revengeLeftTime
            // is held at 36000 each frame so it does not run out.
            if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.snakeState != STATETYPE.StateDead)
            {
                revengeSnakeHead = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake;
            }
            else
            {
                revengeSnakeHead = null;
            }
            
            //keep revenge forever
            revengeLeftTime = 36000;
        }
        
        if (revengeSnakeHead != null)
        {
            // A target that died is dropped, as is one on this snake's own team in team mode.
            if (revengeSnakeHead.snakeState == STATETYPE.StateDead)
            {
                revengeSnakeHead = null;
            }
        }
        
        //team mode cannot revenge by the same team 
        if (revengeSnakeHead != null && UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
        {
            if (teamID == revengeSnakeHead.teamID)
            {
                revengeSnakeHead = null;
            }
        }
    }
    
    public void CheckSpreadCandy()
    {
        if (spreadCandyTimer.GetActive())
        {
            spreadCandyTimer.AddTime();
            if (spreadCandyTimer.IsTimeUp())
            {
                spreadCandyTimer.Reset();
                // Each tick releases one candy from this snake through GameManager, along with a
                // sound.
                UnitySingletonPersistent<GameManager>.Instance.EmitPowerUpsCandy(this, 1);
                UnitySingletonPersistent<SoundManager>.Instance.PlayEffectSpreadCandy(transform.position);

                ++emitCandyNumber;
                // After 15 candies, the timer stops and the on-screen indicator goes back to the
                // pool.
                if (emitCandyNumber == 15)
                {
                    spreadCandyTimer.SetActive(false);
                    if (emitIndicatorEffect != null)
                    {
                        emitIndicatorEffect.transform.SetParent(null);
                        UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(emitIndicatorEffect.gameObject);
                        emitIndicatorEffect = null;
                        emitCandyNumber = 0;
                    }
                }
            }
        }
        
    }
    
    public void CheckMouthUpEffect()
    {
        if (mouthUpEffectTimer.GetActive())
        {
            mouthUpEffectTimer.AddTime();
            if (mouthUpEffectTimer.IsTimeUp())
            {
                mouthUpEffectTimer.Reset();
                if (mouthUpEffect != null)
                {
                    // Replays the animation for the current mouth tier: the medium radius uses the
                    // small animation, and any other radius uses the large one.
                    if (mouthRadius == UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadiusMedia)
                    {
                        mouthUpEffect.PlayAnimationSmall();
                    }
                    else
                    {
                        mouthUpEffect.PlayAnimationLarge();
                    }
                    UnitySingletonPersistent<SoundManager>.Instance.PlayEffectAbsorbCandy(transform.position);
                }
            }
        }
    }

    public void BlinkingEye()
    {
        if (blinkingEffect == null)
        {
            return;
        }
        if (blinkingEyeTimer.GetActive())
        {
            blinkingEyeTimer.AddTime();
            if (blinkingEyeTimer.IsTimeUp())
            {
                blinkingEffect.Blinking();
                blinkingEyeTimer.Reset();
                // After each blink, the next interval is drawn between 5 and 10 seconds, so blinks
                // do not happen at a fixed rhythm.
                blinkingEyeTimer.SetDuration(Random.Range(5f, 10f));
            }
        }
    }
    
    public void CollisionDetection()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        Vector3 currentPosition = transform.position;
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            if (UnitySingletonPersistent<LevelManager>.Instance.isPaused)
            {
                return;
            }

            // The head's collision radius comes from its sprite width and scale instead of the
            // CircleCollider2D.
            float colliderRadius = sr.sprite.rect.width / 2f * transform.localScale.x;
            
            List<ExtendGameObject> bodiesList = UnitySingletonPersistent<ObjectManager>.Instance.bodyObjectList;
            int count = bodiesList.Count;
            // Team snake members ignore each other's bodies
            if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
            {
                for (int i = 0; i < count; ++i)
                {
                    ExtendGameObject seg = bodiesList[i];
                    // Only pooled bodies currently placed in the scene are tested, and a snake
                    // never collides with its own segments because the snakeID values match.
                    if (seg.groupName == GROUPNAME.Scened)
                    {
                        SnakeBody snakeBody = (SnakeBody)seg.mainBehaviour;
                        if (snakeID != snakeBody.snakeID)
                        {
                            if ((snakeBody.teamID != teamID) || teamID == -1)
                            {
                                // Squared distance is compared with the squared sum of radii to
                                // avoid a square root. For example, radii 20 and 15 give a limit
                                // of 35² = 1225.
                                if ((snakeBody.transform.position - currentPosition).sqrMagnitude < Mathf.Pow(colliderRadius + snakeBody.colliderRadius, 2f))
                                {
                                    HitSnakeBody(snakeBody);
                                    // Only the first body hit counts; SnakeDie has already pooled
                                    // this head, so nothing else is tested.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < count; ++i)
                {
                    ExtendGameObject seg = bodiesList[i];
                    if (seg.groupName == GROUPNAME.Scened)
                    {
                        SnakeBody snakeBody = (SnakeBody)seg.mainBehaviour;
                        if (snakeID != snakeBody.snakeID)
                        {
                            if ((snakeBody.transform.position - currentPosition).sqrMagnitude < Mathf.Pow(colliderRadius + snakeBody.colliderRadius, 2f))
                            {
                                HitSnakeBody(snakeBody);
                                return;
                            }
                        }
                    }
                }
            }

            List<ExtendGameObject> poolObjectList = UnitySingletonPersistent<ObjectManager>.Instance.pooledExtendObjects;
            count = poolObjectList.Count;
            for (int i = 0; i < count; ++i)
            {
                ExtendGameObject pooledObject = poolObjectList[i];
                if (pooledObject.groupName == GROUPNAME.Scened)
                {
                    // Every power-up type except the chest is taken by any snake on first overlap,
                    // whether player or AI.
                    if (pooledObject.objectType == OBJECTTYPE.POWERUPSCHANGESKIN || pooledObject.objectType == OBJECTTYPE.POWERUPSCOIN || pooledObject.objectType == OBJECTTYPE.POWERUPSCOLORDIAMOND || pooledObject.objectType == OBJECTTYPE.POWERUPSDIAMOND || pooledObject.objectType == OBJECTTYPE.POWERUPSGROWUP || pooledObject.objectType == OBJECTTYPE.POWERUPSKEY || pooledObject.objectType == OBJECTTYPE.POWERUPSMOUTHUP || pooledObject.objectType == OBJECTTYPE.POWERUPSSPEEDUP || pooledObject.objectType == OBJECTTYPE.POWERUPSADDTIME || pooledObject.objectType == OBJECTTYPE.POWERUPSSPREADCANDY)
                    {
                        PowerUps powerups = (PowerUps)pooledObject.mainBehaviour;
                        if ((powerups.transform.position - currentPosition).sqrMagnitude < Mathf.Pow(colliderRadius + powerups.colliderRadius, 2f))
                        {
                            HitPowerUps(powerups);
                            return;
                        }
                    }
                }
                // Chests react only to the player and use isHitting so that staying on a chest
                // triggers HitPowerUps only once. The flag clears once the head moves out of
                // range.
                if (pooledObject.groupName == GROUPNAME.Scened && pooledObject.objectType == OBJECTTYPE.POWERUPSCHEST && isPlayer)
                {
                    PowerUps powerups = (PowerUps)pooledObject.mainBehaviour;
                    if (!powerups.isHitting)
                    {
                        if ((powerups.transform.position - currentPosition).sqrMagnitude < Mathf.Pow(colliderRadius + powerups.colliderRadius, 2f))
                        {
                            powerups.isHitting = true;
                            HitPowerUps(powerups);
                            return;
                        }
                    }
                    else
                    {
                        if ((powerups.transform.position - currentPosition).sqrMagnitude >= Mathf.Pow(colliderRadius + powerups.colliderRadius, 2f))
                        {
                            powerups.isHitting = false;
                        }
                    }
                }
            }
        }
    }
    
    public void HitSnakeBody(SnakeBody snakeBody)
    {
        // The owner of the body that was hit counts as the killer, so it can become the revenge
        // target saved in PushSnakeData.
        SnakeDie(snakeBody.head, "by body");
        
        // A kill is credited to the player when the player's own body was hit, or in team mode
        // when the body belongs to the player's team. Boss deaths increase the boss count instead
        // of the normal count.
        if (snakeBody.head.isPlayer)
        {
            if (GetFeature("SmallBoss"))
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
            }
            else if (GetFeature("MiddleBoss"))
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
            }
            else if (GetFeature("LargeBoss"))
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
            }
            else
            {
                ++UnitySingletonPersistent<PlayerManager>.Instance.currentKill;
            }
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
        {
            if (snakeBody.teamID == UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.teamID)
            {
                if (GetFeature("SmallBoss"))
                {
                    ++UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
                }
                else if (GetFeature("MiddleBoss"))
                {
                    ++UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
                }
                else if (GetFeature("LargeBoss"))
                {
                    ++UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
                }
                else
                {
                    ++UnitySingletonPersistent<PlayerManager>.Instance.currentKill;
                }
            }
        }
    }
}
