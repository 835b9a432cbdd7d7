/*
 * Keeps the current player's progress and per-level results, and stores the progress in a UTF-16
 * key=value text file per player under ConfigManager's config folder. Init takes the name from
 * ConfigManager and loads that file. ChangePlayerTo and CreateNewPlayer save the outgoing player
 * first, update ConfigManager, reset, then load or write the new player's file. ResetPlayerData
 * clears only per-level results, while NewPlayerReset also clears the saved progress fields. Only
 * the level IDs, total coins, the unlock flags and showMarketVideo reach the file.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// プレイヤー管理クラス
/// </summary>
public class PlayerManager : UnitySingletonPersistent<PlayerManager>
{

    // 所持コイン数
    public int totalCoins = 0;

    // チームプレイモードが遊べるかどうか
    public bool teamModeUnlock = false;

    // EggLevelが遊べるかどうか
    public bool eggLevelUnlock = false;

    // EggLevelが遊んだかどうか
    public bool eggLevelPlayed = false;

    // プレイヤーが死んだかどうか
    public bool isPlayerDead = false;

    // 結果情報
    public int currentCandy = 0;
    /// <summary>
    /// These counters, and currentCandy above, are zeroed by ResetPlayerData at each level start
    /// and are never written to the player file.
    /// </summary>
    public int currentKill = 0;
    public int currentKillBoss = 0;
    public int currentChangeSkin = 0;
    public int currentSpeedUp = 0;
    public int currentGrowUp = 0;
    public int currentMouthUp = 0;
    public int currentCoins = 0;
    public int currentKeys = 0;
    public int currentChests = 0;
    public int currentDiamonds = 0;
    public int currentColorDiamonds = 0;
    public int currentAddTime = 0;
    public int currentSpreadCandy = 0;

    // コイン情報
    public int timeLeftCoins = 0;
    /// <summary>
    /// The coin breakdown is cleared only by ResetPlayerData, not by NewPlayerReset, and is not
    /// saved to the file.
    /// </summary>
    public int lengthCoins = 0;
    public int powerUpsCoins = 0;
    public int candyCoins = 0;
    public int killSnakesCoins = 0;
    public int levelCoins = 0;

    // プレイヤー(今回プレイのもの)
    public SnakeHead playerSnake;

    // 全てのユーザデータが保つ名前前
    public string oldPlayerName = string.Empty;

    // プレイヤーの名前
    public string playerName = string.Empty;

    // プレイヤーのシングルプレイのレベルID
    public int currentLevelID = 1;
    /// <summary>
    /// NewPlayerReset restores these defaults of 1 and 41; LoadPlayerData overwrites them only when
    /// the file holds the matching keys.
    /// </summary>
    public int singleLevelID = 1;
    public int teamLevelID = 41;

    // マーケットのビデオを見せるかどうか
    public bool showMarketVideo = true;

    // プレイヤーが死んで、消えた場所
    public Vector3 lastPlayerDeadPosition = Vector3.zero;

    // 残り時間
    public float currentLeftTime = -1.0f;
    /// <summary>
    /// Both reset methods put these back to -1; InitPlayerData replaces currentLeftTime with the
    /// level's levelSuccessTime, while this class sets the length and rank fields only by resetting
    /// them.
    /// </summary>
    public float currentPlayerLength = -1.0f;
    public int currentTopNumber = -1;

    // チームプレイの長さと順位
    public float currentTeamPlayerLength = -1.0f;
    public int currentTeamTopNumber = -1;

    #region actions

    // Use this for initialization
    public void Init() {
        // 設定データから、不変データを初期化する
        playerName = UnitySingletonPersistent<ConfigManager>.Instance.PlayerName;

        // プレイヤーデータのロード
        LoadPlayerData(playerName);
    }
    // Use this for initialization
    void Awake() {

    }

    /// <summary>
    /// ゲームを最初からプレイするためのリセット
    /// </summary>
    public void NewPlayerReset() {
        // With the name cleared, a SavePlayerData made before a new name is set writes nothing.
        playerName = string.Empty;

        isPlayerDead = false;

        currentLevelID = 1;
        singleLevelID = 1;
        teamLevelID = 41;

        totalCoins = 0;

        teamModeUnlock = false;

        eggLevelUnlock = false;

        eggLevelPlayed = false;

        showMarketVideo = true;

        currentLeftTime = -1.0f;
        currentPlayerLength = -1.0f;
        currentTopNumber = -1;

        currentKill = 0;
        currentKillBoss = 0;

        currentSpeedUp = 0;
        currentGrowUp = 0;
        currentMouthUp = 0;

        currentCandy = 0;
        currentCoins = 0;
        currentKeys = 0;
        currentChests = 0;
        currentDiamonds = 0;
        currentColorDiamonds = 0;

        currentTeamPlayerLength = -1.0f;
        currentTeamTopNumber = -1;

        playerSnake = null;
    }


    /// <summary>
    /// 1つのレベルを開始する時のリセット
    /// </summary>
    public void ResetPlayerData() {
        // Name, level IDs, coins and unlock flags are kept, so the saved progress survives
        // starting a level.
        isPlayerDead = false;
        lastPlayerDeadPosition = Vector3.zero;

        currentLeftTime = -1.0f;
        currentPlayerLength = -1.0f;
        currentTopNumber = -1;

        currentKill = 0;
        currentKillBoss = 0;

        currentSpeedUp = 0;
        currentGrowUp = 0;
        currentMouthUp = 0;
        currentChangeSkin = 0;
        currentAddTime = 0;
        currentSpreadCandy = 0;

        currentCandy = 0;
        currentCoins = 0;
        currentKeys = 0;
        currentChests = 0;
        currentDiamonds = 0;
        currentColorDiamonds = 0;

        currentTeamPlayerLength = -1.0f;
        currentTeamTopNumber = -1;

        timeLeftCoins = 0;
        lengthCoins = 0;
        powerUpsCoins = 0;
        candyCoins = 0;
        killSnakesCoins = 0;
        levelCoins = 0;

        playerSnake = null;
    }

    /// <summary>
    /// レベル開始の時に、データを初期化
    /// </summary>
    public void InitPlayerData() {
        // 残り時間をレベルの設定から初期化する。
        currentLeftTime = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime;
    }

    /// <summary>
    /// プレイヤーマネージャーを、指定のプレイヤーに切り替え
    /// </summary>
    /// <param name="_playerName"></param>
    public void ChangePlayerTo(string _playerName) {
        // ユーザリストに既にこの名前が存在しない場合、切り替えできない。
        if (!UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(_playerName)) {
            // An unknown name changes nothing: the current player is neither saved nor reset.
            return;
        }

        // 前のデータを記録する
        SavePlayerData();

        // 設定データを更新する
        UnitySingletonPersistent<ConfigManager>.Instance.PlayerName = _playerName;
        // SavePlayerData ran above while playerName still held the old name, so the outgoing
        // player's file gets the old data; ConfigManager now holds the new name for the next Init.
        UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();

        // リセットする
        UnitySingletonPersistent<PlayerManager>.Instance.NewPlayerReset();

        // プレイヤーの情報を更新する
        UnitySingletonPersistent<PlayerManager>.Instance.playerName = _playerName;
        // If the new player has no file, LoadPlayerData returns early and the defaults from
        // NewPlayerReset stay; playerName was set on the line above, so the name is kept either
        // way.
        UnitySingletonPersistent<PlayerManager>.Instance.LoadPlayerData(_playerName);
    }



    /// <summary>
    /// 新しいプレイヤーを作る
    /// </summary>
    public void CreateNewPlayer(string _playerName) {
        // ユーザリストに既にこの名前が存在する場合、作る失敗
        if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(_playerName)) {
            // Duplicate names are rejected before anything is saved or changed; an empty name is
            // not checked here.
            return;
        }

        // 前のデータを記録する
        SavePlayerData();

        // 設定データを更新する
        UnitySingletonPersistent<ConfigManager>.Instance.PlayerName = _playerName;
        // The name joins userList before SaveConfigData, so ChangePlayerTo later accepts it.
        UnitySingletonPersistent<ConfigManager>.Instance.userList.Add(_playerName);
        UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();

        // リセットする
        UnitySingletonPersistent<PlayerManager>.Instance.NewPlayerReset();

        // プレイヤーの情報を更新する
        UnitySingletonPersistent<PlayerManager>.Instance.playerName = _playerName;
        // Writes the new player's file with the reset defaults so a later LoadPlayerData finds it;
        // with an empty name nothing is written, since SavePlayerData skips empty names.
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
    }



    /// <summary>
    /// プレイヤーデータをロードする
    /// </summary>
    /// <param name="_playerName"></param>
    public void LoadPlayerData(string _playerName) {
        //空名前の場合、処理しない
        if (_playerName == string.Empty)
            return;

        // The path is <configFolder>/user_<name>.txt, the same one SavePlayerData writes.
        string filePath = Path.Combine(UnitySingletonPersistent<ConfigManager>.Instance.configFolder, "user_" + _playerName + ".txt");
        if (!File.Exists(filePath)) {
            return;
        }

        // playerName changes only once the file is found, so a player without a file leaves the
        // current name as it was.
        this.playerName = _playerName;

        // CSVファイルから読み込みす!
        string[] lines = File.ReadAllLines(filePath, System.Text.Encoding.Unicode);
        foreach (string line in lines) {
            // Blank lines and lines starting with # are skipped; unknown keys fall through every
            // branch and are ignored.
            if (line.Length == 0 || line[0] == '#')  // コメントです!
                continue;

            // Example: "totalCoins = 120" splits into "totalCoins " and " 120", both trimmed,
            // giving 120. A matching key with no '=' has no s[1] and throws, and Convert throws on
            // a value that is not a number or boolean.
            string[] s = line.Split('=');

            if (s[0].Trim() == "currentLevelID")
                currentLevelID = Convert.ToInt32(s[1].Trim());
            else if (s[0].Trim() == "singleLevelID")
                singleLevelID = Convert.ToInt32(s[1].Trim());
            else if (s[0].Trim() == "teamLevelID")
                teamLevelID = Convert.ToInt32(s[1].Trim());
            else if (s[0].Trim() == "totalCoins")
                totalCoins = Convert.ToInt32(s[1].Trim());
            else if (s[0].Trim() == "teamModeUnlock")
                teamModeUnlock = Convert.ToBoolean(s[1].Trim());
            else if (s[0].Trim() == "eggLevelUnlock")
                eggLevelUnlock = Convert.ToBoolean(s[1].Trim());
            else if (s[0].Trim() == "eggLevelPlayed")
                eggLevelPlayed = Convert.ToBoolean(s[1].Trim());
            else if (s[0].Trim() == "showMarketVideo")
                showMarketVideo = Convert.ToBoolean(s[1].Trim());
        }
    }



    /// <summary>
    /// 現在の情報を、ファイルに書かれる
    /// </summary>
    public void SavePlayerData() {
        // With no name there is no file to write, as right after NewPlayerReset.
        if (playerName == string.Empty) {
            return;
        }

        string filePath = Path.Combine(UnitySingletonPersistent<ConfigManager>.Instance.configFolder, "user_" + playerName + ".txt");

        string DataString = string.Empty;

        // Keys and format match what LoadPlayerData parses; bool.ToString gives True or False,
        // which Convert.ToBoolean reads back.
        DataString += "currentLevelID=" + currentLevelID.ToString() + Environment.NewLine;
        DataString += "singleLevelID=" + singleLevelID.ToString() + Environment.NewLine;
        DataString += "teamLevelID=" + teamLevelID.ToString() + Environment.NewLine;
        DataString += "totalCoins=" + totalCoins.ToString() + Environment.NewLine;
        DataString += "teamModeUnlock=" + teamModeUnlock.ToString() + Environment.NewLine;
        DataString += "eggLevelUnlock=" + eggLevelUnlock.ToString() + Environment.NewLine;
        DataString += "eggLevelPlayed=" + eggLevelPlayed.ToString() + Environment.NewLine;
        DataString += "showMarketVideo=" + showMarketVideo.ToString() + Environment.NewLine;

        // The whole file is overwritten each time, in UTF-16, the encoding LoadPlayerData reads
        // with.
        File.WriteAllText(filePath, DataString, System.Text.Encoding.Unicode);
    }

    #endregion

}
