/// <summary>
/// Nine toolbar icon values, NONE through BOSS, with codes zero to eight.
/// </summary>
public enum ToolBarIconType {
    NONE = 0,
    CLOCK = 1,
    LENGTH = 2,
    COIN = 3,
    KILLED = 4,
    CHEST = 5,
    RANK = 6,
    DIAMOND = 7,
    BOSS = 8,

}
