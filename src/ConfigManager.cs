/*
 * Keeps the game's settings as public fields that other managers read through the singleton, and
 * stores them as key=value text. Init fills the fields from the per-user config.txt, seeding that
 * file from the shipped defaults on first run, then reads the trial's remaining seconds from
 * trial.txt. SaveConfigData writes exactly the keys LoadConfigData reads, with floats in invariant
 * culture, so a saved file loads back key for key. The trial time is written when Init first
 * creates it and again when the application quits. The test mode flag and the fields with no key
 * in the file are never stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 設定管理クラス. Settings live in config.txt and the trial's time left in trial.txt, both in
/// configFolder, the per-user folder that PlayerManager's user files share.
/// </summary>
public class ConfigManager : UnitySingletonPersistent<ConfigManager>
{
    // 体験版の長さ(秒)、新しいインストールはここから始まる
    const float trialTime = 3600f;

    // 言語
    public LANGUAGETYPE Language;

    // 現在のプレイヤーと全てのプレイヤー
    public string PlayerName = string.Empty;
    /// <summary>
    /// Filled in file order from the "user" lines, so GetFirstUser returns whichever player was
    /// written first.
    /// </summary>
    public List<string> userList = new List<string>();

    // 設定ファイルのフォルダ
    public string configFolder = string.Empty;

    // オプション
    public float musicVolume;
    public float soundVolume;
    public bool isFullScreen;

    // カメラの普通のサイズ(画面の高さの半分)
    public float normalCameraSize = 384f;

    // デモ(ビデオ)をプレイ中かどうか
    public bool showDemoMode = false;

    // チームプレイモードのアンロックに要るコイン数
    public int CoinsToUnlockTeamMode;

    // 蛇の速度(普通と加速)
    public float lineSpeed;
    public float lineSpeedHigh;
    public float angleSpeed;
    public float angleSpeedHigh;

    // 蛇の大きさ
    public int bodyNum;
    public float snakeSize;
    public float sizeSpeed;
    public float scaleSpeed;
    public float cameraZoomSpeed;
    public float lengthPerSegment;

    // 口の大きさ
    public float snakeMouthRadius;
    public float snakeMouthRadiusMedia;
    public float snakeMouthRadiusHigh;
    public float snakeMouthRadiusMost;

    // キャンディー
    public float candyEnergy;
    public float candyAttractSpeed;
    public float candyAttractSpeedMedia;
    public float candyAttractSpeedHigh;

    // パワーアップの移動速度
    public float powerUpsSpeed;

    // 自分の統計サーバー
    public bool selfAnalytics;
    public string analyticsUrl;

    // 体験版
    public bool sharewareUnlocked = false;
    /// <summary>
    /// Seconds of trial left; a new install starts at trialTime, 3600 (one hour).
    /// </summary>
    public float expiredTime;
    public bool launcherStarted = false;

    // テストモード(起動のたびにオフ)
    bool godMode = false;

    #region actions

    /// <summary>
    /// Loads config.txt from configFolder; with none there, the defaults in ./Config/config.txt are
    /// loaded and written there. Then loads the trial's time left; a new install gets trialTime.
    /// Must run before any other manager's Init.
    /// </summary>
    public void Init()
    {
        // CreateDirectory does nothing when the folder already exists, so this is safe on every
        // start.
        configFolder = Application.persistentDataPath;
        Directory.CreateDirectory(configFolder);

        string filePath = Path.Combine(configFolder, "config.txt");
        if (File.Exists(filePath))
        {
            LoadConfigData(filePath);
        }
        else
        {
            // The defaults path is relative to the working directory, not configFolder; writing
            // them out at once means the next start reads the user's copy instead.
            LoadConfigData(Path.Combine("./Config", "config.txt"));
            SaveConfigData();
        }

        // Settings are loaded before the trial file, but the two files do not depend on each
        // other.
        filePath = Path.Combine(configFolder, "trial.txt");
        if (File.Exists(filePath))
        {
            // Only the expiredTime key is read; any other line in trial.txt is ignored.
            foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
            {
                string[] s = line.Split('=');
                if (s[0].Trim() == "expiredTime")
                    expiredTime = ToFloat(s[1].Trim());
            }
        }
        else
        {
            // The new value is saved right away, so a second start reads it back rather than
            // granting a fresh trial.
            expiredTime = trialTime;
            SaveTrailData();
        }
    }

    public bool GetGodMode()
    {
        return godMode;
    }

    public void SetGodMode(bool _godMode)
    {
        godMode = _godMode;
    }

    /// <summary>
    /// This is the shareware build, so the trial counts down.
    /// </summary>
    public bool GetSharewareVersion()
    {
        return true;
    }

    /// <summary>
    /// The first player in the list, or "" when there is none.
    /// </summary>
    public string GetFirstUser()
    {
        if (userList.Count == 0)
            return string.Empty;
        return userList[0];
    }

    /// <summary>
    /// 設定データをロードする. key=value lines, # comments; a "user" line per player.
    /// </summary>
    void LoadConfigData(string _filePath)
    {
        string[] lines = File.ReadAllLines(_filePath, Encoding.UTF8);
        foreach (string line in lines)
        {
            // The length test comes first so that an empty line never indexes line[0]; a '#' after
            // leading spaces is not treated as a comment.
            if (line.Length == 0 || line[0] == '#')  // コメントです!
                continue;

            // Only the first '=' splits, so a player name may hold '='.
            string[] s = line.Split(new char[] { '=' }, 2);
            // Trimming both sides lets "key = value" parse, but it also drops leading and trailing
            // spaces from a player name.
            string key = s[0].Trim();
            // Every line that is not a comment must hold an '='; for example "user=a=b" gives key
            // "user" and value "a=b".
            string value = s[1].Trim();

            // Keys match case-sensitively, and a key outside this chain is skipped without error.
            // Enum.Parse needs an exact LANGUAGETYPE name, which is what SaveConfigData writes.
            if (key == "Language")
                Language = (LANGUAGETYPE)Enum.Parse(typeof(LANGUAGETYPE), value);
            else if (key == "PlayerName")
                PlayerName = value;
            else if (key == "user")
                userList.Add(value);
            else if (key == "musicVolume")
                musicVolume = ToFloat(value);
            else if (key == "soundVolume")
                soundVolume = ToFloat(value);
            else if (key == "isFullScreen")
                isFullScreen = Convert.ToBoolean(value);
            else if (key == "CoinsToUnlockTeamMode")
                CoinsToUnlockTeamMode = Convert.ToInt32(value);
            else if (key == "lineSpeed")
                lineSpeed = ToFloat(value);
            else if (key == "lineSpeedHigh")
                lineSpeedHigh = ToFloat(value);
            else if (key == "angleSpeed")
                angleSpeed = ToFloat(value);
            else if (key == "angleSpeedHigh")
                angleSpeedHigh = ToFloat(value);
            else if (key == "bodyNum")
                bodyNum = Convert.ToInt32(value);
            else if (key == "snakeSize")
                snakeSize = ToFloat(value);
            else if (key == "sizeSpeed")
                sizeSpeed = ToFloat(value);
            else if (key == "scaleSpeed")
                scaleSpeed = ToFloat(value);
            else if (key == "cameraZoomSpeed")
                cameraZoomSpeed = ToFloat(value);
            else if (key == "lengthPerSegment")
                lengthPerSegment = ToFloat(value);
            else if (key == "snakeMouthRadius")
                snakeMouthRadius = ToFloat(value);
            else if (key == "snakeMouthRadiusMedia")
                snakeMouthRadiusMedia = ToFloat(value);
            else if (key == "snakeMouthRadiusHigh")
                snakeMouthRadiusHigh = ToFloat(value);
            else if (key == "snakeMouthRadiusMost")
                snakeMouthRadiusMost = ToFloat(value);
            else if (key == "candyEnergy")
                candyEnergy = ToFloat(value);
            else if (key == "candyAttractSpeed")
                candyAttractSpeed = ToFloat(value);
            else if (key == "candyAttractSpeedMedia")
                candyAttractSpeedMedia = ToFloat(value);
            else if (key == "candyAttractSpeedHigh")
                candyAttractSpeedHigh = ToFloat(value);
            else if (key == "powerUpsSpeed")
                powerUpsSpeed = ToFloat(value);
            else if (key == "selfAnalytics")
                selfAnalytics = Convert.ToBoolean(value);
            else if (key == "analyticsUrl")
                analyticsUrl = value;
        }
    }

    /// <summary>
    /// 現在の設定を、ファイルに書かれる. Writes every setting to config.txt in configFolder.
    /// </summary>
    public void SaveConfigData()
    {
        // The whole file is rebuilt from the fields each time; no line of the old file, comments
        // included, is kept.
        string DataString = string.Empty;

        // Enum.ToString writes the member name, which the Enum.Parse in LoadConfigData reads back.
        DataString += "Language=" + Language.ToString() + Environment.NewLine;
        DataString += "PlayerName=" + PlayerName + Environment.NewLine;
        // One line per player, in list order, which keeps the first player first after a reload.
        foreach (string user in userList)
            DataString += "user=" + user + Environment.NewLine;
        DataString += "musicVolume=" + ToText(musicVolume) + Environment.NewLine;
        DataString += "soundVolume=" + ToText(soundVolume) + Environment.NewLine;
        // bool.ToString gives "True" or "False", and Convert.ToBoolean accepts either when the
        // file is read back.
        DataString += "isFullScreen=" + isFullScreen.ToString() + Environment.NewLine;
        DataString += "CoinsToUnlockTeamMode=" + CoinsToUnlockTeamMode.ToString() + Environment.NewLine;
        DataString += "lineSpeed=" + ToText(lineSpeed) + Environment.NewLine;
        DataString += "lineSpeedHigh=" + ToText(lineSpeedHigh) + Environment.NewLine;
        DataString += "angleSpeed=" + ToText(angleSpeed) + Environment.NewLine;
        DataString += "angleSpeedHigh=" + ToText(angleSpeedHigh) + Environment.NewLine;
        DataString += "bodyNum=" + bodyNum.ToString() + Environment.NewLine;
        DataString += "snakeSize=" + ToText(snakeSize) + Environment.NewLine;
        DataString += "sizeSpeed=" + ToText(sizeSpeed) + Environment.NewLine;
        DataString += "scaleSpeed=" + ToText(scaleSpeed) + Environment.NewLine;
        DataString += "cameraZoomSpeed=" + ToText(cameraZoomSpeed) + Environment.NewLine;
        DataString += "lengthPerSegment=" + ToText(lengthPerSegment) + Environment.NewLine;
        DataString += "snakeMouthRadius=" + ToText(snakeMouthRadius) + Environment.NewLine;
        DataString += "snakeMouthRadiusMedia=" + ToText(snakeMouthRadiusMedia) + Environment.NewLine;
        DataString += "snakeMouthRadiusHigh=" + ToText(snakeMouthRadiusHigh) + Environment.NewLine;
        DataString += "snakeMouthRadiusMost=" + ToText(snakeMouthRadiusMost) + Environment.NewLine;
        DataString += "candyEnergy=" + ToText(candyEnergy) + Environment.NewLine;
        DataString += "candyAttractSpeed=" + ToText(candyAttractSpeed) + Environment.NewLine;
        DataString += "candyAttractSpeedMedia=" + ToText(candyAttractSpeedMedia) + Environment.NewLine;
        DataString += "candyAttractSpeedHigh=" + ToText(candyAttractSpeedHigh) + Environment.NewLine;
        DataString += "powerUpsSpeed=" + ToText(powerUpsSpeed) + Environment.NewLine;
        DataString += "selfAnalytics=" + selfAnalytics.ToString() + Environment.NewLine;
        DataString += "analyticsUrl=" + analyticsUrl + Environment.NewLine;

        // WriteAllText replaces any existing config.txt completely.
        File.WriteAllText(Path.Combine(configFolder, "config.txt"), DataString);
    }

    /// <summary>
    /// 体験版の残り時間を、ファイルに書かれる
    /// </summary>
    public void SaveTrailData()
    {
        // A single expiredTime line, the one key that Init's trial loop looks for.
        File.WriteAllText(Path.Combine(configFolder, "trial.txt"), "expiredTime=" + ToText(expiredTime) + Environment.NewLine);
    }

    /// <summary>
    /// The time left is kept when the game ends before the trial runs out.
    /// </summary>
    void OnApplicationQuit()
    {
        // Whatever expiredTime holds at quit is what the next start resumes from.
        SaveTrailData();
    }

    #endregion

    // Numbers are written and read with '.' whatever the machine's culture.
    static float ToFloat(string _value)
    {
        // For example, "0.5" reads as 0.5 even where the machine's culture uses ',' as its decimal
        // separator.
        return Convert.ToSingle(_value, CultureInfo.InvariantCulture);
    }

    static string ToText(float _value)
    {
        // Writes with '.' to match ToFloat, so 0.5 is stored as "0.5" and never "0,5".
        return _value.ToString(CultureInfo.InvariantCulture);
    }
}
