/*
 * Shows the retry dialog after a failed level, as one state of the game's state machine. OnEnter
 * darkens the screen, fills in the localized text, sizes the dialog to the rendered height of its
 * message, shrinks it to 1% scale and plays a slide sound. Update then ticks a short timer, and
 * each time-up grows the dialog one step until it is at full size, when a fail sound plays. OnExit
 * hides the dialog and the dark backdrop again.
 */
using UnityEngine;

//关卡失败后的重试对话框
public class GameStateRetry : FSMGameState
{
    /// <summary>
    /// OnEnter switches this on and WindowPopup switches it off once the dialog reaches full size,
    /// so each time-up in between grows the dialog by one step.
    /// </summary>
    private TimedTask2 windowAnimationTimer = new TimedTask2(false, 0.02f);     //窗口弹出动画的计时器
    

    public GameStateRetry()
    {
        this.stateType = GAMESTATETYPE.GameStateRetry;
    }

    public override void OnEnter()
    {
        
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);   
        UnitySingletonPersistent<UIManager>.Instance.dialogRetry.SetActive(true);
        // Starts near zero so that WindowPopup can grow it towards 1.
        UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.localScale = new Vector3(0.01f, 0.01f, 1);

        UnitySingletonPersistent<UIManager>.Instance.ChangeRetryLanguage();

        RectTransform dialogWindowRect = UnitySingletonPersistent<UIManager>.Instance.dialogRetry.GetComponent<RectTransform>();
        RectTransform middleRect = UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.Find("BackgroundMiddle").GetComponent<RectTransform>();
        // Rebuilds the text mesh so that renderedHeight measures the text ChangeRetryLanguage has
        // just set, not the previous layout.
        UnitySingletonPersistent<UIManager>.Instance.Retry_MessageText.ForceMeshUpdate();
        float messageTextHeight = UnitySingletonPersistent<UIManager>.Instance.Retry_MessageText.renderedHeight;
        float minHeight = 100.0f;
        // Short messages still get a 100-unit middle band. For example, a 60-unit text is treated
        // as 100, so the window becomes 380 tall.
        if (messageTextHeight < minHeight) messageTextHeight = minHeight;
        // The window is 280 units of fixed chrome plus the text band. For example, 150 units of
        // text gives a height of 430.
        dialogWindowRect.sizeDelta = new Vector2(dialogWindowRect.sizeDelta.x, 280 + messageTextHeight);
        middleRect.anchoredPosition = new Vector3(0, -100, 0);
        middleRect.sizeDelta = new Vector2(middleRect.sizeDelta.x, messageTextHeight);
        UnitySingletonPersistent<UIManager>.Instance.Retry_MessageText.rectTransform.sizeDelta = new Vector2(UnitySingletonPersistent<UIManager>.Instance.Retry_MessageText.rectTransform.sizeDelta.x, messageTextHeight);

        windowAnimationTimer.SetActive(true);

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogSlide();
        
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);   
        UnitySingletonPersistent<UIManager>.Instance.dialogRetry.SetActive(false);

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
        
    }

    public void WindowPopup()
    {
        float perspeed = 9.0f;
        // If GetDuration returns 0.02, each tick adds 0.18. From 0.01 the scale then runs 0.19,
        // 0.37, 0.55, 0.73, 0.91, 1.09, so it reaches full size on the sixth tick.
        float deltascale = perspeed * windowAnimationTimer.GetDuration();

        UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.localScale =
            new Vector3(UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.localScale.x +deltascale,
                               UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.localScale.y + deltascale, 1);
        // The last step overshoots 1, so the scale is clamped back to exactly 1 before the timer
        // stops and the fail sound plays.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.localScale.x > 1.0f)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogRetry.transform.localScale = new Vector3(1, 1, 1);
            windowAnimationTimer.SetActive(false);

            UnitySingletonPersistent<SoundManager>.Instance.PlayUIRetryFail();
        }
    }

    #region// ScoreData

    public void RefreshScoreData()
    {

        float timeLeft = UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime;
        float playerLength = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength;
        int powerUpCount = UnitySingletonPersistent<PlayerManager>.Instance.currentMouthUp 
            + UnitySingletonPersistent<PlayerManager>.Instance.currentSpeedUp 
            + UnitySingletonPersistent<PlayerManager>.Instance.currentGrowUp;

        int candyCount = UnitySingletonPersistent<PlayerManager>.Instance.currentCandy;
        int killCount = UnitySingletonPersistent<PlayerManager>.Instance.currentKill + UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;





        // Each stat is weighted: time left ×6, length ×3, power-ups ×10, candy ×1 and kills
        // (normal plus boss) ×15. For example, 10.5 s, length 20, 2 power-ups, 7 candy and 3 kills
        // give 63+60+20+7+45 = 195. The casts truncate the fractions.
        int totalTimeLeft = (int)(timeLeft * 6);
        int totalLength = (int)(playerLength * 3);
        int totalPowerUp = powerUpCount * 10;
        int totalCandy = candyCount;
        int totalEnemy = killCount * 15;

        int totalCoins = totalTimeLeft + totalLength + totalPowerUp + totalCandy + totalEnemy;
    }

    #endregion
}
