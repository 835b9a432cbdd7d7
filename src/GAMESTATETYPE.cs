/// <summary>
/// States are referred to by number, so new states go at the end and the existing values stay as
/// they are.
/// </summary>
public enum GAMESTATETYPE {
    NullStateType = 0,// 空值
    GameStateMainMenu = 1,// 主選單
    GameStateCreatePlayer = 2,// 創角動畫
    GameStateEnterName = 3,// 輸入名稱;
    GameStateShowVideo = 4,// 撥放影片
    GameStatePlayLevel = 5,// 撥放關卡
    GameStateMessage = 6,// 訊息
    GameStatePopMenu = 7,// 彈出菜單
    GameStateOption = 8,// 選項;
    GameStateHelp = 9,// 幫助
    GameStateConfirm = 10,// 確認
    GameStateTeamMode = 11,// 團隊模式
    GameStateTimeMode = 12,// 關卡模式
    GameStateMiniGame = 13,// 小遊戲;
    GameStateCredits = 14,// 製作名單
    GameStateEgg = 15,// 彩蛋;
    GameStateScore = 16,// 計分板
    GameStateRetry = 17,// 再玩一次
    GameStateCutSceneSuccess = 18,
    GameStateCutSceneRetry = 19,
    GameStateEggLevelEndMessage = 20, // 彩蛋關卡結束訊息
    GameStateTeamModeEndMessage = 21, // 團隊模式結束訊息

}
