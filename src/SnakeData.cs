using UnityEngine;

/// <summary>
/// What GameManager.CreateSnake needs to build one snake: the level's player and snakes, and the
/// AI snakes that SnakeHead.PushSnakeData keeps for relive. Defaults match a fresh SnakeHead.
/// </summary>
public class SnakeData
{
    // (-10000,-10000,-10000) picks a free spot, as CreateSnake reads it
    public Vector3 position = new Vector3(-10000, -10000, -10000);
    public string skinID;
    public bool isPlayer = false;
    public int teamID = -1;
    public int snakeType = -1;
    public int segments = -1;
    public int maxLength = 50;
    public bool canGrow = true;
    public bool canHide = false;
    public bool canRevenge = false;
    public bool relive = false;
    public float revengeLeftTime = -1;
    public SnakeHead revengeSnakeHead;
    public bool IgnoreColorDiamond = true;
    public bool SmallBoss = false;
    public bool MiddleBoss = false;
    public bool LargeBoss = false;
}
