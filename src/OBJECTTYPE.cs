/// <summary>
/// The explicit numbers group candies, power-ups, backgrounds, map points and effects in
/// consecutive ranges.
/// </summary>
public enum OBJECTTYPE {
    //空值
    NONE = 0,

    // 蛇;
    SNAKEHEAD = 1,
    SNAKEBODY = 2,
    /// <summary>
    /// Small candies take 3 to 14 and medium ones 15 to 26, so the medium value is the small one
    /// plus 12.
    /// </summary>
    CANDY1_S = 3,
    CANDY2_S = 4,
    CANDY3_S = 5,
    CANDY4_S = 6,
    CANDY5_S = 7,
    CANDY6_S = 8,
    CANDY7_S = 9,
    CANDY8_S = 10,
    CANDY9_S = 11,
    CANDY10_S = 12,
    CANDY11_S = 13,//愛心小
    CANDY12_S = 14,//蛋小
    CANDY1_M = 15,
    CANDY2_M = 16,
    CANDY3_M = 17,
    CANDY4_M = 18,
    CANDY5_M = 19,
    CANDY6_M = 20,
    CANDY7_M = 21,
    CANDY8_M = 22,
    CANDY9_M = 23,
    CANDY10_M = 24,
    CANDY11_M = 25,//愛心大
    CANDY12_M = 26,//蛋大

    // 道具;
    POWERUPSCHANGESKIN = 27,// 變色道具
    POWERUPSGROWUP = 28, // 吃三倍長度
    POWERUPSSPEEDUP = 29, // 吸磁鐵
    POWERUPSMOUTHUP = 30, // 慢速
    POWERUPSCOIN = 31, // 金幣
    POWERUPSKEY = 32, // 鑰匙;
    POWERUPSCHEST = 33, //寶箱;
    POWERUPSDIAMOND = 34, // 鑽石;
    POWERUPSCOLORDIAMOND = 35, // 彩色鑽石;
    POWERUPSADDTIME = 36, // 自動增加時間;
    POWERUPSSPREADCANDY = 37, // 棒狀糖;

    // 背景;
    BACKGROUNDCHECKER1 = 38, // 棋盤1;
    BACKGROUNDCHECKER2 = 39, // 棋盤2;
    BACKGROUNDCHECKER3 = 40, // 棋盤3;
    BACKGROUNDCHECKER4 = 41, // 棋盤4;

    // 地圖
    MAPWHITEPOINT = 42, // 白色點;
    MAPGREENPOINT = 43, // 綠色點;
    MAPREDPOINT = 44, // 紅色點
    MAPREDCROSS = 45, // 紅色叉型

    // 特效
    EFFECTMOUTHUP = 46, // 增加的嘴巴
    EFFECTBOSSPARTICLE = 47, // 頭環
    EFFECTCOINPOP = 48, // 金幣彈跳
    EFFECTEMITINDICATOR = 49, // 即時啟動道具；
    EFFECTFLYTIMER = 50, // 飛行的計時器
    EFFECTBLINKING = 51, // 快要閃爍;
    EFFECTFLYKEY = 52, // 飛行的鑰匙
    EFFECTKEYICON = 53, // 彩蛋的鑰匙
    EFFECTBARTOOLTIP = 54, // 狀態條
    EFFECTMOUSEWHITE = 55,//試圖圖標
    EFFECTMOUSEGREY = 56, // 查看層狀態
    EFFECTPARTICLE = 57,
}
