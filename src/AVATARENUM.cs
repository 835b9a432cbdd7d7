/// <summary>
/// Eight values, Snake through Boss, with explicit codes zero to seven.
/// </summary>
public enum AVATARENUM {
    Snake = 0,
    Length = 1,
    Magnet = 2,
    Timer = 3,
    Emiter = 4,
    Egg = 5,
    Lollipop = 6,
    Boss = 7,
}
