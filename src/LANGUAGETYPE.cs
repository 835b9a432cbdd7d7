/// <summary>
/// The values are implicit from 0, so inserting an entry shifts every language after it.
/// </summary>
public enum LANGUAGETYPE {
    English,//美式英語
    SimplifiedChinese,//簡體中文
    TraditionalChinese,//繁體中文
    Japanese,//日本
    Spanish, // 西班牙語
    Danish, // 丹麥語
    German, // 德語
    French, // 法國話
    Italian, // 意大利
    Dutch, // 荷蘭語
    Portuguese, // 葡萄牙語
    Swedish, // 瑞典的
    Russian, // 俄語
    Hungarian, // 匈牙利
    Korean, // 韓語
    Finnish, // 芬蘭語
    Mongolian, // 蒙古語
}
