/*
 * Shows the end-of-level score dialog. The constructor looks up the dialog's Text children by name
 * once and sets their fonts for the configured language. OnEnter fills in the labels and the coin
 * values precomputed by PlayerManager, then starts the pop-up. Update runs three phases in order.
 * First the dialog grows to full size, which turns on the rays effect and starts a 5-second
 * congratulation timer. When that timer ends, the level-coin figure counts up from 0 to levelCoins
 * a step per frame, and then the total-coins figure appears.
 */
using UnityEngine;
using UnityEngine.UI;

//每局游戏的结束分数
public class GameStateScore : FSMGameState
{
    /// <summary>
    /// True only while the level-coin figure is counting up. CalcCoins sets it and Update clears it
    /// at the target.
    /// </summary>
    private bool startCalcCoins;
    /// <summary>
    /// The amount added per frame, set by CalcCoins to about a 66th of levelCoins.
    /// </summary>
    private int currentCoinsDelta;
    private int currentCoins;

    /// <summary>
    /// Switched on in OnEnter and off by WindowPopup once the dialog is at full scale.
    /// </summary>
    private TimedTask2 windowAnimationTimer = new TimedTask2(true, 0.02f);     //窗口弹出动画的计时器
    /// <summary>
    /// Sets the 5-second pause between the dialog reaching full size and the start of the coin
    /// count.
    /// </summary>
    private TimedTask2 congratulationDurationTimer = new TimedTask2(false, 5.0f);

    /// <summary>
    /// One slot is filled per child of "Unit". ChangeDialogLanguage and ChangeFont read all seven,
    /// so that child must hold exactly seven Text objects.
    /// </summary>
    private Text[] units = new Text[7];

    private Text TimeLeftKey;
    private Text LengthKey;
    private Text PowerUpsKey;
    private Text CandyKey;
    private Text KillSnakesKey;
    private Text LevelCoinsKey;
    private Text TotalCoinsKey;

    private Text TimeLeftValue;
    private Text LengthValue;
    private Text PowerUpsValue;
    private Text CandyValue;
    private Text KillSnakesValue;
    private Text LevelCoinsValue;
    private Text TotalCoinsValue;

    private Text ScoreText_LevelNumber;

    /// <summary>
    /// All lookups run once, so dialogScore and its named children must already exist in UIManager
    /// when this state is constructed. Fonts are chosen only here, from the language set at that
    /// moment.
    /// </summary>
    public GameStateScore()
    {
        this.stateType = GAMESTATETYPE.GameStateScore;

        {   
            Transform transform;
            int counter = 0;
            transform = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("Unit");
            
            // Fills the unit slots in the children's hierarchy order.
            foreach (Transform t in transform)
            {
                units[counter] = t.GetComponent<Text>();
                counter++;
            }
        }

        TimeLeftKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("TimeLeftKey").GetComponent<Text>();
        LengthKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("LengthKey").GetComponent<Text>();
        PowerUpsKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("PowerUpsKey").GetComponent<Text>();
        CandyKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("CandyKey").GetComponent<Text>();
        KillSnakesKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("KillSnakesKey").GetComponent<Text>();
        LevelCoinsKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("LevelCoinsKey").GetComponent<Text>();
        TotalCoinsKey = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("TotalCoinsKey").GetComponent<Text>();

        TimeLeftValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("TimeLeftValue").GetComponent<Text>();
        LengthValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("LengthValue").GetComponent<Text>();
        PowerUpsValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("PowerUpsValue").GetComponent<Text>();
        CandyValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("CandyValue").GetComponent<Text>();
        KillSnakesValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("KillSnakesValue").GetComponent<Text>();
        LevelCoinsValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("LevelCoinsValue").GetComponent<Text>();
        TotalCoinsValue = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("TotalCoinsValue").GetComponent<Text>();

        ScoreText_LevelNumber = UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.Find("ScoreText_LevelNumber").GetComponent<Text>();

        ChangeFont();
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);   
        UnitySingletonPersistent<UIManager>.Instance.dialogScore.SetActive(true);
        // Starts near zero so that WindowPopup can grow it towards 1.
        UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.localScale = new Vector3(0.01f, 0.01f, 1);

        windowAnimationTimer.SetActive(true);
        // A count left unfinished by an earlier visit starts over.
        congratulationDurationTimer.Reset();
        congratulationDurationTimer.SetActive(false);
        startCalcCoins = false;

        ChangeDialogLanguage();
        // Resets LevelCoinsValue to "0" and hides TotalCoinsValue, so every visit replays the
        // count from the start.
        RefreshScoreData();

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogSlide();
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);   
        // Turns off the rays that WindowPopup turned on.
        UnitySingletonPersistent<UIManager>.Instance.EffectRays.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogScore.SetActive(false);

    }

    public override void Update()
    {
        if (windowAnimationTimer.GetActive())
        {
            windowAnimationTimer.AddTime();
            if (windowAnimationTimer.IsTimeUp())
            {
                windowAnimationTimer.Reset();
                WindowPopup();
            }
        }

        // Second phase: it runs only after WindowPopup has turned this timer on.
        if (congratulationDurationTimer.GetActive())
        {
            congratulationDurationTimer.AddTime();
            if (congratulationDurationTimer.IsTimeUp())
            {
                congratulationDurationTimer.Reset();
                congratulationDurationTimer.SetActive(false);
                // Sets startCalcCoins, so the first count step happens in the block below in this
                // same Update call.
                CalcCoins();
                UnitySingletonPersistent<SoundManager>.Instance.PlayUIScoreCoins();
            }
        }
        if (startCalcCoins)
        {
            
            // For example, with levelCoins 1000 the step is ceil(15.15) = 16. Frame 63 reaches
            // 1008, which is clamped to 1000, so the count takes about 63 frames whatever the
            // total.
            currentCoins += currentCoinsDelta;
            // Using >= stops on both an exact hit and an overshoot. With levelCoins 0 the step is
            // 0 and the count ends on its first frame.
            if (currentCoins >= UnitySingletonPersistent<PlayerManager>.Instance.levelCoins)
            {
                currentCoins = UnitySingletonPersistent<PlayerManager>.Instance.levelCoins;
                startCalcCoins = false;
                TotalCoinsValue.gameObject.SetActive(true);

                UnitySingletonPersistent<SoundManager>.Instance.PlayUIScoreTotalCoins();

            }
            // "N0" prints whole numbers with the current culture's group separators, for example
            // 1,000.
            LevelCoinsValue.text = currentCoins.ToString("N0");
        }
    }

    public void WindowPopup()
    {
        float perspeed = 9.0f;
        // If GetDuration returns 0.02, each tick adds 0.18, so the dialog reaches full size on the
        // sixth tick from 0.01.
        float deltascale = perspeed * windowAnimationTimer.GetDuration();

        UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.localScale =
            new Vector3(UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.localScale.x +deltascale,
                               UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.localScale.y + deltascale, 1);
        if (UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.localScale.x > 1.0f)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogScore.transform.localScale = new Vector3(1, 1, 1);
            windowAnimationTimer.SetActive(false);
            // The rays, the congratulation sound and the 5-second timer all start only once the
            // dialog is at full size.
            UnitySingletonPersistent<UIManager>.Instance.EffectRays.SetActive(true);
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIScoreCongratulation();

            congratulationDurationTimer.SetActive(true);
        }
    }
    public void ChangeDialogLanguage()
    {
        for (int i = 0; i < 7; ++i)
        {
            // All seven unit labels show the same coin word.
            units[i].text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-Coins"];
        }
        TimeLeftKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelTime"];
        LengthKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelLength"];
        PowerUpsKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelPowerUp"];
        CandyKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelCandy"];
        KillSnakesKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelEnemy"];
        LevelCoinsKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelLevelCoins"];
        TotalCoinsKey.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-LabelTotalCoins"];
    }
    #region// ScoreData

    public void RefreshScoreData()
    {
        //ScoreText_LevelNumber

        if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 41)
        {
            // IDs up to 41 show the first label with ID−1, for example 5 → "… 4". IDs 42–61 show
            // the second label with ID−41, for example 45 → "… 4". ID 62 shows the third label
            // alone. Any other ID leaves the previous text in place.
            ScoreText_LevelNumber.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelText1"] + " " + (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID - 1).ToString();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 42 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 61)
        {
            ScoreText_LevelNumber.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelText2"] + " " + (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID - 41).ToString();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 62)
        {
            ScoreText_LevelNumber.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelText3"];
        }


        // These are values PlayerManager has already computed. This state only displays them.
        TimeLeftValue.text = UnitySingletonPersistent<PlayerManager>.Instance.timeLeftCoins.ToString("N0");
        LengthValue.text = UnitySingletonPersistent<PlayerManager>.Instance.lengthCoins.ToString("N0");
        PowerUpsValue.text = UnitySingletonPersistent<PlayerManager>.Instance.powerUpsCoins.ToString("N0");
        CandyValue.text = UnitySingletonPersistent<PlayerManager>.Instance.candyCoins.ToString("N0");
        KillSnakesValue.text = UnitySingletonPersistent<PlayerManager>.Instance.killSnakesCoins.ToString("N0");
        LevelCoinsValue.text = "0";
        TotalCoinsValue.text = UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString("N0");
        // Stays hidden until the level-coin count reaches its target in Update.
        TotalCoinsValue.gameObject.SetActive(false);
    }
    /// <summary>
    /// English sets all labels and values. The two Chinese branches set only the units, the level
    /// number and the key labels, so the value texts keep their current font. Any other language
    /// changes nothing.
    /// </summary>
    public void ChangeFont()
    {
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
        {
            for (int i = 0; i < 7; ++i)
            {
                units[i].font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            }
            ScoreText_LevelNumber.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            TimeLeftKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            LengthKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            PowerUpsKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            CandyKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            KillSnakesKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            LevelCoinsKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            TotalCoinsKey.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;

            TimeLeftValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            LengthValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            PowerUpsValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            CandyValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            KillSnakesValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            LevelCoinsValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
            TotalCoinsValue.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne;
        }
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
        {
            for (int i = 0; i < 7; ++i)
            {
                units[i].font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            }
            ScoreText_LevelNumber.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            TimeLeftKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            LengthKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            PowerUpsKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            CandyKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            KillSnakesKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            LevelCoinsKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
            TotalCoinsKey.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei;
        }
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
        {
            for (int i = 0; i < 7; ++i)
            {
                units[i].font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            }
            ScoreText_LevelNumber.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            TimeLeftKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            LengthKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            PowerUpsKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            CandyKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            KillSnakesKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            LevelCoinsKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
            TotalCoinsKey.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu;
        }
    }
    public void CalcCoins()
    {
        startCalcCoins = true;
        currentCoins = 0;
        // For example, levelCoins 200 gives ceil(3.03) = 4 per frame. Dividing by 66.0f keeps the
        // fraction before rounding up, so any positive total gives a step of at least 1.
        currentCoinsDelta = (int)Mathf.Ceil(UnitySingletonPersistent<PlayerManager>.Instance.levelCoins / 66.0f);
    }
    #endregion
}
