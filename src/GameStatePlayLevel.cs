/*
 * Runs one playable level as a state of the game's state machine, working through UI, level,
 * player, sound and config managers. OnEnter only prepares the UI; the level is built by the first
 * Update after OpenLevel raises isOpenLevel. That Update resets player data, builds the level,
 * lays out toolbar icons, picks music by level ID, and then either starts the level-message delay
 * or, in demo mode, gives the player snake to AIControl. Three timers are stepped each Update: the
 * delay timer shows the level message, the animation timer scales its dialog up, and the demo
 * timer moves through the demo levels and finally calls ExitDemoMode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
public class GameStatePlayLevel : FSMGameState
{
    /// <summary>
    /// Raised by OpenLevel and cleared by the Update that builds the level, so each OpenLevel call
    /// builds the level exactly once.
    /// </summary>
    public bool isOpenLevel = false;
    /// <summary>
    /// Starts inactive with a 5 s duration and is armed through SetDemoTimer. Update checks its
    /// elapsed time against 7 s for level 101 and 14 s for level 102, and calls ExitDemoMode when
    /// IsTimeUp reports true.
    /// </summary>
    public TimedTask2 demoModeTimer = new TimedTask2(false, 5f);
    /// <summary>
    /// The 0.2 s wait between building the level and showing the level message. It is started only
    /// outside demo mode.
    /// </summary>
    public TimedTask2 messageDelayTimer = new TimedTask2(false, 0.2f);
    /// <summary>
    /// The tick interval of the message pop. Each time it runs out, MessageBoxPop adds 5 × 0.02 =
    /// 0.1 to the dialog's scale.
    /// </summary>
    public TimedTask2 messageAnimationTimer = new TimedTask2(false, 0.02f);
    public string levelPath = "./Config";

    /// <summary>
    /// The state type is the value passed to ChangeState to select this state, as the demo switch
    /// in Update does.
    /// </summary>
    public GameStatePlayLevel() {
        this.stateType = GAMESTATETYPE.GameStatePlayLevel;
    }

    /// <summary>
    /// Does no work itself. currentLevelID must be set before the next Update, because that Update
    /// reads it to load the level.
    /// </summary>
    public void OpenLevel() {
        this.isOpenLevel = true;
    }

    /// <summary>
    /// Sets whether the timer is active and what its duration is. The default duration of 5 s
    /// matches the field's initial value.
    /// </summary>
    public void SetDemoTimer(bool _isActive, float _duration = 5f)
    {
        demoModeTimer.SetActive(_isActive);
        demoModeTimer.SetDuration(_duration);
    }

    /// <summary>
    /// Hides the main menu, clears the level pause and shows the play window. Level loading waits
    /// for OpenLevel and the following Update.
    /// </summary>
    public override void OnEnter() {
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuBackground.SetActive(false);
        UnitySingletonPersistent<LevelManager>.Instance.isPaused = false;
        UnitySingletonPersistent<UIManager>.Instance.windowPlayLevel.SetActive(true);

        // Enter Demo Mode :
        if (UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode) {
            // Demo mode keeps the toolbar hidden. The loop below still turns its buttons back on
            // either way.
            UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(false);
        }
        else {
            UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(true);
        }
        // Undoes OnExit's disabling. Any child that has ButtonHover must also have a Button, or
        // the GetComponent<Button>() result is null and the assignment throws.
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.transform)
        {
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = true;
                child.GetComponent<Button>().enabled = true;
            }
        }

        // Show Hint Bar:
        if(UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 1 || UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 2) {
            // Only levels 1 and 2 turn the hint bar on here. OnExit turns it off again, so it does
            // not carry over into other levels.
            UnitySingletonPersistent<UIManager>.Instance.levelHintBar.gameObject.SetActive(true);
        }

        // All eight stat icons start hidden. AdjustToolBarIconPosition only moves them and never
        // changes whether they are active.
        UnitySingletonPersistent<UIManager>.Instance.toolBarClock.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarLength.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarCoin.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarKilled.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarChest.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarRank.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarDiamond.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.toolBarBoss.SetActive(false);
    }

    /// <summary>
    /// Hides the toolbar and disables its hover and button components, so clicks on them do nothing
    /// until OnEnter enables them again. The play window itself stays active.
    /// </summary>
    public override void OnExit() {
        UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(false);
        foreach(Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.transform) {
            if(child.GetComponent<ButtonHover>() != null) {
                child.GetComponent<ButtonHover>().enabled = false;
                child.GetComponent<Button>().enabled = false;
            }
        }
        UnitySingletonPersistent<UIManager>.Instance.levelHintBar.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called every frame. The steps run in this order: build the level once, step the message
    /// delay, step the pop animation, refresh the status bar, then step the demo timer.
    /// </summary>
    public override void Update() {
        if(this.isOpenLevel)
        {
            // Show Black Fade for Demo Mode:
            if(UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode) {
                // The black fade overlay is shown only in demo mode and is turned off otherwise.
                UnitySingletonPersistent<UIManager>.Instance.UIFadeBlack.gameObject.SetActive(true);
            }
            else {
                UnitySingletonPersistent<UIManager>.Instance.UIFadeBlack.gameObject.SetActive(false);
            }

            // Reset Player Data:
            UnitySingletonPersistent<PlayerManager>.Instance.ResetPlayerData();

            // Load New Level:
            UnitySingletonPersistent<LevelManager>.Instance.LoadLevel(UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID);
            // Player data is reset before the level is loaded and created, and initialized only
            // after the new level exists.
            UnitySingletonPersistent<LevelManager>.Instance.CreateLevel();

            // Init Player Data:
            UnitySingletonPersistent<PlayerManager>.Instance.InitPlayerData();

            // Adjust ToolBar Icon Position
            this.AdjustToolBarIconPosition();
            // The icon layout above reads LevelManager's goal fields, so it runs after the level
            // has been loaded and created.
            UnitySingletonPersistent<UIManager>.Instance.RefreshToolBarLevelText();

            // Force Close Audio:
            UnitySingletonPersistent<SoundManager>.Instance.TitleFadeOut(0.5f);
            // Title and credit music fade out over 0.5 s whatever the level ID is.
            UnitySingletonPersistent<SoundManager>.Instance.CreditFadeOut(0.5f);

            // Switch Audio for 1-10 levels:
            if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 1 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 10) {
                // Levels are grouped into bands: 1–10 use scene 1, 11–20 scene 2, 21–30 scene 3
                // and 31–60 scene 4. The other three scene tracks fade out over 0.5 s, and the
                // band's own track fades in over 1.5 s only if it is not already playing. For
                // example, moving from level 12 to 13 leaves musicScene2 running without a new
                // fade-in.
                UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
                if (!UnitySingletonPersistent<SoundManager>.Instance.musicScene1.isPlaying) {
                    UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeIn(1.5f);
                }
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 11 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 20) {
                UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
                if (!UnitySingletonPersistent<SoundManager>.Instance.musicScene2.isPlaying) {
                    UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeIn(1.5f);
                }
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 21 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 30) {
                UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
                if (!UnitySingletonPersistent<SoundManager>.Instance.musicScene3.isPlaying) {
                    UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeIn(1.5f);
                }
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 31 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 60) {
                UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
                if (!UnitySingletonPersistent<SoundManager>.Instance.musicScene4.isPlaying) {
                    UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeIn(1.5f);
                }
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 101)
            {
                // Demo level 101 fades scene 1 in over 1 s without the isPlaying check that the
                // level bands use.
                UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(1.0f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(1.0f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(1.0f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeIn(1.0f);
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 102)
            {
                // Demo level 102 does the same with scene 4.
                UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(1.0f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(1.0f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(1.0f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeIn(1.0f);
            }
            else {
                // Every other ID, such as 0, 61–100 or 103 and above, falls back to scene 1 in the
                // same way as levels 1–10.
                UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
                UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
                if (!UnitySingletonPersistent<SoundManager>.Instance.musicScene1.isPlaying) {
                    UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeIn(1.5f);
                }
            }

            // Clearing the flag here stops the build from repeating on the next frame. The player
            // setup below still runs in this same frame.
            this.isOpenLevel = false;

            // Player:
            if(!UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode) {
                // Outside demo mode the level message appears once the 0.2 s delay has passed.
                this.messageDelayTimer.SetActive(true);
            }
            else {
                // In demo mode the player snake is driven by AIControl, which is added if the
                // snake lacks it. No level message is scheduled in this case.
                AIControl playerAI = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.GetComponent<AIControl>();
                if (playerAI == null) {
                    playerAI = UnitySingletonPersistent<PlayerManager>.Instance.playerSnake.gameObject.AddComponent<AIControl>();
                }
                playerAI.Enable();
                playerAI.SetAIType(206);
            }
        }

        // Message Delay Timer:
        if(this.messageDelayTimer.GetActive())
        {
            // Elapsed time builds up each frame. When the time is up, the timer is reset and
            // stopped, so the message is shown once per level build.
            this.messageDelayTimer.AddTime();
            if(this.messageDelayTimer.IsTimeUp()) {
                this.messageDelayTimer.Reset();
                this.messageDelayTimer.SetActive(false);

                // Start Message Animation:
                this.showLevelMessage();
                // The slide sound plays in the same frame the message dialog appears.
                UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogSlide();
            }
        }

        // Message Scale Animation Timer:
        if(this.messageAnimationTimer.GetActive())
        {
            // Each time the timer runs out it is reset but left active. MessageBoxPop keeps being
            // called until it stops the timer itself once the dialog reaches full scale.
            this.messageAnimationTimer.AddTime();
            if (this.messageAnimationTimer.IsTimeUp()) {
                this.messageAnimationTimer.Reset();
                this.MessageBoxPop();
            }
        }

        // The status bar refreshes every frame, including while the level message has the level
        // paused.
        UnitySingletonPersistent<UIManager>.Instance.RefreshStatusBar();

        // Exit Demo Level:
        if (UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode) {
            // The demo timer advances only while showDemoMode is true. ExitDemoMode clears that
            // flag, which stops this block.
            if(this.demoModeTimer.GetActive()) {
                this.demoModeTimer.AddTime();

                // Demo level 101 switches to level 102 after 7s:
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 101 && this.demoModeTimer.GetTime() >= 7.0f)
                {
                    // From level 101 at 7 s, the code re-enters this state type and calls
                    // OpenLevel on the resulting CurrentState, so the next Update builds level
                    // 102. The 14 s check below runs in the same frame, but the elapsed time is
                    // still about 7 s, so it does not fire.
                    UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 102;
                    UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
                    (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
                }

                // Demo level 102 fades out after 14s:
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 102 && this.demoModeTimer.GetTime() >= 14.0f)
                {
                    // Changing the ID to 103 makes this check fire only once before
                    // DemoModeFadeOut is called.
                    UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 103;
                    UnitySingletonPersistent<GameManager>.Instance.DemoModeFadeOut();
                }


                // Demo Mode time is up:
                if (this.demoModeTimer.IsTimeUp()) {
                    // The timer is reset and stopped before ExitDemoMode runs, so it cannot
                    // trigger the exit a second time.
                    this.demoModeTimer.Reset();
                    this.demoModeTimer.SetActive(false);
                    this.ExitDemoMode();
                }
            }
        }
    }

    /// <summary>
    /// Pauses the level and shows the black overlay, the goal dialog and one avatar. It then builds
    /// the goal text, sizes the dialog to fit the text, and starts the pop from a scale of 0.01.
    /// Nothing in this method clears the pause; GameStatePlayLevel.OnEnter is where isPaused is set
    /// false.
    /// </summary>
    public void showLevelMessage() {
        UnitySingletonPersistent<LevelManager>.Instance.isPaused = true;
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.SetActive(true);

        // Reset all avatar to not active:
        UnitySingletonPersistent<UIManager>.Instance.AvatarSnake.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarLength.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarMagnet.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarTimer.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarEmiter.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarEgg.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarLollipop.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarBoss.gameObject.SetActive(false);

        // Adjust Avatar for different game mode: 

        // Common & Team:
        if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Snake)
        {
            // The one avatar matching sceneAvatar is shown. Any other value leaves every avatar
            // hidden.
            UnitySingletonPersistent<UIManager>.Instance.AvatarSnake.gameObject.SetActive(true);
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Length)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarLength.gameObject.SetActive(true);
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Magnet)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarMagnet.gameObject.SetActive(true);
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Timer)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarTimer.gameObject.SetActive(true);
        }
        else if(UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Emiter)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarEmiter.gameObject.SetActive(true);
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Egg)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarEgg.gameObject.SetActive(true);
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Lollipop)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarLollipop.gameObject.SetActive(true);
        }
        else if (UnitySingletonPersistent<LevelManager>.Instance.sceneAvatar == AVATARENUM.Boss)
        {
            UnitySingletonPersistent<UIManager>.Instance.AvatarBoss.gameObject.SetActive(true);
        }



        // Start Animation:
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);

        // Create Message Detail:
        string messageText = string.Empty;

        // Hint:
        if(UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict.ContainsKey("LevelMessage-Level" + UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID.ToString() + "Hint")) {
            // The hint is optional and its key is built from the level ID, so level 3 looks up
            // "LevelMessage-Level3Hint". When found, the hint is followed by a blank line.
            messageText += UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Level" + UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID.ToString() + "Hint"] + Environment.NewLine + Environment.NewLine;
        }

        // This key and the goal keys below are read with the indexer, so they must exist in
        // baseLanguageDict. The same holds for the levelSuccessDict keys, or the lookup throws
        // KeyNotFoundException.
        messageText += UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-YourGoals"] + Environment.NewLine;
        // A value of -1 marks a goal the level does not use. Each goal in use gets one line with a
        // TextMeshPro sprite tag, indexes 0–7, in the same order as the toolbar icons.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime != -1)
        {
            // The time goal is divided by 60 to fill the {{Minutes}} placeholder, so 180 becomes
            // 3.
            string level_time = (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime / 60).ToString();
            messageText += "<sprite index=0> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals0"].Replace("{{Minutes}}", level_time) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength != -1)
        {
            string level_length = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength.ToString();
            messageText += "<sprite index=1> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals1"].Replace("{{Length}}", level_length) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"] != -1)
        {
            string level_coin = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"].ToString();
            messageText += "<sprite index=2> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals2"].Replace("{{Coins}}", level_coin) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"] != -1)
        {
            string level_enemies = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"].ToString();
            messageText += "<sprite index=3> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals3"].Replace("{{Enemies}}", level_enemies) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"] != -1)
        {
            string level_chests = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"].ToString();
            messageText += "<sprite index=4> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals4"].Replace("{{Chests}}", level_chests) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"] != -1)
        {
            string level_rank = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"].ToString();
            messageText += "<sprite index=5> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals5"].Replace("{{Rank}}", level_rank) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"] != -1)
        {
            string level_diamond = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"].ToString();
            messageText += "<sprite index=6> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals6"].Replace("{{Diamonds}}", level_diamond) + Environment.NewLine;
        }
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"] != -1)
        {
            string level_boss = UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"].ToString();
            messageText += "<sprite index=7> " + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-Goals7"].Replace("{{Bosses}}", level_boss) + Environment.NewLine;
        }

        // The finished text is assigned before layout because the dialog height below is taken
        // from how this text renders.
        UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.text = messageText;

        // Adjust Dialog Height:
        RectTransform messageDialogRec = UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.GetComponent<RectTransform>();
        RectTransform messageBackgroundMiddleRec = UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.Find("BackgroundMiddle").GetComponent<RectTransform>();

        // Force Text Update:
        UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.ForceMeshUpdate();
        // ForceMeshUpdate above makes renderedHeight reflect the new text in this frame. Heights
        // below 100 are raised to 100.
        float text_height = UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.renderedHeight;
        if(text_height < 100) {
            text_height = 100;
        }

        // The dialog is 331 plus the text height. The middle background is centred at -131 minus
        // half the text height, with a height of text height plus 8. For a height of 100 this
        // gives a dialog of 431, a middle background at y -181 and a middle height of 108.
        messageDialogRec.sizeDelta = new Vector2(messageDialogRec.sizeDelta.x, 331 + text_height);
        messageBackgroundMiddleRec.anchoredPosition = new Vector3(0, -131 - text_height/2, 0);
        messageBackgroundMiddleRec.sizeDelta = new Vector2(messageBackgroundMiddleRec.sizeDelta.x, text_height + 8);

        // Alisgn Message Text:
        UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.rectTransform.sizeDelta = new Vector2(UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.rectTransform.sizeDelta.x, text_height);


        // The pop starts only after the text and layout are final, so the dialog grows with its
        // full contents in place.
        this.messageAnimationTimer.SetActive(true);
    }

    /// <summary>
    /// Each call adds popSpeed × the timer's duration (5 × 0.02 = 0.1) to the x and y scale. From
    /// 0.01 the scale goes 0.11, 0.21 and so on, reaching 1.01 on the tenth call, where it is
    /// snapped to 1 and the animation stops.
    /// </summary>
    public void MessageBoxPop()
    {
        float popSpeed = 5;

        float popDelta = popSpeed * this.messageAnimationTimer.GetDuration();
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale = new Vector3(
            UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.x + popDelta, 
            UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.y + popDelta, 
            1.0f
        );

        // The check is strictly greater than 1, and the snap sets z back to 1 as well.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.x > 1.0f)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            this.messageAnimationTimer.SetActive(false);

            // After Showing LevelMessage, if new feature is found, Play UINewFeature Sound:
            if (UnitySingletonPersistent<LevelManager>.Instance.sceneNewFeature) {
                // The new-feature sound plays once, on the call that completes the pop.
                UnitySingletonPersistent<SoundManager>.Instance.PlayUINewFeature();
            }
        }
    }

    // Adjust ToolBar Icon Position:
    public void AdjustToolBarIconPosition() {
        RectTransform toolBarIconRect;

        // Calculate required tool bar icon:
        int totalIcon = 0;
        float iconPosX = 0;
        // Visits the icons in a fixed order: clock, length, coin, killed, chest, rank, diamond,
        // boss. The clock always takes the first slot. Each other icon takes the next free slot
        // only when its goal is not -1, and icons that are skipped keep their old position.
        for (int toolBarIndex = 1; toolBarIndex <= 8; toolBarIndex++)
        {
            // Toolbar Clock:
            if (toolBarIndex == 1)
            {
                totalIcon++;
                // Slot n sits at x = (n-1)·153 + n·30, which gives 30, 213, 396 and so on. For
                // example, with no length goal and a coin goal set, the clock goes to 30 and the
                // coin to 213.
                iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarClock.GetComponent<RectTransform>();
                toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
            }

            // Toolbar Length:
            else if (toolBarIndex == 2)
            {
                // The length goal is read from its own field, while the remaining goals are read
                // from levelSuccessDict using the same keys as showLevelMessage.
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarLength.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }

            // Toolbar Coin:
            else if (toolBarIndex == 3)
            {
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"] != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarCoin.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }

            // Toolbar Killed:
            else if (toolBarIndex == 4)
            {
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"] != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarKilled.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }

            // Toolbar Chest:
            else if (toolBarIndex == 5)
            {
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"] != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarChest.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }

            // Toolbar Rank:
            else if (toolBarIndex == 6)
            {
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"] != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarRank.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }

            // Toolbar Diamond:
            else if (toolBarIndex == 7)
            {
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"] != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarDiamond.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }

            // Toolbar Boss:
            else if (toolBarIndex == 8)
            {
                if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"] != -1)
                {
                    totalIcon++;
                    iconPosX = (totalIcon - 1) * 153 + totalIcon * 30;
                    toolBarIconRect = UnitySingletonPersistent<UIManager>.Instance.toolBarBoss.GetComponent<RectTransform>();
                    toolBarIconRect.anchoredPosition = new Vector2(iconPosX, toolBarIconRect.anchoredPosition.y);
                }
            }
            else
            {

            }
        }
    }

    /// <summary>
    /// Turns demo mode off, shows the cursor, restores the configured sound volume, clears
    /// showMarketVideo and saves player data. It then restarts play according to playLevelFrom.
    /// </summary>
    public void ExitDemoMode() {
        // Stop Demo Mode:
        UnitySingletonPersistent<ConfigManager>.Instance.showDemoMode = false;
        Cursor.visible = true;
        UnitySingletonPersistent<SoundManager>.Instance.SetSoundVolume(UnitySingletonPersistent<ConfigManager>.Instance.soundVolume);
        UnitySingletonPersistent<PlayerManager>.Instance.showMarketVideo = false;
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();

        // Return GameState:
        if (UnitySingletonPersistent<UIManager>.Instance.playLevelFrom == "MainMenu_AdventureButton") {
            // playLevelFrom is matched against three main-menu button names. Any other value
            // starts nothing, and the game stays in this state with demo mode now off.
            UnitySingletonPersistent<UIManager>.Instance.StartSingleLevel();
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.playLevelFrom == "MainMenu_TeamModeButton") {
            UnitySingletonPersistent<UIManager>.Instance.StartTeamLevel();
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.playLevelFrom == "MainMenu_MiniGameButton") {
            UnitySingletonPersistent<UIManager>.Instance.StartMiniLevel();
        }
        else { 
        }
    }
}
