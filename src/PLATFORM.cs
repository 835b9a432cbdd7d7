/// <summary>
/// Three platform values, PC, MAC and LINUX, implicitly numbered 0 to 2.
/// </summary>
public enum PLATFORM
{
    PC,
    MAC,
    LINUX
}
