using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the current level: LoadLevel reads its goals, scene and snakes from ./Config/LevelN.txt,
/// and CreateLevel builds it through GameManager.
/// </summary>
public class LevelManager : UnitySingletonPersistent<LevelManager>
{
    // Goal name to count; -1 means the level has no such goal
    public Dictionary<string, int> levelSuccessDict = new Dictionary<string, int>();
    public int levelSuccessPlayerLength = -1;
    // Time limit in seconds
    public int levelSuccessTime = -1;

    public SnakeData player;
    List<SnakeData> snakeList = new List<SnakeData>();
    Dictionary<int, PowerUpData> powerUpDict = new Dictionary<int, PowerUpData>();

    public AVATARENUM sceneAvatar = AVATARENUM.Snake;
    // Background, border style and block size (GameManager.GetNextCandyPosition)
    public int sceneBackgroundID = 1;
    public bool sceneIsTeamMode = false;
    public int sceneXBlockNum = 0;
    public int sceneYBlockNum = 0;
    public bool sceneDeadCandy = false;
    public bool sceneNewFeature = false;

    public int candyCurrentNumber = 0;
    public int candyLimits = 0;
    public int candySpeed = 0;

    public bool isPaused = false;

    /// <summary>
    /// Reads ./Config/Level{_levelID}.txt: `key=value` lines, `#` comments. The keys are the field
    /// names above and the goal names of levelSuccessDict (absent goals stay -1, absent flags false).
    /// `player=` and `snake=` take skinID,snakeType,segments[,x,y] (no x,y: a free spot), and the
    /// SnakeData flag lines after one (teamID, maxLength, canGrow, relive, SmallBoss, ...) set it.
    /// `powerUp=` takes powerUpType,number,interval[,x,y]; its id is its place in the file from 1.
    /// </summary>
    public void LoadLevel(int _levelID)
    {
        string[] goals = { "levelPlayerTopNumber", "levelKilled", "levelKilledBoss", "levelPowerUpChest", "levelPowerUpKey",
            "levelPowerUpSpeedUp", "levelPowerUpGrowUp", "levelPowerUpMouthUp", "levelPowerUpCoin", "levelPowerUpDiamond", "levelPowerUpColorDiamond" };
        levelSuccessDict.Clear();
        foreach (string goal in goals)
        {
            levelSuccessDict.Add(goal, -1);
        }
        levelSuccessPlayerLength = -1;
        sceneAvatar = AVATARENUM.Snake;
        sceneIsTeamMode = false;
        sceneDeadCandy = false;
        sceneNewFeature = false;
        player = null;
        snakeList.Clear();
        powerUpDict.Clear();

        SnakeData snake = null;
        string[] lines = File.ReadAllLines(Path.Combine("./Config", "Level" + _levelID.ToString() + ".txt"), System.Text.Encoding.UTF8);
        foreach (string line in lines)
        {
            if (line.Length == 0 || line[0] == '#')
                continue;

            string[] s = line.Split('=');
            string key = s[0].Trim();
            string value = s[1].Trim();
            string[] v = value.Split(',');

            if (levelSuccessDict.ContainsKey(key))
                levelSuccessDict[key] = Convert.ToInt32(value);
            else if (key == "levelSuccessPlayerLength")
                levelSuccessPlayerLength = Convert.ToInt32(value);
            else if (key == "levelSuccessTime")
                levelSuccessTime = Convert.ToInt32(value);
            else if (key == "sceneAvatar")
                sceneAvatar = (AVATARENUM)Enum.Parse(typeof(AVATARENUM), value);
            else if (key == "sceneBackgroundID")
                sceneBackgroundID = Convert.ToInt32(value);
            else if (key == "sceneIsTeamMode")
                sceneIsTeamMode = Convert.ToBoolean(value);
            else if (key == "sceneXBlockNum")
                sceneXBlockNum = Convert.ToInt32(value);
            else if (key == "sceneYBlockNum")
                sceneYBlockNum = Convert.ToInt32(value);
            else if (key == "sceneDeadCandy")
                sceneDeadCandy = Convert.ToBoolean(value);
            else if (key == "sceneNewFeature")
                sceneNewFeature = Convert.ToBoolean(value);
            else if (key == "candyLimits")
                candyLimits = Convert.ToInt32(value);
            else if (key == "candySpeed")
                candySpeed = Convert.ToInt32(value);
            else if (key == "player" || key == "snake")
            {
                snake = new SnakeData();
                snake.isPlayer = key == "player";
                snake.skinID = v[0];
                snake.snakeType = Convert.ToInt32(v[1]);
                snake.segments = Convert.ToInt32(v[2]);
                if (v.Length > 4)
                    snake.position = new Vector3(Convert.ToInt32(v[3]), Convert.ToInt32(v[4]), 0);
                if (snake.isPlayer)
                    player = snake;
                else
                    snakeList.Add(snake);
            }
            else if (key == "teamID")
                snake.teamID = Convert.ToInt32(value);
            else if (key == "maxLength")
                snake.maxLength = Convert.ToInt32(value);
            else if (key == "canGrow")
                snake.canGrow = Convert.ToBoolean(value);
            else if (key == "canHide")
                snake.canHide = Convert.ToBoolean(value);
            else if (key == "canRevenge")
                snake.canRevenge = Convert.ToBoolean(value);
            else if (key == "relive")
                snake.relive = Convert.ToBoolean(value);
            else if (key == "IgnoreColorDiamond")
                snake.IgnoreColorDiamond = Convert.ToBoolean(value);
            else if (key == "SmallBoss")
                snake.SmallBoss = Convert.ToBoolean(value);
            else if (key == "MiddleBoss")
                snake.MiddleBoss = Convert.ToBoolean(value);
            else if (key == "LargeBoss")
                snake.LargeBoss = Convert.ToBoolean(value);
            else if (key == "powerUp")
            {
                PowerUpData powerUp = new PowerUpData();
                powerUp.id = powerUpDict.Count + 1;
                powerUp.levelID = _levelID;
                powerUp.powerUpType = Convert.ToInt32(v[0]);
                powerUp.number = Convert.ToInt32(v[1]);
                powerUp.interval = Convert.ToInt32(v[2]);
                powerUp.position = new Vector3(-10000, -10000, -10000);
                if (v.Length > 4)
                    powerUp.position = new Vector3(Convert.ToInt32(v[3]), Convert.ToInt32(v[4]), 0);
                powerUpDict.Add(powerUp.id, powerUp);
            }
        }
    }

    /// <summary>
    /// Clears what is left of the last level, then lays out the loaded one: background and
    /// border, the player first (revenge snakes aim at it), the other snakes, one of each
    /// power-up, and candy up to candyLimits. GameManager.Init must have run.
    /// </summary>
    public void CreateLevel()
    {
        UnitySingletonPersistent<GameManager>.Instance.ClearSnakeCandyChecker();
        UnitySingletonPersistent<GameManager>.Instance.ClearReliveSnakeStack();
        candyCurrentNumber = 0;

        UnitySingletonPersistent<GameManager>.Instance.SetSceneBackground(sceneBackgroundID);
        UnitySingletonPersistent<GameManager>.Instance.CreateBackgroundChecker(sceneBackgroundID);
        UnitySingletonPersistent<GameManager>.Instance.CreateBorder(sceneBackgroundID, sceneXBlockNum, sceneYBlockNum);

        UnitySingletonPersistent<GameManager>.Instance.CreateSnake(player);
        foreach (SnakeData snake in snakeList)
        {
            UnitySingletonPersistent<GameManager>.Instance.CreateSnake(snake);
        }

        foreach (PowerUpData data in powerUpDict.Values)
        {
            PowerUpData powerUp = data;
            UnitySingletonPersistent<GameManager>.Instance.CreatePowerUp(ref powerUp);
        }

        UnitySingletonPersistent<GameManager>.Instance.AutoSpreadCandy(candyLimits);
    }

    /// <summary>
    /// The current level's entry for a power-up id, or null for ids it does not have (chest coins).
    /// </summary>
    public PowerUpData GetPowerUpData(int _id)
    {
        PowerUpData powerUp = null;
        powerUpDict.TryGetValue(_id, out powerUp);
        return powerUp;
    }
}
