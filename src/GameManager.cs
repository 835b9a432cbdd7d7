/*
 * Runs a snake game's round as a persistent singleton. It spawns snakes, candy and power-ups from
 * the ObjectManager pools, lays out the arena border and background tiles, and checks the
 * level-end goals. CreateSnake is the main spawn path: RelivePlayer, AutoCreateReliveSnake and the
 * delayed overload all go through it, and each head it builds is appended to
 * ObjectManager.allSnakesList. The team, energy and release methods later walk that list. Init
 * must run before CreateBorder, because the border size math reads the sprites that Init caches.
 * Update ticks the player relive timer and, in a locked trial build, counts down the remaining
 * time and exits when it runs out.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GameManager : UnitySingletonPersistent<GameManager>
{
    /// <summary>
    /// Shared scratch buffer for Physics2D.OverlapCircleNonAlloc in GetRandomPosition. It is
    /// static, so every call reuses the same array. Only the returned hit count is read, never the
    /// colliders stored in it.
    /// </summary>
    private static Collider2D[] colliders = new Collider2D[512];

    /// <summary>
    /// Scratch buffer passed to MyPhysics.OverlapCircleNonAlloc for the body-layer test in
    /// GetRandomPosition. As with colliders, only the returned count matters and the contents are
    /// never read.
    /// </summary>
    private static ExtendGameObject[] egos = new ExtendGameObject[512];

    /// <summary>
    /// Border piece sprites: four border styles with eight pieces each (four edges and four
    /// corners). Init fills them from the ObjectManager prefabs, and CreateBorder reads only their
    /// rect width and height to space the instantiated pieces.
    /// </summary>
    private Sprite spriteBorder1Bottom;
    private Sprite spriteBorder1BottomLeft;
    private Sprite spriteBorder1BottomRight;
    private Sprite spriteBorder1Left;
    private Sprite spriteBorder1Right;
    private Sprite spriteBorder1Top;
    private Sprite spriteBorder1TopLeft;
    private Sprite spriteBorder1TopRight;
    private Sprite spriteBorder2Bottom;
    private Sprite spriteBorder2BottomLeft;
    private Sprite spriteBorder2BottomRight;
    private Sprite spriteBorder2Left;
    private Sprite spriteBorder2Right;
    private Sprite spriteBorder2Top;
    private Sprite spriteBorder2TopLeft;
    private Sprite spriteBorder2TopRight;
    private Sprite spriteBorder3Bottom;
    private Sprite spriteBorder3BottomLeft;
    private Sprite spriteBorder3BottomRight;
    private Sprite spriteBorder3Left;
    private Sprite spriteBorder3Right;
    private Sprite spriteBorder3Top;
    private Sprite spriteBorder3TopLeft;
    private Sprite spriteBorder3TopRight;
    private Sprite spriteBorder4Bottom;
    private Sprite spriteBorder4BottomLeft;
    private Sprite spriteBorder4BottomRight;
    private Sprite spriteBorder4Left;
    private Sprite spriteBorder4Right;
    private Sprite spriteBorder4Top;
    private Sprite spriteBorder4TopLeft;
    private Sprite spriteBorder4TopRight;

    /// <summary>
    /// Per-team sum of currentEnergy, keyed by teamID and created with room for 50 teams.
    /// CalcTeamEnergy clears and rebuilds it, so it holds the totals from the most recent call
    /// until the next one.
    /// </summary>
    public Dictionary<int, float> teamCountDict = new Dictionary<int, float>(50);
    /// <summary>
    /// Reused result list for GetTeamSnakeHeads. Each call clears and refills this same instance,
    /// so a list returned earlier changes when the method is called again.
    /// </summary>
    public List<SnakeHead> teamSnakeHeads = new List<SnakeHead>(50);

    // Some snakeheads has relive skills
    public TimedTask2 relivePlayerTimer = new TimedTask2(false, 1.5f);

    // a snakeheads collection wait for recreate with skill
    public Stack<SnakeData> reliveSnakeStack = new Stack<SnakeData>();

    /// <summary>
    /// Counter that hands out snakeID values in CreateSnake. It is post-incremented once per spawn
    /// and never reset here, so IDs keep rising across relives and reuse of pooled head objects.
    /// </summary>
    public int snakeID;

    /// <summary>
    /// Caches the sprite of every border prefab so that CreateBorder can read piece sizes without
    /// calling GetComponent again. Each prefab must carry a SpriteRenderer; otherwise GetComponent
    /// returns null and the .sprite access throws.
    /// </summary>
    public void Init()
    {
        // Get Sprite object from prefab
        this.spriteBorder1Bottom = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Bottom.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1BottomLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1BottomLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1BottomRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1BottomRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1Left = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Left.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1Right = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Right.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1Top = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Top.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1TopLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1TopLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder1TopRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1TopRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2Bottom = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Bottom.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2BottomLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2BottomLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2BottomRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2BottomRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2Left = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Left.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2Right = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Right.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2Top = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Top.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2TopLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2TopLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder2TopRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2TopRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3Bottom = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Bottom.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3BottomLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3BottomLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3BottomRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3BottomRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3Left = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Left.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3Right = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Right.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3Top = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Top.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3TopLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3TopLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder3TopRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3TopRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4Bottom = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Bottom.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4BottomLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4BottomLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4BottomRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4BottomRight.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4Left = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Left.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4Right = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Right.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4Top = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Top.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4TopLeft = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4TopLeft.GetComponent<SpriteRenderer>().sprite;
        this.spriteBorder4TopRight = UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4TopRight.GetComponent<SpriteRenderer>().sprite;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    public void Update()
    {
        // Handle snake players relice timer
        if (relivePlayerTimer.GetActive())
        {
            // The timer only advances while active. Reset and SetActive(false) run before
            // RelivePlayer, so one activation triggers at most one relive, and the next relive
            // needs the timer to be set active again.
            relivePlayerTimer.AddTime();
            if (relivePlayerTimer.IsTimeUp())
            {
                relivePlayerTimer.Reset();
                relivePlayerTimer.SetActive(false);
                RelivePlayer();
            }
        }

        // The trial countdown runs only in a shareware build that has not been unlocked. An
        // unlocked or full build skips this whole block every frame.
        if (UnitySingletonPersistent<ConfigManager>.Instance.GetSharewareVersion() &&
            !UnitySingletonPersistent<ConfigManager>.Instance.sharewareUnlocked)
        {
            // expiredTime is reduced by frame time while it is at least 0.017. For example,
            // starting at 0.05 with 0.016-second frames it goes to 0.034, then 0.018, then 0.002;
            // the fourth frame finds it below 0.017 and takes the exit branch.
            if (UnitySingletonPersistent<ConfigManager>.Instance.expiredTime >= 0.017f)
            {
                UnitySingletonPersistent<ConfigManager>.Instance.expiredTime -= Time.deltaTime;
            }
            else
            {
                // Trial data is saved before anything else so the spent time persists.
                // launcherStarted guards the external process, so a later frame that reaches this
                // branch again before quitting does not start it a second time.
                UnitySingletonPersistent<ConfigManager>.Instance.SaveTrailData();
                if (!UnitySingletonPersistent<ConfigManager>.Instance.launcherStarted)
                {
                    // The executable path is relative, so it is resolved against the process
                    // working directory.
                    Process.Start(".\\CandySnakeAdventure.exe");
                    UnitySingletonPersistent<ConfigManager>.Instance.launcherStarted = true;
                }
                // Application.Quit is called on every frame that reaches this branch, whether or
                // not the launcher was started on this frame.
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// Empties the stack that AutoCreateReliveSnake consumes, so any SnakeData pushed before this
    /// call is never recreated.
    /// </summary>
    public void ClearReliveSnakeStack()
    {
        this.reliveSnakeStack.Clear();
    }

    /// <summary>
    /// Coroutine body: it waits the given seconds in scaled game time, then runs the immediate
    /// CreateSnake overload. The returned ExtendGameObject is discarded, so callers of the delayed
    /// overload get no handle to the new head.
    /// </summary>
    IEnumerator CreateSnakeDelay(SnakeData _snake, float _delaySeconds)
    {
        yield return new WaitForSeconds(_delaySeconds);

        this.CreateSnake(_snake);
    }

    public void CreateSnake(SnakeData _snake, float _delaySeconds)
    {
        // The coroutine runs on this MonoBehaviour, so stopping its coroutines or deactivating its
        // GameObject before the delay ends cancels the spawn.
        StartCoroutine(CreateSnakeDelay(_snake, _delaySeconds));
    }

    /// <summary>
    /// Builds a snake from a pooled head. It sets the skin and collider size, resets and configures
    /// SnakeHead from the SnakeData, attaches the effects and a radar point, wires up the player
    /// camera or the AI, grows the starting body, and adds the head to allSnakesList. A pooled head
    /// can still carry effect children from earlier use, so each effect is fetched from the pool
    /// only when its field is null.
    /// </summary>
    public ExtendGameObject CreateSnake(SnakeData _snake)
    {
        // Get an object from object pool
        ExtendGameObject ego = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.SNAKEHEAD);
        SpriteRenderer sr = ego.GetComponent<SpriteRenderer>();
        CircleCollider2D cc = ego.GetComponent<CircleCollider2D>();
        sr.sprite = UnitySingletonPersistent<SkinManager>.Instance.GetHeadSprite(_snake.skinID, SKINSIZE.Small);
        // The collider radius is half the head sprite's pixel width. A 64-pixel-wide sprite gives
        // a radius of 32, before the 0.5 localScale set further down is applied.
        cc.radius = sr.sprite.rect.width * 0.5f;

        // Get SnakeHead component
        SnakeHead snakeHead = ego.GetComponent<SnakeHead>();
        // Reset snakeHead members
        snakeHead.ResetSnake();
        snakeHead.sr = sr;
        snakeHead.SetSkinID(_snake.skinID);
        snakeHead.skinSize = SKINSIZE.Small;
        // Two sentinel vectors ask for random placement: the first uses GetRandomPosition's
        // default clearance of 100, and the second a clearance of 250. Any other vector is used as
        // the spawn point unchanged.
        if (_snake.position == new Vector3(-10000, -10000, -10000))
            snakeHead.transform.position = GetRandomPosition();
        else if (_snake.position == new Vector3(-10002, -10002, -10002))
            snakeHead.transform.position = GetRandomPosition(250);
        else
            snakeHead.transform.position = _snake.position;

        // Seeds headPath with the spawn point. This must come after the position is chosen above;
        // otherwise the path would start at the pooled object's previous location.
        snakeHead.headPath.AddFirst(snakeHead.transform.position);
        snakeHead.lineSpeed = UnitySingletonPersistent<ConfigManager>.Instance.lineSpeed;
        snakeHead.angleSpeed = UnitySingletonPersistent<ConfigManager>.Instance.angleSpeed;
        snakeHead.snakeSize = UnitySingletonPersistent<ConfigManager>.Instance.snakeSize;
        snakeHead.snakeSizeTo = UnitySingletonPersistent<ConfigManager>.Instance.snakeSize;
        snakeHead.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        snakeHead.snakeScaleTo = 0.5f;
        snakeHead.cameraZoomSizeTo = UnitySingletonPersistent<ConfigManager>.Instance.normalCameraSize;

        snakeHead.isPlayer = _snake.isPlayer;
        // Post-increment: this snake gets the current counter value and the counter moves on, so
        // snakes created in the same frame still get distinct IDs.
        snakeHead.snakeID = this.snakeID++;
        // Registers the head's own collider in colliderDict with value 0. Dictionary.Add throws on
        // an existing key, so colliderDict must not still hold this collider from an earlier use
        // of the pooled object.
        snakeHead.colliderDict.Add(ego.GetComponent<Collider2D>(), 0);
        snakeHead.snakeState = STATETYPE.StateWander;

        snakeHead.mouthRadius = UnitySingletonPersistent<ConfigManager>.Instance.snakeMouthRadius;

        // Store the snake segments and position to check load snakes method
        snakeHead.startSegments = _snake.segments;
        // startPosition keeps the raw SnakeData position, which can be a sentinel vector, not the
        // spawn point resolved above.
        snakeHead.startPosition = _snake.position;

        snakeHead.SetSnakeType(_snake.snakeType);
        snakeHead.relive = _snake.relive;
        snakeHead.canGrow = _snake.canGrow;
        snakeHead.canHide = _snake.canHide;
        snakeHead.canRevenge = _snake.canRevenge;
        snakeHead.teamID = _snake.teamID;
        snakeHead.maxLength = _snake.maxLength;
        // The boss flags set here are read again below to choose the boss particle effect and the
        // red radar point.
        snakeHead.SetFeature("IgnoreColorDiamond", _snake.IgnoreColorDiamond);
        snakeHead.SetFeature("SmallBoss", _snake.SmallBoss);
        snakeHead.SetFeature("MiddleBoss", _snake.MiddleBoss);
        snakeHead.SetFeature("LargeBoss", _snake.LargeBoss);

        // Add boss particle effect
        if (_snake.SmallBoss || _snake.MiddleBoss || _snake.LargeBoss)
        {
            // The boss particle is fetched from the pool and parented to the head the first time
            // it is needed. On a reused head the existing effect object is kept and simply played
            // again.
            if (snakeHead.bossParticleEffect == null)
            {
                ExtendGameObject bossEgo = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTBOSSPARTICLE);
                snakeHead.bossParticleEffect = (BossParticleEffect)bossEgo.mainBehaviour;
                snakeHead.bossParticleEffect.transform.position = snakeHead.transform.position;
                snakeHead.bossParticleEffect.transform.SetParent(snakeHead.transform);
            }
            snakeHead.bossParticleEffect.PlayParticle();
        }

        // Add mouth up particle effect
        if (snakeHead.mouthUpEffect == null)
        {
            // Every snake, player or AI, gets a mouth-up effect. It is moved to the head before
            // parenting so it starts centred on the head.
            ExtendGameObject mouthUpEgo = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTMOUTHUP);
            snakeHead.mouthUpEffect = (MouthUpEffect)mouthUpEgo.mainBehaviour;
            snakeHead.mouthUpEffect.transform.position = snakeHead.transform.position;
            snakeHead.mouthUpEffect.transform.SetParent(snakeHead.transform);
        }

        if (_snake.isPlayer)
        {
            // Only player heads get the blinking effect. It uses the UIManager's small blinking
            // sprite, sits at -8 on the head's local x axis, and takes the head's current
            // rotation.
            if (snakeHead.blinkingEffect == null)
            {
                ExtendGameObject blinkingEgo = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTBLINKING);
                snakeHead.blinkingEffect = (BlinkingEffect)blinkingEgo.mainBehaviour;
                snakeHead.blinkingEffect.GetComponent<SpriteRenderer>().sprite = UnitySingletonPersistent<UIManager>.Instance.PlayerBlinkingSmall;
                snakeHead.blinkingEffect.transform.SetParent(snakeHead.transform);
                snakeHead.blinkingEffect.transform.localPosition = new Vector3(-8, 0, 0);
                snakeHead.blinkingEffect.transform.rotation = snakeHead.transform.rotation;
            }
        }

        // Add to radar map point
        ExtendGameObject mapPointEgo = null;
        // Radar colour by role: green for the player, red if any boss flag is set, white
        // otherwise. The player check comes first, so a player snake flagged as a boss still gets
        // green.
        if (_snake.isPlayer)
        {
            mapPointEgo = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.MAPGREENPOINT);
        }
        else if (_snake.SmallBoss || _snake.MiddleBoss || _snake.LargeBoss)
        {
            mapPointEgo = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.MAPREDPOINT);
        }
        else
        {
            mapPointEgo = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.MAPWHITEPOINT);
        }
        // The null check guards an empty pool fetch; in that case no new radar point is attached.
        // A fetched point is parented under the toolbar map so it draws in the map UI.
        if (mapPointEgo != null)
        {
            snakeHead.mapPointRectTransform = mapPointEgo.GetComponent<RectTransform>();
            mapPointEgo.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.toolBarMap.transform);
        }

        if (_snake.canRevenge)
        {
            // This reads PlayerManager.playerSnake, so that field must already be assigned
            // whenever a canRevenge snake spawns. A dead player leaves the revenge target null,
            // while revengeLeftTime is still set to the fixed value.
            if (UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.snakeState != STATETYPE.StateDead)
                snakeHead.revengeSnakeHead = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake;
            else
                snakeHead.revengeSnakeHead = null;
            snakeHead.revengeLeftTime = 36000f;
        }
        else if (_snake.revengeSnakeHead != null)
        {
            // Without canRevenge, a revenge target carried in the SnakeData is restored together
            // with its remaining time. With neither, the revenge fields keep whatever the
            // ResetSnake call left in them.
            snakeHead.revengeSnakeHead = _snake.revengeSnakeHead;
            snakeHead.revengeLeftTime = _snake.revengeLeftTime;
        }

        if (_snake.isPlayer)
        {
            // Handle player camera
            Camera.main.GetComponent<CameraLookat>().player = ego.gameObject.transform;
            // For the player, the camera is set to follow this head at orthographic size 384.
            // PlayerManager.playerSnake is then replaced, which RelivePlayer's demo branch and
            // later canRevenge spawns read.
            Camera.main.orthographicSize = 384f;
            // Store snake component to player
            UnitySingletonPersistent<PlayerManager>.Instance.playerSnake = snakeHead;
        }
        else
        {
            // Handle AI component
            AIControl ai = ego.GetComponent<AIControl>();
            // An AI snake reuses an AIControl left on the pooled object, or gets one added on
            // first use. Enable and SetAIType run on every spawn, so the AI type always matches
            // this snake's type.
            if (ai == null)
            {
                ai = ego.gameObject.AddComponent<AIControl>();
            }
            ai.Enable();
            ai.SetAIType(snakeHead.GetSnakeType());
        }

        // Every snake starts with the configured bodyNum segments, whatever _snake.segments asks
        // for. Extra requested length shows up only as energy in the loop below.
        snakeHead.AddBody(UnitySingletonPersistent<ConfigManager>.Instance.bodyNum);

        // Each segment requested beyond bodyNum multiplies currentEnergy by 1.1, compounding: 3
        // extra segments give 1.1³ ≈ 1.331 times the starting energy. If segments is at or below
        // bodyNum, the loop does not run.
        for (int i = 0; i < _snake.segments - UnitySingletonPersistent<ConfigManager>.Instance.bodyNum; ++i)
        {
            snakeHead.currentEnergy *= 1.1f;
        }

        // Add snake to all snakes list
        UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList.Add(snakeHead);

        // Return ego
        return ego;
    }

    /// <summary>
    /// Respawns the player from LevelManager's player SnakeData only while isPlayerDead is set,
    /// then clears the flag so repeated calls do not spawn twice. Update calls it when the relive
    /// timer expires.
    /// </summary>
    public void RelivePlayer()
    {
        if (UnitySingletonPersistent<PlayerManager>.Instance.isPlayerDead)
        {
            this.CreateSnake(UnitySingletonPersistent<LevelManager>.Instance.player);
            UnitySingletonPersistent<PlayerManager>.Instance.isPlayerDead = false;

            // The demo branch reads playerSnake right after CreateSnake, relying on CreateSnake
            // having replaced it with the new head. That only happens when this SnakeData has
            // isPlayer set. In demo mode the player head is then driven by an AIControl of type
            // 206, added if the object lacks one.
            if (UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode)
            {
                AIControl ai = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.GetComponent<AIControl>();
                if (ai == null)
                {
                    ai = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.gameObject.AddComponent<AIControl>();
                }
                ai.Enable();
                ai.SetAIType(206);
            }
        }
    }

    // AI revenge kill or revenge snake
    public void AutoCreateReliveSnake()
    {
        // Count is read once, before popping. Popping shrinks Count, so testing it in the loop
        // condition would stop after two of four entries. Because a stack is used, the snake
        // pushed last is created first.
        int c = this.reliveSnakeStack.Count;
        for (int i = 0; i < c; i++)
        {
            SnakeData snakeRelive = this.reliveSnakeStack.Pop();
            this.CreateSnake(snakeRelive);
        }
    }

    /*
     * ------------------ Candy or power ups ---------------
     */
    public ExtendGameObject CreateCandy(float _energy, float _scale)
    {
        // Returns a pooled candy with the given energy. _scale picks the small prefabs when it is
        // exactly 1 and the medium ones otherwise, and it also sets the size. tmpScale caps the
        // visual scale at 2.273, the value at which a medium candy reaches localScale 1.
        float tmpScale = _scale;
        if (tmpScale > 2.273f)
        {
            tmpScale = 2.273f;
        }

        // UnityEngine.Random.Range with int arguments excludes the upper bound, so candyType falls
        // in 1 to 11.
        int candyType = UnityEngine.Random.Range(1, 12);

        OBJECTTYPE objType = OBJECTTYPE.NONE;
        // Prefab selection tests the unclamped _scale, while the transform below uses tmpScale.
        // Any value other than exactly 1 selects the _M variants.
        if (_scale == 1)
        {
            switch (candyType)
            {
                case 1:
                    objType = OBJECTTYPE.CANDY1_S;
                    break;
                case 2:
                    objType = OBJECTTYPE.CANDY2_S;
                    break;
                case 3:
                    objType = OBJECTTYPE.CANDY3_S;
                    break;
                case 4:
                    objType = OBJECTTYPE.CANDY4_S;
                    break;
                case 5:
                    objType = OBJECTTYPE.CANDY5_S;
                    break;
                case 6:
                    objType = OBJECTTYPE.CANDY6_S;
                    break;
                case 7:
                    objType = OBJECTTYPE.CANDY7_S;
                    break;
                case 8:
                    objType = OBJECTTYPE.CANDY8_S;
                    break;
                case 9:
                    objType = OBJECTTYPE.CANDY9_S;
                    break;
                case 10:
                    objType = OBJECTTYPE.CANDY10_S;
                    break;
                case 11:
                    objType = OBJECTTYPE.CANDY11_S;
                    break;
                case 12:
                    objType = OBJECTTYPE.CANDY12_S;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (candyType)
            {
                case 1:
                    objType = OBJECTTYPE.CANDY1_M;
                    break;
                case 2:
                    objType = OBJECTTYPE.CANDY2_M;
                    break;
                case 3:
                    objType = OBJECTTYPE.CANDY3_M;
                    break;
                case 4:
                    objType = OBJECTTYPE.CANDY4_M;
                    break;
                case 5:
                    objType = OBJECTTYPE.CANDY5_M;
                    break;
                case 6:
                    objType = OBJECTTYPE.CANDY6_M;
                    break;
                case 7:
                    objType = OBJECTTYPE.CANDY7_M;
                    break;
                case 8:
                    objType = OBJECTTYPE.CANDY8_M;
                    break;
                case 9:
                    objType = OBJECTTYPE.CANDY9_M;
                    break;
                case 10:
                    objType = OBJECTTYPE.CANDY10_M;
                    break;
                case 11:
                    objType = OBJECTTYPE.CANDY11_M;
                    break;
                case 12:
                    objType = OBJECTTYPE.CANDY12_M;
                    break;
                default:
                    break;
            }
        }

        ExtendGameObject ego = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(objType);

        // A pooled candy can come back with state from earlier use, so its energy and the four
        // movement flags are set again on every fetch.
        Candy candy = (Candy)ego.mainBehaviour;
        candy.energy = _energy;
        candy.isAttractted = false;
        candy.isSpreaded = false;
        candy.isFly = false;
        candy.isEmitted = false;

        // Medium sizes are divided by 2.273. _scale 1.5 gives localScale 1.5 / 2.273 ≈ 0.66, and a
        // clamped 3.0 becomes 2.273 / 2.273 = 1.
        if (tmpScale == 1f)
        {
            ego.transform.localScale = new Vector3(tmpScale, tmpScale, 1);
        }
        else
        {
            candy.isLargeCandy = true;
            ego.transform.localScale = new Vector3(tmpScale / 2.273f, tmpScale / 2.273f, 1);
        }

        return ego;
    }

    public bool IsNeedCandy()
    {
        // True only when adding one more batch of candySpeed candies stays strictly below
        // candyLimits. For example, current 95, speed 5 and limit 100 gives 100 < 100, which is
        // false.
        if (UnitySingletonPersistent<LevelManager>.Instance.candyCurrentNumber + UnitySingletonPersistent<LevelManager>.Instance.candySpeed < UnitySingletonPersistent<LevelManager>.Instance.candyLimits)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AutoSpreadCandy(int _num)
    {
        // Spawns _num small candies of energy 0.1 at random arena points on CandyLayer. Each one
        // increments candyCurrentNumber, the count that IsNeedCandy compares against the limit.
        for (int i = 0; i < _num; i++)
        {
            ExtendGameObject ego = this.CreateCandy(0.1f, 1f);
            ego.transform.position = this.GetNextCandyPosition();
            ego.gameObject.layer = LayerMask.NameToLayer(("CandyLayer"));

            UnitySingletonPersistent<LevelManager>.Instance.candyCurrentNumber++;
        }
    }

    /// <summary>
    /// Drops candy along a dead snake's path, one on every fifth point, with energy and size based
    /// on body length. When there is a killer, the first few candies are marked to fly to it.
    /// </summary>
    public void SpreadDeadCandy(LinkedList<Vector3> _path, SnakeHead _snakeHead, SnakeHead _killedBySnakeHead)
    {
        // Candy special effect for killer
        float candyEnergy = _snakeHead.bodyList.Count * 0.04f;
        // For a 20-segment body, energy is 20 × 0.04 = 0.8 and scale is 20 / 40 + 1.023 = 1.523,
        // which CreateCandy turns into a medium candy of localScale ≈ 0.67. The scale is at least
        // 1.023, so it never equals 1 and the medium prefabs are always used.
        float candyScale = _snakeHead.bodyList.Count / 40f + 1.023f;
        int displaceCandyNum = 0;

        // The number of flying candies rises by one per ten segments: 3 for up to 10 segments,
        // capped at 7 from 41 segments upward.
        if (_snakeHead.bodyList.Count <= 10)
            displaceCandyNum = 3;
        else if (_snakeHead.bodyList.Count <= 20)
            displaceCandyNum = 4;
        else if (_snakeHead.bodyList.Count <= 30)
            displaceCandyNum = 5;
        else if (_snakeHead.bodyList.Count <= 40)
            displaceCandyNum = 6;
        else if (_snakeHead.bodyList.Count <= 50)
            displaceCandyNum = 7;
        else
            displaceCandyNum = 7;

        // index runs 1 to 5 and then resets, so points 5, 10, 15 and so on of _path get candy. A
        // path shorter than five points drops none.
        int index = 0;
        foreach (Vector3 point in _path)
        {
            index++;
            if (index == 5)
            {
                ExtendGameObject ego = this.CreateCandy(candyEnergy, candyScale);
                ego.transform.position = new Vector3(point.x, point.y);
                ego.gameObject.layer = LayerMask.NameToLayer(("LargeCandyLayer"));
                index = 0;

                Candy candy = (Candy)ego.mainBehaviour;
                // Each dropped candy is tagged with the dead snake's snakeID, the same tagging
                // EmitPowerUpsCandy does for emitted candy.
                candy.snakeID = _snakeHead.snakeID;

                // With no killer, no candy flies. With a killer, only the first displaceCandyNum
                // candies along the path are marked, each with the killer's head and snakeID.
                if (_killedBySnakeHead != null && displaceCandyNum > 0)
                {
                    displaceCandyNum--;

                    candy.isFly = true;
                    candy.flySnakeHead = _killedBySnakeHead;
                    candy.flySnakeID = _killedBySnakeHead.snakeID;
                }
            }
        }
    }

    public void RelivePowerUp(int _id)
    {
        // Looks up the power-up by id and returns quietly when the id is unknown. If spawns are
        // left, the next one is scheduled after the power-up's own interval.
        PowerUpData powerUp = UnitySingletonPersistent<LevelManager>.Instance.GetPowerUpData(_id);
        if (powerUp == null)
            return;

        if (powerUp.number > 0)
            StartCoroutine(this.CreatePowerUp(powerUp, powerUp.interval));
    }

    /// <summary>
    /// Coroutine wrapper: it waits _interval seconds of scaled time, then spawns through the ref
    /// overload with the same PowerUpData.
    /// </summary>
    IEnumerator CreatePowerUp(PowerUpData _powerUp, float _interval)
    {
        yield return new WaitForSeconds(_interval);

        this.CreatePowerUp(ref _powerUp);
    }

    /// <summary>
    /// Spawns one instance and decrements number. It returns early when no spawns are left or when
    /// the data belongs to a level other than the current one.
    /// </summary>
    public void CreatePowerUp(ref PowerUpData _powerUp)
    {
        if (_powerUp.number <= 0)
            return;

        // Skip power ups that belong to another level
        if (_powerUp.levelID != UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID)
            return;

        // powerUpType 1 to 11 map to the pooled power-up kinds; any other value leaves objType at
        // NONE, and the pool is asked for that.
        OBJECTTYPE objType = OBJECTTYPE.NONE;
        // Speed up
        if (_powerUp.powerUpType == 1)
            objType = OBJECTTYPE.POWERUPSSPEEDUP;
        // Grow up
        else if (_powerUp.powerUpType == 2)
            objType = OBJECTTYPE.POWERUPSGROWUP;
        // Mouth up
        else if (_powerUp.powerUpType == 3)
            objType = OBJECTTYPE.POWERUPSMOUTHUP;
        // Coin
        else if (_powerUp.powerUpType == 4)
            objType = OBJECTTYPE.POWERUPSCOIN;
        // Key
        else if (_powerUp.powerUpType == 5)
            objType = OBJECTTYPE.POWERUPSKEY;
        // Treasure
        else if (_powerUp.powerUpType == 6)
            objType = OBJECTTYPE.POWERUPSCHEST;
        // Diamond
        else if (_powerUp.powerUpType == 7)
            objType = OBJECTTYPE.POWERUPSDIAMOND;
        // color diamond
        else if (_powerUp.powerUpType == 8)
            objType = OBJECTTYPE.POWERUPSCOLORDIAMOND;
        // Change skin
        else if (_powerUp.powerUpType == 9)
            objType = OBJECTTYPE.POWERUPSCHANGESKIN;
        // Add 1 minute
        else if (_powerUp.powerUpType == 10)
            objType = OBJECTTYPE.POWERUPSADDTIME;
        // Spread candy
        else if (_powerUp.powerUpType == 11)
            objType = OBJECTTYPE.POWERUPSSPREADCANDY;
        ExtendGameObject ego = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(objType);
        ego.gameObject.layer = LayerMask.NameToLayer(("PowerUpsLayer"));

        // The same random-position sentinel as in CreateSnake, using the default clearance of 100.
        if (_powerUp.position == new Vector3(-10000, -10000, -10000))
            ego.transform.position = this.GetRandomPosition();
        else
            ego.transform.position = _powerUp.position;

        PowerUps powerups = ego.GetComponent<PowerUps>();
        powerups.SetID(_powerUp.id);
        // Change-skin power-ups get a random skin when they spawn, not when they are collected.
        if (_powerUp.powerUpType == 9)
        {
            powerups.skinID = UnitySingletonPersistent<SkinManager>.Instance.GetRandomSkin();
        }
        // RelivePowerUp checks this decremented number. For the data built in SpreadChestCoin, it
        // only changes that method's temporary object.
        _powerUp.number--;
        return;
    }

    public void SpreadChestCoin(Vector3 _chestPosition, int _chestID)
    {
        // Bursts 50 coin power-ups (type 4) around the chest. The ids are chestID × 1000 + i, so
        // chest 3 gives 3000 to 3049, and different chests never share an id.
        int idUniqueSpread = _chestID * 1000;
        for (int i = 0; i < 50; i++)
        {
            PowerUpData powerUp = new PowerUpData();
            powerUp.id = idUniqueSpread + i;
            powerUp.interval = 1;
            powerUp.number = 1;
            powerUp.levelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            // insideUnitCircle × 30 gives a point within 30 units of the chest. An explicit
            // position is always set, so the random-placement sentinel never applies here.
            powerUp.position = (Vector3)(VectorTool.ToVector2(_chestPosition) + UnityEngine.Random.insideUnitCircle * 30);
            powerUp.powerUpType = 4;
            this.CreatePowerUp(ref powerUp);
        }
    }

    public void SetSceneBackground(int _sceneBackgroundID)
    {
        // All four backgrounds are hidden first, then the one matching the id is shown. Any id
        // outside 1 to 4 leaves them all hidden.
        UnitySingletonPersistent<UIManager>.Instance.levelBackground1.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.levelBackground2.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.levelBackground3.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.levelBackground4.SetActive(false);
        if (_sceneBackgroundID == 1)
        {
            UnitySingletonPersistent<UIManager>.Instance.levelBackground1.SetActive(true);
        }
        else if (_sceneBackgroundID == 2)
        {
            UnitySingletonPersistent<UIManager>.Instance.levelBackground2.SetActive(true);
        }
        else if (_sceneBackgroundID == 3)
        {
            UnitySingletonPersistent<UIManager>.Instance.levelBackground3.SetActive(true);
        }
        else if (_sceneBackgroundID == 4)
        {
            UnitySingletonPersistent<UIManager>.Instance.levelBackground4.SetActive(true);
        }
    }

    public Vector3 GetNextCandyPosition()
    {
        // Returns a uniform point in the arena rectangle. Tiles are 128 wide by default, 512 for
        // backgrounds 2 and 3, and 574 × 192 for background 4.
        float tileWidth = 128f;
        float tileHeight = 128f;
        if (UnitySingletonPersistent<LevelManager>.Instance.sceneBackgroundID == 2)
        {
            tileWidth = 512f;
            tileHeight = 512f;
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneBackgroundID == 3)
        {
            tileWidth = 512f;
            tileHeight = 512f;
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneBackgroundID == 4)
        {
            tileWidth = 574f;
            tileHeight = 192f;
        }

        // The half-extent is block count × tile size / 2. For example, 20 × 10 blocks on
        // background 4 give x in ±5740 and y in ±960.
        float x = UnitySingletonPersistent<LevelManager>.Instance.sceneXBlockNum * tileWidth / 2;
        float y = UnitySingletonPersistent<LevelManager>.Instance.sceneYBlockNum * tileHeight / 2;

        return new Vector3(UnityEngine.Random.Range(-x, x), UnityEngine.Random.Range(-y, y));
    }

    public Vector3 GetRandomPosition(float _distance = 100)
    {
        int nWallLayerIndex = LayerMask.NameToLayer(("WallLayer"));
        int nHeadLayerIndex = LayerMask.NameToLayer(("SnakeHeadLayer"));
        int nBodyLayerIndex = LayerMask.NameToLayer(("SnakeBodyLayer"));
        
        // Walls and heads share one mask for the Physics2D test, while bodies are tested
        // separately through MyPhysics with their own mask. The arena rectangle is computed
        // exactly as in GetNextCandyPosition.
        int layerMask = (1 << nWallLayerIndex) | (1 << nHeadLayerIndex);
        int bodyLayerMask = 1 << nBodyLayerIndex;

        Vector2 point;

        float tileWidth = 128f;
        float tileHeight = 128f;
        if (UnitySingletonPersistent<LevelManager>.Instance.sceneBackgroundID == 2)
        {
            tileWidth = 512f;
            tileHeight = 512f;
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneBackgroundID == 3)
        {
            tileWidth = 512f;
            tileHeight = 512f;
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneBackgroundID == 4)
        {
            tileWidth = 574f;
            tileHeight = 192f;
        }

        float x = UnitySingletonPersistent<LevelManager>.Instance.sceneXBlockNum * tileWidth / 2;
        float y = UnitySingletonPersistent<LevelManager>.Instance.sceneYBlockNum * tileHeight / 2;
        
        // Starting at -1 means that if the very first point hits a body, the continue reaches the
        // while test with -1 and a new point is drawn.
        int bodyHitCount = -1;
        int wallOrHeadHitCount = -1;
        // Traversal
        do
        {
            point = new Vector2(UnityEngine.Random.Range(-x, x), UnityEngine.Random.Range(-y, y));
            // If any body is near, continue jumps to the while test with wallOrHeadHitCount still
            // holding the previous head and wall result.
            bodyHitCount = MyPhysics.OverlapCircleNonAlloc(point, _distance, egos, bodyLayerMask);
            if (
                bodyHitCount != 0
            )
                continue;
            wallOrHeadHitCount = Physics2D.OverlapCircleNonAlloc(point, _distance, colliders, layerMask);
        }
        while (wallOrHeadHitCount != 0);
        
        return point;
    }

    /// <summary>
    /// Destroys the current border pieces and builds a new frame around the origin in style
    /// _borderID. The frame has _x top and bottom edge tiles, _y left and right edge tiles, and
    /// four corners.
    /// </summary>
    public void CreateBorder(int _borderID, int _x, int _y)
    {
        // Remove old border
        List<GameObject> delete = new List<GameObject>();
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform)
        {
            delete.Add(child.gameObject);
        }
        // Children are collected first and destroyed afterwards instead of inside the transform
        // loop. Destroy takes effect at the end of the frame, so the old pieces briefly coexist
        // with the new ones added below.
        delete.ForEach(child => Destroy(child));

        ExtendGameObject ego = null;
        // The size variables default to style 1; ids 2 to 4 overwrite them with their own sprite
        // sizes.
        float xTop = spriteBorder1Top.rect.width;
        float yTop = spriteBorder1Top.rect.height;
        float yBottom = spriteBorder1Bottom.rect.height;

        float xLeftTop = spriteBorder1TopLeft.rect.width;
        float yLeftTop = spriteBorder1TopLeft.rect.height;
        float xRightTop = spriteBorder1TopRight.rect.width;
        float yRightTop = spriteBorder1TopRight.rect.height;
        float xLeftBottom = spriteBorder1BottomLeft.rect.width;
        float yLeftBottom = spriteBorder1BottomLeft.rect.height;
        float xRightBottom = spriteBorder1BottomRight.rect.width;
        float yRightBottom = spriteBorder1BottomRight.rect.height;

        float xLeft = spriteBorder1Left.rect.width;
        float yLeft = spriteBorder1Left.rect.height;
        float xRight = spriteBorder1Right.rect.width;

        if (_borderID == 2)
        {
            xTop = spriteBorder2Top.rect.width;
            yTop = spriteBorder2Top.rect.height;
            yBottom = spriteBorder2Bottom.rect.height;

            xLeftTop = spriteBorder2TopLeft.rect.width;
            yLeftTop = spriteBorder2TopLeft.rect.height;
            xRightTop = spriteBorder2TopRight.rect.width;
            yRightTop = spriteBorder2TopRight.rect.height;
            xLeftBottom = spriteBorder2BottomLeft.rect.width;
            yLeftBottom = spriteBorder2BottomLeft.rect.height;
            xRightBottom = spriteBorder2BottomRight.rect.width;
            yRightBottom = spriteBorder2BottomRight.rect.height;

            xLeft = spriteBorder2Left.rect.width;
            yLeft = spriteBorder2Left.rect.height;
            xRight = spriteBorder2Right.rect.width;
        }
        else if (_borderID == 3)
        {
            xTop = spriteBorder3Top.rect.width;
            yTop = spriteBorder3Top.rect.height;
            yBottom = spriteBorder3Bottom.rect.height;

            xLeftTop = spriteBorder3TopLeft.rect.width;
            yLeftTop = spriteBorder3TopLeft.rect.height;
            xRightTop = spriteBorder3TopRight.rect.width;
            yRightTop = spriteBorder3TopRight.rect.height;
            xLeftBottom = spriteBorder3BottomLeft.rect.width;
            yLeftBottom = spriteBorder3BottomLeft.rect.height;
            xRightBottom = spriteBorder3BottomRight.rect.width;
            yRightBottom = spriteBorder3BottomRight.rect.height;

            xLeft = spriteBorder3Left.rect.width;
            yLeft = spriteBorder3Left.rect.height;
            xRight = spriteBorder3Right.rect.width;
        }
        else if (_borderID == 4)
        {
            xTop = spriteBorder4Top.rect.width;
            yTop = spriteBorder4Top.rect.height;
            yBottom = spriteBorder4Bottom.rect.height;

            xLeftTop = spriteBorder4TopLeft.rect.width;
            yLeftTop = spriteBorder4TopLeft.rect.height;
            xRightTop = spriteBorder4TopRight.rect.width;
            yRightTop = spriteBorder4TopRight.rect.height;
            xLeftBottom = spriteBorder4BottomLeft.rect.width;
            yLeftBottom = spriteBorder4BottomLeft.rect.height;
            xRightBottom = spriteBorder4BottomRight.rect.width;
            yRightBottom = spriteBorder4BottomRight.rect.height;

            xLeft = spriteBorder4Left.rect.width;
            yLeft = spriteBorder4Left.rect.height;
            xRight = spriteBorder4Right.rect.width;
        }

        float length = xTop * _x;
        // The inner size is tile count × tile size: 10 top tiles 128 wide and 8 left tiles 128
        // high give 1280 × 1024. The max distance is then half the diagonal plus 396: sqrt(640² +
        // 512²) ≈ 819.6, plus 396 ≈ 1215.6.
        float height = yLeft * _y;
        // Get the max distance caculate
        UnitySingletonPersistent<UIManager>.Instance.zeroToBorderMaxDistance = Mathf.Sqrt(Mathf.Pow(length / 2, 2) + Mathf.Pow(height / 2, 2)) + 396f;

        // _borderID must be 1 to 4. Otherwise no branch runs, ego stays null, and setting its
        // position throws a NullReferenceException.
        if(_borderID == 1)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1TopLeft).GetComponent<ExtendGameObject>();
        else if (_borderID == 2)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2TopLeft).GetComponent<ExtendGameObject>();
        else if (_borderID == 3)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3TopLeft).GetComponent<ExtendGameObject>();
        else if (_borderID == 4)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4TopLeft).GetComponent<ExtendGameObject>();
        // Each corner is centred half its own size outside the inner rectangle on both axes, so
        // its inner edges meet the rectangle's corner.
        ego.transform.position = new Vector3(-(length / 2 + xLeftTop / 2), height / 2 + yLeftTop / 2, 0);
        ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);

        if (_borderID == 1)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1TopRight).GetComponent<ExtendGameObject>();
        else if (_borderID == 2)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2TopRight).GetComponent<ExtendGameObject>();
        else if (_borderID == 3)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3TopRight).GetComponent<ExtendGameObject>();
        else if (_borderID == 4)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4TopRight).GetComponent<ExtendGameObject>();
        ego.transform.position = new Vector3(length / 2 + xRightTop / 2, height / 2 + yRightTop / 2, 0);
        ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);

        if (_borderID == 1)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1BottomLeft).GetComponent<ExtendGameObject>();
        else if (_borderID == 2)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2BottomLeft).GetComponent<ExtendGameObject>();
        else if (_borderID == 3)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3BottomLeft).GetComponent<ExtendGameObject>();
        else if (_borderID == 4)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4BottomLeft).GetComponent<ExtendGameObject>();
        ego.transform.position = new Vector3(-(length / 2 + xLeftBottom / 2), -(height / 2 + yLeftBottom / 2), 0);
        ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);

        if (_borderID == 1)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1BottomRight).GetComponent<ExtendGameObject>();
        else if (_borderID == 2)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2BottomRight).GetComponent<ExtendGameObject>();
        else if (_borderID == 3)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3BottomRight).GetComponent<ExtendGameObject>();
        else if (_borderID == 4)
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4BottomRight).GetComponent<ExtendGameObject>();
        ego.transform.position = new Vector3(length / 2 + xRightBottom / 2, -(height / 2 + yRightBottom / 2), 0);
        ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);

        for (int i = 0; i < _x; i++)
        {
            if (_borderID == 1)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Top).GetComponent<ExtendGameObject>();
            else if (_borderID == 2)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Top).GetComponent<ExtendGameObject>();
            else if (_borderID == 3)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Top).GetComponent<ExtendGameObject>();
            else if (_borderID == 4)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Top).GetComponent<ExtendGameObject>();
            // Top tile i is centred at -length/2 + (i + 0.5) × xTop, so the _x tiles exactly span
            // the inner width. The y value lines up the tile's top edge with the top edge of the
            // top-left corner.
            float x = (-length / 2) + (i * xTop + xTop / 2);
            float y = height / 2 + yLeftTop - yTop / 2;
            ego.transform.position = new Vector3(x, y, 0);
            ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);

            if (_borderID == 1)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Bottom).GetComponent<ExtendGameObject>();
            else if (_borderID == 2)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Bottom).GetComponent<ExtendGameObject>();
            else if (_borderID == 3)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Bottom).GetComponent<ExtendGameObject>();
            else if (_borderID == 4)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Bottom).GetComponent<ExtendGameObject>();
            x = (-length / 2) + (i * xTop + xTop / 2);
            // Bottom tiles use the same x spacing, with each tile's bottom edge aligned to the
            // bottom edge of the bottom-left corner.
            y = -height / 2 - yLeftBottom + yBottom / 2;
            ego.transform.position = new Vector3(x, y, 0);
            ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);
        }

        for (int i = 0; i < _y; i++)
        {
            if (_borderID == 1)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Left).GetComponent<ExtendGameObject>();
            else if (_borderID == 2)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Left).GetComponent<ExtendGameObject>();
            else if (_borderID == 3)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Left).GetComponent<ExtendGameObject>();
            else if (_borderID == 4)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Left).GetComponent<ExtendGameObject>();
            // The left tile's outer edge lines up with the outer edge of the top-left corner.
            // Tiles step upward by yLeft from -height/2, so _y tiles span the inner height.
            float x = -length / 2 - xLeftTop + xLeft / 2;
            float y = (-height / 2) + (i * yLeft + yLeft / 2);
            ego.transform.position = new Vector3(x, y, 0);
            ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);

            if (_borderID == 1)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder1Right).GetComponent<ExtendGameObject>();
            else if (_borderID == 2)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder2Right).GetComponent<ExtendGameObject>();
            else if (_borderID == 3)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder3Right).GetComponent<ExtendGameObject>();
            else if (_borderID == 4)
                ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabBorder4Right).GetComponent<ExtendGameObject>();
            // The right tile's outer edge lines up with the outer edge of the top-right corner.
            // Its vertical step reuses yLeft, the height of the left pieces.
            x = length / 2 + xRightTop - xRight / 2;
            y = (-height / 2) + (i * yLeft + yLeft / 2);
            ego.transform.position = new Vector3(x, y, 0);
            ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.levelBorder.transform);
        }
    }

    public void CreateBackgroundChecker(int _sceneBackgroundID)
    {
        // Fills the chosen background with a 28 × 28 grid of pooled checker tiles spaced 512
        // apart. Centres run from (0 - 14) × 512 = -7168 to (27 - 14) × 512 = 6656 on each axis.
        // An id outside 1 to 4 leaves levelBackground null, and the loop below throws.
        float width = 512f;
        GameObject levelBackground = null;
        OBJECTTYPE objType = OBJECTTYPE.NONE;
        if (_sceneBackgroundID == 1)
        {
            levelBackground = UnitySingletonPersistent<UIManager>.Instance.levelBackground1;
            objType = OBJECTTYPE.BACKGROUNDCHECKER1;
        }
        else if (_sceneBackgroundID == 2)
        {
            levelBackground = UnitySingletonPersistent<UIManager>.Instance.levelBackground2;
            objType = OBJECTTYPE.BACKGROUNDCHECKER2;
        }
        else if (_sceneBackgroundID == 3)
        {
            levelBackground = UnitySingletonPersistent<UIManager>.Instance.levelBackground3;
            objType = OBJECTTYPE.BACKGROUNDCHECKER3;
        }
        else if (_sceneBackgroundID == 4)
        {
            levelBackground = UnitySingletonPersistent<UIManager>.Instance.levelBackground4;
            objType = OBJECTTYPE.BACKGROUNDCHECKER4;
        }

        // The loop walks backwards because SetParent(null) removes each child from childCount as
        // it goes. Detached children are moved out of the background but are not destroyed here.
        for (int i = levelBackground.transform.childCount - 1; i >= 0; i--)
        {
            levelBackground.transform.GetChild(i).SetParent(null);
        }

        for(int i=0; i<28; i++)
        {
            for (int j = 0; j < 28; j++)
            {
                ExtendGameObject ego = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(objType);
                float x = (i - 14) * width;
                float y = (j - 14) * width;
                ego.transform.position = new Vector3(x, y, 0);
                ego.transform.SetParent(levelBackground.transform);
            }
        }
    }

    // Check game over with success
    public bool IsTimeUp()
    {
        // Time is up once currentLeftTime reaches zero or drops below it.
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime > 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /*
     * Check level success through json file config data
     */
    public bool IsLevelClear()
    {
        // A goal set to -1 is skipped. Otherwise, falling short on any goal returns false at once,
        // and only meeting all of them returns true. In team mode the length goal compares the
        // team length instead of the player's.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength != -1)
        {
            if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
            {
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength)
                    return false;
            }
            else
            {
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength)
                    return false;
            }
        }

        // The rank goal passes when the current top number is at most the target, so target 3
        // accepts ranks 1 to 3. Indexing throws KeyNotFoundException if levelSuccessDict lacks a
        // key.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"] != -1)
        {
            if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode)
            {
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentTeamTopNumber > UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"])
                    return false;
            }
            else
            {
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentTopNumber > UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"])
                    return false;
            }
        }

        // The remaining goals are minimum counts. For example, currentKill 4 against levelKilled 5
        // fails, while 5 or more passes.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentKill < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentChests < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpKey"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentKeys < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpKey"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpSpeedUp"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentSpeedUp < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpSpeedUp"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpGrowUp"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentGrowUp < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpGrowUp"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpMouthUp"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentMouthUp < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpMouthUp"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentCoins < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"])
        {
            return false;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpColorDiamond"] != -1
            && UnitySingletonPersistent<PlayerManager>.Instance.currentColorDiamonds < UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpColorDiamond"])
        {
            return false;
        }
        return true;
    }

    /*
     * At last, use the method to release all snakes / candys / powerups gameobject to object pool!
     */
    public void ReleaseAllSnakes()
    {
        // Resets each snake and returns it to the pool, then empties the list afterwards. The list
        // is not changed inside the loop, as foreach requires.
        foreach (SnakeHead sh in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            sh.ResetSnake();
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(sh.gameObject);
        }
        UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList.Clear();
    }

    public void ClearSnakeCandyChecker()
    {
        // Snakes are released first, so they are back in the pool before the whole pool is reset.
        this.ReleaseAllSnakes();
        UnitySingletonPersistent<ObjectManager>.Instance.ResetObjectPool();
    }

    // Get all team snake heads
    public List<SnakeHead> GetTeamSnakeHeads(SnakeHead _snakeHead)
    {
        // A teamID of -1 means no team, and callers get null rather than an empty list.
        if (_snakeHead.teamID == -1)
        {
            return null;
        }
        // The shared teamSnakeHeads field is cleared and returned, and it includes _snakeHead
        // itself.
        teamSnakeHeads.Clear();

        foreach (SnakeHead tmpSnakeHead in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            if (tmpSnakeHead.teamID == _snakeHead.teamID)
            {
                teamSnakeHeads.Add(tmpSnakeHead);
            }
        }
        return teamSnakeHeads;
    }

    // Is the top1 team
    public bool TeamIsTopOne(SnakeHead _snakeHead)
    {
        if (_snakeHead.teamID == -1)
        {
            return false;
        }
        // Sums currentEnergy per team over allSnakesList, skipping snakes with no team. The team
        // counts as top unless some other team's sum is strictly greater, so with team 1 at 30 and
        // team 2 at 30 both are top.
        Dictionary<int, float> tmpCountDict = new Dictionary<int, float>();

        foreach (SnakeHead sh in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            if (sh.teamID == -1)
            {
                continue;
            }
            if (!tmpCountDict.ContainsKey(sh.teamID))
            {
                tmpCountDict.Add(sh.teamID, sh.currentEnergy);
            }
            else
            {
                tmpCountDict[sh.teamID] += sh.currentEnergy;
            }
        }

        bool bIsTop1 = true;
        // Indexing assumes _snakeHead's team has at least one snake in allSnakesList; otherwise it
        // throws KeyNotFoundException.
        float fCurrentMax = tmpCountDict[_snakeHead.teamID];
        foreach (KeyValuePair<int, float> pair in tmpCountDict)
        {
            if (pair.Key == _snakeHead.teamID)
                continue;

            if (pair.Value > fCurrentMax)
            {
                bIsTop1 = false;
                break;
            }
        }
        return bIsTop1;
    }

    public ExtendGameObject CreateEffect(string _name)
    {
        // Instantiates a fresh copy of one of three level-clear effect prefabs, without using the
        // pool. Any other name returns null.
        ExtendGameObject ego = null;
        if (_name == "LevelClearCircle")
        {
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabLevelClearCircle)
                .GetComponent<ExtendGameObject>();
        }
        else if (_name == "LevelClearStar")
        {
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabLevelClearStar)
                .GetComponent<ExtendGameObject>();
        }
        else if (_name == "LevelClearAddCoin")
        {
            ego = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabLevelClearAddCoin)
                .GetComponent<ExtendGameObject>();
        }
        return ego;
    }

    public void EmitPowerUpsCandy(SnakeHead _snakeHead, int _number)
    {
        // Emits _number candies from the head, using the same energy and scale formulas as
        // SpreadDeadCandy. Each candy spawns at the head on LargeCandyLayer, is made a trigger,
        // and gets a target point and final scale.
        float candyEnergy = _snakeHead.bodyList.Count * 0.04f;
        float candyScale = _snakeHead.bodyList.Count / 40f + 1.023f;
        ExtendGameObject candyEgo = null;

        for (int i=0; i<_number; i++)
        {
            candyEgo = this.CreateCandy(candyEnergy, candyScale);
            candyEgo.transform.position = _snakeHead.transform.position;
            candyEgo.gameObject.layer = LayerMask.NameToLayer(("LargeCandyLayer"));

            Candy candy = (Candy)candyEgo.mainBehaviour;
            candy.snakeID = _snakeHead.snakeID;
            candy.isEmitted = true;
            // The collider reference is fetched once and cached on the candy, so later emits of
            // the same pooled candy skip the GetComponent call.
            if (candy.collider == null)
            {
                candy.collider = candy.GetComponent<CircleCollider2D>();
            }
            candy.collider.isTrigger = true;

            // The target lies along headDirection turned by a random angle within ±45 degrees, at
            // candyScale × 275 units. A 20-segment snake (scale 1.523) sends candy about 419 units
            // out.
            Quaternion rotate = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-45f, 45f));
            Vector3 triggerHeadDirection = rotate * _snakeHead.headDirection;
            candy.emitPosition = _snakeHead.transform.position + triggerHeadDirection.normalized * (candyScale * 275);
            // emitScale stores the localScale.x that CreateCandy chose, before the transform is
            // shrunk to 0.1.
            candy.emitScale = candyEgo.transform.localScale.x;
            candyEgo.transform.localScale = new Vector3(0.1f, 0.1f, 1);
        }
    }

    public void CalcTeamEnergy()
    {
        // Rebuilds teamCountDict from scratch as per-team energy sums, skipping snakes with no
        // team. These are the same totals TeamIsTopOne computes, but kept in the field.
        teamCountDict.Clear();

        foreach (SnakeHead tmpSnakeHead in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            if (tmpSnakeHead.teamID == -1)
            {
                continue;
            }
            if (!teamCountDict.ContainsKey(tmpSnakeHead.teamID))
            {
                teamCountDict.Add(tmpSnakeHead.teamID, tmpSnakeHead.currentEnergy);
            }
            else
            {
                teamCountDict[tmpSnakeHead.teamID] += tmpSnakeHead.currentEnergy;
            }
        }
    }

    public void DemoModeFadeIn()
    {
        // Starts the fade-in on the UIFadeBlack overlay through its BlackFade component.
        UnitySingletonPersistent<UIManager>.Instance.UIFadeBlack.GetComponent<BlackFade>().StartFadeIn();
    }

    public void DemoModeFadeOut()
    {
        // Starts the overlay fade-out, then fades the audio listener and all four scene tracks,
        // each with an argument of 1.
        UnitySingletonPersistent<UIManager>.Instance.UIFadeBlack.GetComponent<BlackFade>().StartFadeOut();
        UnitySingletonPersistent<SoundManager>.Instance.AudioListenerFadeOut(1f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(1);
        UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(1);
        UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(1);
        UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(1);
    }
}
