/// <summary>
/// Named AI profiles for SetAIType. TO_MIDDLE is profile 9, which circles the centre (0,0).
/// </summary>
public enum AIType
{
    TO_MIDDLE = 9,
}
