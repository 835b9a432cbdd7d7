using UnityEngine;

/// <summary>
/// One power-up entry of a level. number is how many more times it can appear; CreatePowerUp
/// counts it down and RelivePowerUp brings it back after interval seconds while some are left.
/// </summary>
public class PowerUpData
{
    public int id;
    public int levelID;
    // 1 speed up, 2 grow up, 3 mouth up, 4 coin, 5 key, 6 chest, 7 diamond, 8 color diamond,
    // 9 change skin, 10 add time, 11 spread candy (GameManager.CreatePowerUp)
    public int powerUpType;
    public int number;
    public float interval;
    // (-10000,-10000,-10000) picks a free spot
    public Vector3 position;
}
