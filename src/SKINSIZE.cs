/// <summary>
/// Null is the zero default, and the sizes run in order from 1 to 3.
/// </summary>
public enum SKINSIZE {
    Null = 0, // 空值;
    Small = 1, // 小
    Middle = 2, // 中
    Large = 3 // 大
}
