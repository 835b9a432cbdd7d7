/// <summary>
/// Null is the zero default, so a field that was never set reads as Null.
/// </summary>
public enum GROUPNAME {
    Null = 0,   // 空值    
    Pooled = 1,// 池物件;
    Scened = 2// 場景物件;
}
