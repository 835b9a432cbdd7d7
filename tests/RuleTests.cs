/*
 * Tests the game state machine with states that log their calls, and the frame timer. A shared
 * Engine fixture builds the whole game once and records its loading sequence. RuleTests and
 * SingletonTests work on that same game through its persistent singletons. They lay out or play
 * levels, move snakes and candies directly, set PlayerManager fields by reflection, and advance
 * frames with Engine.Do. Every test changes state shared with the others, so each one opens its
 * own level or state before checking.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The game state machine, on states that log what they are told, and the frame timer.
/// </summary>
[Collection("Engine")]
public class StateAndTimerTests
{
    /// <summary>
    /// Logs " +Type" on enter, " -Type" on exit and " uType" on update into one shared builder. A
    /// test can then compare the order of calls as a single string.
    /// </summary>
    class LoggedState : FSMGameState
    {
        readonly StringBuilder log;

        public LoggedState(GAMESTATETYPE _type, StringBuilder _log)
        {
            stateType = _type;
            log = _log;
        }

        public override void OnEnter() { log.Append(" +" + stateType); }
        public override void OnExit() { log.Append(" -" + stateType); }
        public override void Update() { log.Append(" u" + stateType); }
    }

    /// <summary>
    /// Adds three states, and the first added becomes current. Adding does not call OnEnter: the
    /// later log starts with "-GameStateMainMenu" and has no "+" before it.
    /// </summary>
    static FSMGameStateSystem Machine(StringBuilder log)
    {
        FSMGameStateSystem system = new FSMGameStateSystem();
        foreach (GAMESTATETYPE type in new[] { GAMESTATETYPE.GameStateMainMenu, GAMESTATETYPE.GameStatePlayLevel, GAMESTATETYPE.GameStatePopMenu })
        {
            system.AddState(new LoggedState(type, log));
        }
        // A second state of a type is dropped: its log never fills.
        system.AddState(new LoggedState(GAMESTATETYPE.GameStatePlayLevel, new StringBuilder()));
        return system;
    }

    [Fact]
    public void ChangeStateExitsTheOldAndEntersTheNewOnlyForAddedStates()
    {
        StringBuilder log = new StringBuilder();
        FSMGameStateSystem system = Machine(log);
        Assert.Equal(GAMESTATETYPE.GameStateMainMenu, system.CurrentStateType);
        system.ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        // Credits was never added, so this change logs nothing and the current state stays
        // PlayLevel.
        system.ChangeState(GAMESTATETYPE.GameStateCredits);
        system.Update();
        Assert.Equal(" -GameStateMainMenu +GameStatePlayLevel uGameStatePlayLevel", log.ToString());
        Assert.Equal(GAMESTATETYPE.GameStatePlayLevel, system.CurrentStateType);
    }

    [Fact]
    public void PopStateReturnsToThePushedStateLastInFirstOut()
    {
        StringBuilder log = new StringBuilder();
        FSMGameStateSystem system = Machine(log);
        system.ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        system.PushState(GAMESTATETYPE.GameStateMainMenu);
        // As the expected log shows, PushState with a type stacks that type and PushState() stacks
        // the current PlayLevel. The unadded Credits is not stacked. The first pop therefore
        // returns to PlayLevel, the second to MainMenu, and the third finds the stack empty.
        system.PushState();
        system.PushState(GAMESTATETYPE.GameStateCredits);
        system.ChangeState(GAMESTATETYPE.GameStatePopMenu);
        log.Clear();
        system.PopState();
        Assert.Equal(GAMESTATETYPE.GameStatePlayLevel, system.CurrentStateType);
        system.PopState();
        Assert.Equal(" -GameStatePopMenu +GameStatePlayLevel -GameStatePlayLevel +GameStateMainMenu", log.ToString());
        Assert.Throws<InvalidOperationException>(() => system.PopState());
    }

    [Fact]
    public void ATimedTaskIsUpOnceItsDurationOfFrameTimeHasPassedAndResetStartsItAgain()
    {
        // Each AddTime adds one frame of 1/60 s. So 0.5 s is reached on frame 30 (30 × 1/60), and
        // the task reports up from then on.
        TimedTask2 task = new TimedTask2(true, 0.5f);
        for (int frame = 1; frame <= 31; frame++)
        {
            task.AddTime();
            Assert.Equal(frame >= 30, task.IsTimeUp());
        }
        task.Reset();
        Assert.False(task.IsTimeUp());
    }
}

/// <summary>
/// The game built once in this test process, as its start builds it, on a fresh config folder with
/// one player, and run to the main menu; it notes each part of the loading sequence as it shows.
/// Every test that uses engine objects is in its collection, so none run side by side.
/// </summary>
public class Engine
{
    /// <summary>
    /// The loading screens in the order they appeared, each recorded once.
    /// </summary>
    public readonly List<string> loading = new List<string>();

    public Engine()
    {
        GameRun run = new GameRun();
        run.Player("Anna");
        // Points the game's data at this run's folder. Setting the current directory lets relative
        // paths such as "Config/Level41.txt" resolve.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", run.dataFolder);
        Directory.SetCurrentDirectory(GameRun.GameFolder);
        // A fixed seed makes level layouts repeat from run to run.
        UnityEngine.Random.InitState(1);
        GameStart.Build();
        LoadingManager loader = UnitySingletonPersistent<LoadingManager>.Instance;
        // Each frame, the first active one of these three objects is taken as the screen on show.
        // A name is added only when it differs from the last one, until the Main scene is active.
        GameObject[] first = { UnityEngine.Object.FindObjectOfType<PublisherLogoFade>().gameObject, loader.studioLogo, loader.loadingWindow };
        while (SceneManager.GetActiveScene().name != "Main")
        {
            string shown = first.First(g => g.activeSelf).name;
            if (loading.LastOrDefault() != shown)
            {
                loading.Add(shown);
            }
            EngineLoop.RunFrame();
        }
        loading.Add("Main");
        EngineLoop.Run(1);
    }

    /// <summary>Runs typed commands as the start does.</summary>
    public static void Do(params string[] commands)
    {
        // The commands are fed as newline-separated input, and their printed output is thrown
        // away.
        new TypedCommands(TextWriter.Null).Run(new StringReader(string.Join("\n", commands)));
    }
}

/// <summary>
/// Every class in the "Engine" collection shares this one fixture, and xUnit does not run them in
/// parallel.
/// </summary>
[CollectionDefinition("Engine")]
public class EngineCollection : ICollectionFixture<Engine>
{
}

/// <summary>
/// The rules the levels rest on, in the game built in this process.
/// </summary>
[Collection("Engine")]
public class RuleTests
{
    readonly Engine engine;

    public RuleTests(Engine _engine)
    {
        engine = _engine;
    }

    static PlayerManager Player => UnitySingletonPersistent<PlayerManager>.Instance;
    static LevelManager Level => UnitySingletonPersistent<LevelManager>.Instance;
    static GameManager Game => UnitySingletonPersistent<GameManager>.Instance;
    static List<SnakeHead> Snakes => UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList;
    static FSMGameStateSystem States => UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem();

    /// <summary>
    /// Objects in the Scened group are the ones placed in the current level. They are filtered by
    /// the type of their main behaviour.
    /// </summary>
    static IEnumerable<T> InPlay<T>()
    {
        return UnitySingletonPersistent<ObjectManager>.Instance.pooledExtendObjects
            .Where(e => e.groupName == GROUPNAME.Scened).Select(e => e.mainBehaviour).OfType<T>();
    }

    /// <summary>Lays out a level as the play state's first frame does, without playing it.</summary>
    static void Open(int levelID)
    {
        Player.currentLevelID = levelID;
        Player.ResetPlayerData();
        Level.LoadLevel(levelID);
        Level.CreateLevel();
        Player.InitPlayerData();
    }

    /// <summary>Opens a level through the play state and closes its goal message.</summary>
    static void Play(int levelID)
    {
        Player.currentLevelID = levelID;
        States.ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        ((GameStatePlayLevel)States.CurrentState).OpenLevel();
        Engine.Do("wait 0.5", "click LevelMessage_BtnOk");
    }

    static Vector3 Segment(SnakeHead snake, int i)
    {
        return snake.bodyList[i].transform.position;
    }

    static string Strings(string key)
    {
        // Returns the text after "key=" on the first matching line. First throws if the key is
        // missing.
        return File.ReadLines("Config/Language_English.txt").First(l => l.StartsWith(key + "=")).Substring(key.Length + 1).Trim();
    }

    [Fact]
    public void LoadingGoesFromThePublisherLogoToTheMainScene()
    {
        Assert.Equal(new[] { "PublisherLogo", "StudioLogo", "LoadingWindow", "Main" }, engine.loading);
    }

    [Fact]
    public void IsLevelClearAnswersByEachLevelsGoalsInItsMode()
    {
        // Each pair is a goal key in levelSuccessDict and the PlayerManager count it is checked
        // against.
        string[][] counts =
        {
            new[] { "levelKilled", "currentKill" }, new[] { "levelKilledBoss", "currentKillBoss" }, new[] { "levelPowerUpChest", "currentChests" },
            new[] { "levelPowerUpKey", "currentKeys" }, new[] { "levelPowerUpSpeedUp", "currentSpeedUp" }, new[] { "levelPowerUpGrowUp", "currentGrowUp" },
            new[] { "levelPowerUpMouthUp", "currentMouthUp" }, new[] { "levelPowerUpCoin", "currentCoins" }, new[] { "levelPowerUpDiamond", "currentDiamonds" },
            new[] { "levelPowerUpColorDiamond", "currentColorDiamonds" },
        };
        foreach (string file in Directory.GetFiles("Config", "Level*.txt"))
        {
            // Drops the "Level" prefix, so "Level41" gives 41.
            int id = int.Parse(Path.GetFileNameWithoutExtension(file).Substring(5));
            Level.LoadLevel(id);
            Player.ResetPlayerData();
            // Index 0 picks the single-snake fields and index 1 the team fields.
            int team = Level.sceneIsTeamMode ? 1 : 0;
            string[] length = { "currentPlayerLength", "currentTeamPlayerLength" }, rank = { "currentTopNumber", "currentTeamTopNumber" };
            // The other mode's figures fail every goal, so only this mode's count.
            Set(length[1 - team], -1);
            Set(rank[1 - team], 99);
            // Goals set to -1 are not used. "worse" is the one-step change that must fail a goal:
            // one less for a count, one more for a rank, since a higher rank number is worse.
            var goals = counts.Where(c => Level.levelSuccessDict[c[0]] != -1).Select(c => (field: c[1], goal: Level.levelSuccessDict[c[0]], worse: -1)).ToList();
            if (Level.levelSuccessPlayerLength != -1)
                goals.Add((length[team], Level.levelSuccessPlayerLength, -1));
            if (Level.levelSuccessDict["levelPlayerTopNumber"] != -1)
                goals.Add((rank[team], Level.levelSuccessDict["levelPlayerTopNumber"], 1));
            // The rank starts at the worst value, 99. A level with no rank goal must then clear
            // regardless of rank.
            Set(rank[team], 99);
            goals.ForEach(g => Set(g.field, g.goal));
            Assert.True(Game.IsLevelClear(), "level " + id);
            foreach (var g in goals)
            {
                // Worsening any single goal, with every other goal met, must fail the level. The
                // goal is restored before the next one is tried.
                Set(g.field, g.goal + g.worse);
                Assert.False(Game.IsLevelClear(), "level " + id + " " + g.field);
                Set(g.field, g.goal);
            }
        }
    }

    static void Set(string field, int value)
    {
        System.Reflection.FieldInfo f = typeof(PlayerManager).GetField(field);
        // ChangeType converts the int to the field's own numeric type, so SetValue gets a matching
        // value.
        f.SetValue(Player, Convert.ChangeType(value, f.FieldType));
    }

    [Fact]
    public void TimeIsUpWhenPlayHasRunTheLevelsTimeAndTheLevelIsLost()
    {
        Play(1);
        // Play's half-second wait has already taken up to 0.5 s of the level's time.
        Assert.InRange(Player.currentLeftTime, Level.levelSuccessTime - 0.5f, Level.levelSuccessTime);
        // At 60 frames a second, 120 s left gives 7200 frames. The test relies on each
        // CalcPlayerData taking one frame of time. After frames − 1 calls some time is still left,
        // and two more calls pass zero.
        int frames = (int)(Player.currentLeftTime * 60);
        for (int i = 1; i < frames; i++)
        {
            Player.playerSnake.CalcPlayerData();
        }
        Assert.False(Game.IsTimeUp());
        Player.playerSnake.CalcPlayerData();
        Player.playerSnake.CalcPlayerData();
        Assert.True(Game.IsTimeUp());
        Engine.Do("wait 0.1");
        // The next frame sees the time is up and moves to the retry cut scene.
        Assert.Equal(GAMESTATETYPE.GameStateCutSceneRetry, States.CurrentStateType);
    }

    [Fact]
    public void CreateLevelPutsThePlayerTheLevelsSnakesAndPowerUpsIntoPlay()
    {
        Open(41);
        string[] data = File.ReadAllLines("Config/Level41.txt");
        // Expects one snake per "snake=" line plus the player, with every non-player snake driven
        // by an enabled AIControl.
        Assert.Equal(data.Count(l => l.StartsWith("snake=")) + 1, Snakes.Count);
        Assert.Same(Player.playerSnake, Snakes.Single(s => s.isPlayer));
        Assert.All(Snakes.Where(s => !s.isPlayer), s => Assert.True(s.GetComponent<AIControl>().enabled));
        Assert.Equal(data.Count(l => l.StartsWith("powerUp=")), InPlay<PowerUps>().Count());
        // Candy is filled up to the level's limit.
        Assert.Equal(Level.candyLimits, InPlay<Candy>().Count());
    }

    [Fact]
    public void OverlapQueryFindsBodiesAndPowerUpsWithinReachUpToTheResultsSize()
    {
        Open(3);
        int bodies = LayerMask.GetMask("SnakeBodyLayer"), powerUps = LayerMask.GetMask("PowerUpsLayer");
        ExtendGameObject[] found = new ExtendGameObject[100];
        Vector2 at = Segment(Player.playerSnake, 0);
        // A reach of 1 around the head finds exactly the player's body segments and no power-up.
        // The lists are sorted by hash so their order does not matter.
        int n = MyPhysics.OverlapCircleNonAlloc(at, 1, found, bodies | powerUps);
        Assert.Equal(Player.playerSnake.bodyList.Select(b => b.GetComponent<ExtendGameObject>()).OrderBy(e => e.GetHashCode()), found.Take(n).OrderBy(e => e.GetHashCode()));
        // A results array of size 1 caps the count at 1.
        Assert.Equal(1, MyPhysics.OverlapCircleNonAlloc(at, 1, new ExtendGameObject[1], bodies));
        Assert.Equal(0, MyPhysics.OverlapCircleNonAlloc(at, 1, found, LayerMask.GetMask("CandyLayer")));
        PowerUps powerUp = InPlay<PowerUps>().First();
        // The point lies colliderRadius + 0.5 from the power-up, so a reach of 1 overlaps its
        // collider by 0.5. At + 1.5, the gap of 0.5 leaves nothing within reach.
        n = MyPhysics.OverlapCircleNonAlloc(powerUp.transform.position + new Vector3(powerUp.colliderRadius + 0.5f, 0), 1, found, bodies | powerUps);
        Assert.Equal(new[] { powerUp.gameObject }, found.Take(n).Select(e => e.gameObject));
        Assert.Equal(0, MyPhysics.OverlapCircleNonAlloc(powerUp.transform.position + new Vector3(powerUp.colliderRadius + 1.5f, 0), 1, found, powerUps));
    }

    [Fact]
    public void TheGoalMessageComesFromTheStringsFileWithItsMarkersReplaced()
    {
        Play(1);
        string shown = UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.text;
        // Each marker is replaced by its level value. For example, a 180-second time shows as 3
        // minutes.
        Assert.Contains(Strings("LevelMessage-Goals0").Replace("{{Minutes}}", (Level.levelSuccessTime / 60).ToString()), shown);
        Assert.Contains(Strings("LevelMessage-Goals1").Replace("{{Length}}", Level.levelSuccessPlayerLength.ToString()), shown);
        Assert.DoesNotContain("{{", shown);
    }

    [Fact]
    public void EatenCandyFeedsTheSnakeWhichGrowsBySegments()
    {
        Play(3);
        // Stopping every snake means only the moved candies can feed the player.
        Snakes.ForEach(s => s.isStop = true);
        SnakeHead me = Player.playerSnake;
        Candy[] candies = InPlay<Candy>().Where(c => !c.isLargeCandy).Take(30).ToArray();
        float energy = me.currentEnergy + candies.Sum(c => c.energy), last = me.lastEnergy;
        int segments = me.bodyList.Count, eaten = Player.currentCandy;
        // A segment for each step of 8% over the energy it last grew at.
        for (; energy - last > last * 0.08f; segments++)
        {
            last *= 1.08f;
        }
        foreach (Candy candy in candies)
        {
            // All the candies are put at one spot beside the head, and one second of play lets it
            // eat them.
            candy.transform.position = me.transform.position + new Vector3(10, 0);
        }
        Engine.Do("wait 1");
        Assert.Equal(eaten + candies.Length, Player.currentCandy);
        Assert.Equal(energy, me.currentEnergy, 3);
        Assert.Equal(segments, me.bodyList.Count);
    }

    [Fact]
    public void AHeadDiesOnARivalsBodyNotATeammatesAndThePlayerComesBack()
    {
        Play(41);
        Engine.Do("wait 1");
        Snakes.ForEach(s => s.isStop = true);
        SnakeHead me = Player.playerSnake;
        SnakeHead mate = Snakes.First(s => s != me && s.teamID == me.teamID);
        SnakeHead rival = Snakes.First(s => s.teamID != me.teamID);
        int rivalID = rival.snakeID;
        me.transform.position = Segment(mate, 5);
        rival.transform.position = Segment(me, 5);
        Engine.Do("wait 0.1");
        Assert.Contains(me, Snakes);
        Assert.DoesNotContain(Snakes, s => s.snakeID == rivalID);
        Assert.Equal(1, Player.currentKill);

        // Requiring isStop skips snakes that spawned after everything was stopped.
        rival = Snakes.First(s => s.teamID != me.teamID && s.isStop);
        me.transform.position = Segment(rival, 5);
        Engine.Do("wait 0.1");
        Assert.True(Player.isPlayerDead);
        Assert.DoesNotContain(Snakes, s => s.isPlayer);
        // After a second and a half the player has come back and is in play again.
        Engine.Do("wait 1.5");
        Assert.False(Player.isPlayerDead);
        Assert.Contains(Player.playerSnake, Snakes);
    }

    [Fact]
    public void RankCountsRivalsWithMoreEnergyAndTeamsRankBySummedEnergy()
    {
        Open(1);
        SnakeHead me = Player.playerSnake;
        float[] rivals = { 12, 10, 8 };
        // ToList forces the Select to run. It gives the non-player snakes 12, 10 and 8, so level 1
        // must have exactly three rivals. Only 12 beats my 10, which puts me second: an equal
        // rival does not count.
        Snakes.Where(s => s != me).Select((s, i) => s.currentEnergy = rivals[i]).ToList();
        me.currentEnergy = 10;
        me.CalcPlayerData();
        Assert.Equal(2, Player.currentTopNumber);

        Open(41);
        me = Player.playerSnake;
        // Team 2 snakes get 10 each, team 3 snakes 6, and the rest 5. Ranks compare each team's
        // summed energy.
        Snakes.ForEach(s => s.currentEnergy = s.teamID == 2 ? 10 : s.teamID == 3 ? 6 : 5);
        me.CalcPlayerData();
        Assert.Equal(3, Player.currentTeamTopNumber);
        Assert.False(Game.TeamIsTopOne(me));
        Assert.True(Game.TeamIsTopOne(Snakes.First(s => s.teamID == 2)));
        me.currentEnergy += 15;
        me.CalcPlayerData();
        // A tie for the most is first.
        Assert.Equal(1, Player.currentTeamTopNumber);
        Assert.True(Game.TeamIsTopOne(me));
    }

    [Fact]
    public void AnAttackerLeavesTheAttackWhenItsEnemyDiesAndMeasuresAnyLengthOfEnemy()
    {
        Open(41);
        SnakeHead attacker = Snakes.First(s => !s.isPlayer), enemy = Player.playerSnake;
        // A snake of over 99 segments, as growth and grow-up power-ups make.
        enemy.AddBody(120 - enemy.bodyList.Count);
        Vector2 center = SensorSystem.CalcMassCenter(enemy);
        float farthest = enemy.bodyList.Select(b => b.transform.position).Append(enemy.transform.position).Max(p => ((Vector2)p - center).magnitude);
        // The expected radius is the farthest of the head and segment positions from the mass
        // centre, plus half the head sprite's width scaled by localScale.x.
        Assert.Equal(farthest + enemy.transform.localScale.x * enemy.sr.sprite.bounds.size.x / 2, SensorSystem.CalcSnakeMinRadius(enemy, center), 3);

        // Without a compete-eat state to go to, the attacker goes back to wandering.
        FSMSystem fsm = new FSMSystem();
        fsm.AddState(new FSMStateWander(attacker));
        FSMStateAttack attack = new FSMStateAttack(attacker, 20f);
        fsm.AddState(attack);
        fsm.ChangeState(STATETYPE.StateAttack);
        attack.SetEnemy(enemy);
        // Once the enemy is marked dead, a single Action leaves the attack.
        enemy.snakeState = STATETYPE.StateDead;
        attack.Action(attacker);
        Assert.Equal(STATETYPE.StateWander, fsm.CurrentStateType);
    }

    [Fact]
    public void ALevelStartsWithNoneOfTheLastLevelsPowerUpCounts()
    {
        // The chained assignment sets all four counts to 2. Opening a level must then clear them
        // to 0.
        Player.currentChangeSkin = Player.currentAddTime = Player.currentSpreadCandy = Player.currentGrowUp = 2;
        Open(1);
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Player.currentChangeSkin, Player.currentAddTime, Player.currentSpreadCandy, Player.currentGrowUp });
    }

    [Fact]
    public void EverySkinHasItsSpritesInEverySizeAndLargeCandyIsHeard()
    {
        SkinManager skins = UnitySingletonPersistent<SkinManager>.Instance;
        foreach (SKINSIZE size in new[] { SKINSIZE.Small, SKINSIZE.Middle, SKINSIZE.Large })
        {
            Assert.NotNull(skins.GetHeadSprite("Blue", size));
            Assert.NotNull(skins.GetBodySprite("Blue", 4, size));
        }

        SoundManager sound = UnitySingletonPersistent<SoundManager>.Instance;
        // A clip is set so the source has something to play. A value of 10 is expected to give
        // pitch 1.5.
        sound.eatLargeCandy.clip = new AudioClip();
        sound.PlayEatLargeCandy(10);
        Assert.True(sound.eatLargeCandy.isPlaying);
        Assert.Equal(1.5f, sound.eatLargeCandy.pitch, 3);
    }

    [Fact]
    public void TheScoreCountsItsCoinsAfreshEachTimeItShows()
    {
        Player.levelCoins = 6600;
        Transform dialog = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform;
        UnityEngine.UI.Text levelCoins = dialog.Find("LevelCoinsValue").GetComponent<UnityEngine.UI.Text>();
        GameObject total = dialog.Find("TotalCoinsValue").gameObject;
        // Left while counting, then while waiting to count: each next time it waits its 5 s again.
        foreach (float leaveAt in new[] { 5.6f, 4f })
        {
            States.ChangeState(GAMESTATETYPE.GameStateScore);
            Engine.Do("wait " + leaveAt);
            States.ChangeState(GAMESTATETYPE.GameStateMainMenu);
            // Coming back resets the score dialog. At 4.5 s it is still in its five-second wait,
            // so the level coins read 0 and the total is hidden.
            States.ChangeState(GAMESTATETYPE.GameStateScore);
            Engine.Do("wait 4.5");
            Assert.Equal("0", levelCoins.text);
            Assert.False(total.activeSelf);
            States.ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
    }
}

/// <summary>A singleton that another script reads before its own Awake, as a scene's scripts may.</summary>
[Collection("Engine")]
public class SingletonTests
{
    class Probe : UnitySingletonPersistent<Probe>
    {
    }

    class Reader : MonoBehaviour
    {
        public Probe seen;
        void Awake() { seen = Probe.Instance; }
    }

    [Fact]
    public void ASingletonReadBeforeItsAwakeStays()
    {
        GameObject g = new GameObject("Probe");
        // Both components are added while the object is inactive, so neither Awake runs until it
        // is activated.
        g.SetActive(false);
        Reader reader = g.AddComponent<Reader>();
        Probe probe = g.AddComponent<Probe>();
        g.SetActive(true);
        Engine.Do("wait 0.1");
        // The instance the Reader received is the Probe component itself. After a frame it is
        // still alive (Unity's bool check) and is still the one Instance returns.
        Assert.Same(probe, reader.seen);
        Assert.True(probe);
        Assert.Same(probe, Probe.Instance);
        // The object is destroyed so this Probe does not outlive the test in the shared game.
        UnityEngine.Object.Destroy(g);
    }
}
