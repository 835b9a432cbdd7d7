/*
 * Drives the game's menus, dialogs and in-level toolbar from one singleton reached as
 * UnitySingletonPersistent<UIManager>.Instance. Start looks up dozens of child widgets by
 * hierarchy path under the dialog roots assigned in the Inspector, then fills them with localized
 * strings through ChangeLanguage. The toolbar methods use private widget fields that are set
 * nowhere else, so they cannot work before Start has run. RefreshStatusBar reads live counts from
 * PlayerManager and targets from LevelManager, and shows each goal whose target is not -1 as a
 * toolbar icon with a fill and a count, or a complete badge. ChangeFont switches fonts and outline
 * materials per language separately from the text, and the menu buttons hand control to
 * StateManager game states.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Several methods reach their own fields through
/// UnitySingletonPersistent&lt;UIManager&gt;.Instance instead of this. They act on whichever object
/// that property returns, which may not be the component the method was called on.
/// </summary>
public class UIManager : UnitySingletonPersistent<UIManager>
{
    /// <summary>
    /// Minimap marker for the spot where the player last died; nothing in this class assigns it a
    /// marker. While it is non-null, RefreshMiniMap moves it to
    /// PlayerManager.lastPlayerDeadPosition on every refresh. When showRedCrossTimer runs out,
    /// Update returns it to the ObjectManager pool and clears this field, so the minimap stops
    /// moving an object that is back in the pool.
    /// </summary>
    public RectTransform mapRedCrossRectTransform;
    /// <summary>
    /// World distance from the level origin that maps to 92 anchored units on the minimap;
    /// RefreshMiniMap multiplies each coordinate by 92 / zeroToBorderMaxDistance. With 460 here, a
    /// snake at world x = 230 lands at minimap x = 46, and one at x = -460 lands at -92. It is a
    /// divisor, so a value of zero makes every marker position infinite or NaN.
    /// </summary>
    public float zeroToBorderMaxDistance;

    public Text godModeText;

    /// <summary>
    /// English font set. Legacy uGUI Text widgets take the Font fields and TextMeshPro widgets take
    /// EnglishFredokaOne_None. The materials are TextMeshPro outline presets that ChangeFont
    /// assigns by button role, plus the ToolBar variant for the toolbar counters. Only
    /// EnableTeamModeButton and EnableMiniGameButton apply the Disable variant.
    /// </summary>
    public Font EnglishVanilla;
    public Font EnglishFredokaOne;
    public TMP_FontAsset EnglishFredokaOne_None;
    public Material fontEnglishOutlineBlue;
    public Material fontEnglishOutlineBrown;
    public Material fontEnglishOutlineDisable;
    public Material fontEnglishOutlineGreen;
    public Material fontEnglishOutlineNone;
    public Material fontEnglishOutlineRed;
    public Material fontEnglishOutlineToolBar;
    public Material fontEnglishOutlineYellow;

    /// <summary>
    /// Simplified Chinese counterparts of the English fonts and outline presets. A TextMeshPro
    /// material preset is bound to the atlas of the font asset it was made for, so each language
    /// carries its own full set of colours to pair with ChineseYaHei_None instead of reusing the
    /// English materials.
    /// </summary>
    public Font ChineseYaHei;
    public TMP_FontAsset ChineseYaHei_None;
    public Material fontChineseOutlineBlue;
    public Material fontChineseOutlineBrown;
    public Material fontChineseOutlineDisable;
    public Material fontChineseOutlineGreen;
    public Material fontChineseOutlineNone;
    public Material fontChineseOutlineRed;
    public Material fontChineseOutlineYellow;

    /// <summary>
    /// Traditional Chinese set, used the same way by ChangeFont and the Enable...Button methods
    /// when ConfigManager reports LANGUAGETYPE.TraditionalChinese.
    /// </summary>
    public Font TraditionalChineseMingLiu;
    public TMP_FontAsset TraditionalChineseMingLiu_None;
    public Material fontTraditionalChineseOutlineBlue;
    public Material fontTraditionalChineseOutlineBrown;
    public Material fontTraditionalChineseOutlineDisable;
    public Material fontTraditionalChineseOutlineGreen;
    public Material fontTraditionalChineseOutlineNone;
    public Material fontTraditionalChineseOutlineRed;
    public Material fontTraditionalChineseOutlineYellow;

    /// <summary>
    /// EnableTeamModeButton and EnableMiniGameButton swap the button Image between mainMenu_Button
    /// and mainMenu_ButtonDisable to show whether that mode is unlocked.
    /// </summary>
    public Sprite mainMenu_Button;
    public Sprite mainMenu_ButtonHover;
    public Sprite mainMenu_ButtonDisable;
    public Sprite createPlayer_BtnCreateHover;
    public Sprite createPlayer_BtnDeleteHover;
    public Sprite createPlayer_BtnCloseHover;
    public Sprite enterName_BtnOkHover;
    public InputField enterName_Input;
    public Sprite playLevelToolBar_BtnMenuHover;
    public Sprite PopMenu_BtnContinueHover;
    public Sprite PopMenu_BtnOptionHover;
    public Sprite PopMenu_BtnHelpHover;
    public Sprite PopMenu_BtnMainMenuHover;
    public Sprite Option_BtnOKHover;
    public Sprite Help_BtnCloseHover;
    public Sprite Help_BtnPrevHover;
    public Sprite Help_BtnNextHover;
    public Sprite Confirm_BtnYesHover;
    public Sprite Confirm_BtnNoHover;
    public Sprite Score_BtnMainMenuHover;
    public Sprite Score_BtnNextHover;
    public Sprite Retry_BtnRetryHover;

    /// <summary>
    /// Dialog and panel roots assigned in the Inspector. Start finds child widgets under them by
    /// fixed paths such as "HeadLine/HeadLine_Text". If a child is renamed or moved in the prefab,
    /// Transform.Find returns null and the GetComponent call chained onto it throws a
    /// NullReferenceException at startup.
    /// </summary>
    public GameObject uiBackground;
    public GameObject uiBlack;
    public GameObject dialogCreatePlayer;
    public GameObject dialogMainMenu;
    public GameObject dialogMainMenuBackground;
    public GameObject dialogMainMenuToolTip;
    /// <summary>
    /// Start overwrites this with the Image on the main menu's Logo child. It then gives it
    /// logoChinese for Simplified Chinese and logoEnglish for every other language, Traditional
    /// Chinese included.
    /// </summary>
    public Image dialogMainMenuLogo;
    public Sprite logoEnglish;
    public Sprite logoChinese;
    public GameObject dialogEnterName;
    public GameObject dialogShowVideo;
    public GameObject windowPlayLevel;
    public GameObject dialogPlayLevelToolBar;
    /// <summary>
    /// Toolbar goal icon roots. Each must hold ToolBar_Progress, ToolBar_Complete and Text
    /// children, and the rank root also holds ToolBar_Icon. The Get/SetToolBarIcon methods map a
    /// ToolBarIconType onto these eight roots, and RefreshStatusBar switches a root on the first
    /// time it finds that goal set.
    /// </summary>
    public GameObject toolBarClock;
    public GameObject toolBarLength;
    public GameObject toolBarCoin;
    public GameObject toolBarKilled;
    public GameObject toolBarChest;
    public GameObject toolBarRank;
    public GameObject toolBarDiamond;
    public GameObject toolBarBoss;
    public GameObject toolBarMap;
    public GameObject dialogLevelMessage;
    public GameObject dialogPopMenu;
    public GameObject dialogOption;
    public GameObject dialogHelp;
    public GameObject dialogConfirm;
    public GameObject dialogCredits;
    public GameObject EffectRays;
    public GameObject dialogScore;
    public GameObject dialogRetry;
    public GameObject dialogCutSceneSuccess;
    public GameObject dialogCutSceneRetry;
    public GameObject levelBorder;
    public GameObject levelBackground1;
    public GameObject levelBackground2;
    public GameObject levelBackground3;
    public GameObject levelBackground4;

    /// <summary>
    /// Per-icon widgets that Start caches from the roots above. Progress is a filled Image whose
    /// fillAmount shows the ratio, and Complete is the badge shown in its place once the goal is
    /// met. Text holds the count, and the Animator on that same object plays the
    /// TextScaleEffectLarge pulse. Start overwrites the public Animator fields too, so their
    /// Inspector values are discarded.
    /// </summary>
    public Image toolBarIconClock_Progress;
    Image toolBarIconClock_Complete;
    public TextMeshProUGUI toolBarIconClock_Text;
    public Animator toolBarIconClock_TextController;

    Image toolBarIconLength_Progress;
    Image toolBarIconLength_Complete;
    TextMeshProUGUI toolBarIconLength_Text;
    public Animator toolBarIconLength_TextController;

    Image toolBarIconCoin_Progress;
    Image toolBarIconCoin_Complete;
    TextMeshProUGUI toolBarIconCoin_Text;
    public Animator toolBarIconCoin_TextController;

    Image toolBarIconKilled_Progress;
    Image toolBarIconKilled_Complete;
    TextMeshProUGUI toolBarIconKilled_Text;
    public Animator toolBarIconKilled_TextController;

    Image toolBarIconChest_Progress;
    Image toolBarIconChest_Complete;
    TextMeshProUGUI toolBarIconChest_Text;
    public Animator toolBarIconChest_TextController;

    /// <summary>
    /// Only the rank icon has a separate picture. SetToolBarIconIcon sets its sprite to rank1,
    /// rank2, rank3 or rankGreater3 according to the current place.
    /// </summary>
    Image toolBarIconRank_Icon;
    Image toolBarIconRank_Progress;
    Image toolBarIconRank_Complete;
    TextMeshProUGUI toolBarIconRank_Text;
    public Animator toolBarIconRank_TextController;

    Image toolBarIconDiamond_Progress;
    Image toolBarIconDiamond_Complete;
    TextMeshProUGUI toolBarIconDiamond_Text;
    public Animator toolBarIconDiamond_TextController;

    Image toolBarIconBoss_Progress;
    Image toolBarIconBoss_Complete;
    TextMeshProUGUI toolBarIconBoss_Text;
    public Animator toolBarIconBoss_TextController;

    /// <summary>
    /// Start replaces keyIconContainer with the toolbar's KeyIconContainer child. levelHintBar must
    /// be set in the Inspector, because Start reads its Text child from it.
    /// </summary>
    public Image keyIconContainer;
    public Image levelHintBar;

    public Sprite rank1;
    public Sprite rank2;
    public Sprite rank3;
    public Sprite rankGreater3;

    public Sprite PlayerBlinkingSmall;
    public Sprite PlayerBlinkingLarge;

    /// <summary>
    /// Start assigns MouseBox, ParticleBox and every button, avatar, slider, toggle and text field
    /// below from Find results, so Inspector values for those are discarded. UICanvas and
    /// UIFadeBlack keep whatever the Inspector assigned.
    /// </summary>
    public GameObject UICanvas;
    public Image UIFadeBlack;
    public GameObject MouseBox;
    public GameObject ParticleBox;
    public Image ButtonTeamModeImage;
    public Image ButtonTeamModeLocker;
    public Image ButtonMiniGameImage;
    public Image ButtonMiniGameLocker;
    public Image ButtonMiniGameEgg;
    public Image AvatarSnake;
    public Image AvatarLength;
    public Image AvatarMagnet;
    public Image AvatarTimer;
    public Image AvatarEmiter;
    public Image AvatarEgg;
    public Image AvatarLollipop;
    public Image AvatarBoss;
    public Slider sliderSound;
    public Slider sliderMusic;
    public Toggle toggleIsFullScreen;
    public Text MainMenu_ChangePlayerText;
    public Text MainMenu_PlayerCoinsText;
    public TextMeshProUGUI MainMenu_ButtonPlayText;
    public TextMeshProUGUI MainMenu_ButtonTeamModeText;
    public TextMeshProUGUI MainMenu_ButtonMiniGameText;
    public TextMeshProUGUI MainMenu_ButtonOptionsText;
    public TextMeshProUGUI MainMenu_ButtonHelpText;
    public TextMeshProUGUI MainMenu_ButtonQuitText;
    public TextMeshProUGUI MainMenu_ToolTipText;
    public Text ToolBar_LevelText;
    public TextMeshProUGUI ToolBar_ButtonMenuText;
    public Text LevelHintBarText;
    public Text CreatePlayer_TitleText;
    public TextMeshProUGUI CreatePlayer_ButtonNewText;
    public TextMeshProUGUI CreatePlayer_ButtonDeleteText;
    public TextMeshProUGUI CreatePlayer_ButtonOkText;
    public TextMeshProUGUI CreatePlayer_ButtonCancelText;
    public Text EnterName_TitleText;
    public TextMeshProUGUI EnterName_ButtonOkText;
    public TextMeshProUGUI EnterName_ButtonCancelText;
    public Text EnterName_CharacterLimitText;
    public Text PopMenu_TitleText;
    public TextMeshProUGUI PopMenu_ButtonResumeText;
    public TextMeshProUGUI PopMenu_ButtonOptionsText;
    public TextMeshProUGUI PopMenu_ButtonHelpText;
    public TextMeshProUGUI PopMenu_ButtonMainMenuText;
    public Text Options_TitleText;
    public TextMeshProUGUI Options_ButtonOkText;
    public Text Options_MusicText;
    public Text Options_SoundText;
    public Text Options_FullScreenText;
    public Text Help_TitleText;
    public TextMeshProUGUI Help_ButtonOkText;
    public TextMeshProUGUI Help_ButtonPrevText;
    public TextMeshProUGUI Help_ButtonNextText;
    public TextMeshProUGUI Help_Block1Text;
    public TextMeshProUGUI Help_Block2Text;
    public TextMeshProUGUI Help_Block3Text;
    public TextMeshProUGUI Help_Block4Text;
    public TextMeshProUGUI Help_Page2Text1;
    public TextMeshProUGUI Help_Page2Text2;
    public TextMeshProUGUI Help_Page2Text3;
    public TextMeshProUGUI Help_Page2Text4;
    public TextMeshProUGUI Help_Page2Text5;
    public TextMeshProUGUI Help_Page2Text6;
    public TextMeshProUGUI Help_Page2Text7;
    public TextMeshProUGUI Help_Page2Text8;
    public TextMeshProUGUI Help_Page3Text1;
    public TextMeshProUGUI Help_Page3Text2;
    public TextMeshProUGUI Help_Page3Text3;
    public TextMeshProUGUI Help_Page3Text4;
    public TextMeshProUGUI Help_Page3Text5;
    public TextMeshProUGUI Help_Page3Text6;
    public TextMeshProUGUI Help_Page3Text7;
    public TextMeshProUGUI Help_Page3Text8;
    public Text Confirm_TitleText;
    public TextMeshProUGUI Confirm_ButtonYesText;
    public TextMeshProUGUI Confirm_ButtonNoText;
    public TextMeshProUGUI Confirm_MessageText;
    public Text Credits_TitleText;
    public TextMeshProUGUI Credits_ButtonOkText;
    public Text Credits_MessageText;
    public Text Retry_TitleText;
    public TextMeshProUGUI Retry_ButtonRetryText;
    public TextMeshProUGUI Retry_MessageText;
    public Text Score_TitleText;
    public TextMeshProUGUI Score_ButtonMenuText;
    public TextMeshProUGUI Score_ButtonNextText;
    public Text LevelMessage_TitleText;
    public TextMeshProUGUI LevelMessage_ButtonOkText;
    public TextMeshProUGUI LevelMessage_MessageText;

    /// <summary>
    /// Scratch buffer shared by both SecondsToMin overloads. Each call empties it by setting Length
    /// to 0 and builds a single string from it. ToString returns a separate string, so a value
    /// already returned is not changed by the next call; the 5000 is only the starting capacity.
    /// </summary>
    StringBuilder strTemp = new StringBuilder(5000);

    /// <summary>
    /// Lifetime timer for the minimap death marker. Update advances it only while GetActive reports
    /// true. Once IsTimeUp fires, Update resets and deactivates it and pools
    /// mapRedCrossRectTransform. Something outside Update must activate it, or the marker is never
    /// removed.
    /// </summary>
    public TimedTask2 showRedCrossTimer = new TimedTask2(false, 5f);

    public Stack<Image>
        keyIconImageStack = new Stack<Image>();
    public Stack<FlyKeyEffect> flyKeyEffectStack = new Stack<FlyKeyEffect>();

    /// <summary>
    /// Names of the screen that opened a dialog or level. In this class only confirmDialogFrom is
    /// written: StartSingleLevel sets "MainMenu-ReplayAdventureMode" and StartTeamLevel sets
    /// "MainMenu-ReplayTeamMode", each just before entering GameStateConfirm, so the value is
    /// already in place when that state begins.
    /// </summary>
    public string confirmDialogFrom = string.Empty;
    public string enterNameDialogFrom = string.Empty;
    public string optionDialogFrom = string.Empty;
    public string helpDialogFrom = string.Empty;
    public string playLevelFrom = string.Empty;

    /// <summary>
    /// Values seen on the previous RefreshStatusBar call, so the count pulse plays only when a
    /// count changes. They start at -1, so any first count of 0 or more differs and pulses once.
    /// For example, lastCoin = -1 and currentCoins = 0 differ, the coin text pulses, and lastCoin
    /// becomes 0. Nothing in this class resets them between levels.
    /// </summary>
    int lastSecond = -1;
    float lastLength = -1;
    int lastKill = -1;
    int lastKillBoss = -1;
    int lastCoin = -1;
    int lastChests = -1;
    int lastDiamonds = -1;

    public void Init()
    {
    }

    /// <summary>
    /// Unity calls Start once, before this component's first Update. Every lookup here must finish
    /// before ChangeLanguage at the end, which writes into these fields, and before any toolbar
    /// method runs.
    /// </summary>
    void Start()
    {
        // Main menu labels. The button labels are TextMeshProUGUI, while the player line and the
        // coin count are legacy Text, which is why ChangeFont gives the two groups different font
        // types.
        MainMenu_ChangePlayerText = dialogMainMenu.transform.Find("MainMenu_BtnChangePlayer/Text").GetComponent<Text>();
        MainMenu_PlayerCoinsText = dialogMainMenu.transform.Find("CoinText").GetComponent<Text>();
        MainMenu_ButtonPlayText = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnPlayAdventure/Text").GetComponent<TextMeshProUGUI>();
        MainMenu_ButtonTeamModeText = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnTeamMode/Text").GetComponent<TextMeshProUGUI>();
        MainMenu_ButtonMiniGameText = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnMiniGame/Text").GetComponent<TextMeshProUGUI>();
        MainMenu_ButtonOptionsText = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnOption/Text").GetComponent<TextMeshProUGUI>();
        MainMenu_ButtonHelpText = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnHelp/Text").GetComponent<TextMeshProUGUI>();
        MainMenu_ButtonQuitText = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnExit/Text").GetComponent<TextMeshProUGUI>();
        // The tooltip text is found under its own root, dialogMainMenuToolTip, not under
        // dialogMainMenu.
        MainMenu_ToolTipText = dialogMainMenuToolTip.transform.Find("ToolTipText").GetComponent<TextMeshProUGUI>();
        ToolBar_LevelText = dialogPlayLevelToolBar.transform.Find("LevelText").GetComponent<Text>();
        ToolBar_ButtonMenuText = dialogPlayLevelToolBar.transform.Find("PlayLevelToolBar_BtnMenu/Text").GetComponent<TextMeshProUGUI>();
        // Read from the Inspector-assigned levelHintBar, so that field must already be set when
        // Start runs.
        LevelHintBarText = levelHintBar.transform.Find("Text").GetComponent<Text>();
        CreatePlayer_TitleText = dialogCreatePlayer.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        CreatePlayer_ButtonNewText = dialogCreatePlayer.transform.Find("CreatePlayer_BtnCreate/Text").GetComponent<TextMeshProUGUI>();
        CreatePlayer_ButtonDeleteText = dialogCreatePlayer.transform.Find("CreatePlayer_BtnDelete/Text").GetComponent<TextMeshProUGUI>();
        CreatePlayer_ButtonOkText = dialogCreatePlayer.transform.Find("CreatePlayer_BtnOk/Text").GetComponent<TextMeshProUGUI>();
        CreatePlayer_ButtonCancelText = dialogCreatePlayer.transform.Find("CreatePlayer_BtnCancel/Text").GetComponent<TextMeshProUGUI>();
        EnterName_TitleText = dialogEnterName.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        EnterName_ButtonOkText = dialogEnterName.transform.Find("EnterName_BtnOk/Text").GetComponent<TextMeshProUGUI>();
        EnterName_ButtonCancelText = dialogEnterName.transform.Find("EnterName_BtnCancel/Text").GetComponent<TextMeshProUGUI>();
        EnterName_CharacterLimitText = dialogEnterName.transform.Find("CharacterLimitText").GetComponent<Text>();
        PopMenu_TitleText = dialogPopMenu.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        PopMenu_ButtonResumeText = dialogPopMenu.transform.Find("PopMenu_BtnContinue/Text").GetComponent<TextMeshProUGUI>();
        PopMenu_ButtonOptionsText = dialogPopMenu.transform.Find("PopMenu_BtnOption/Text").GetComponent<TextMeshProUGUI>();
        PopMenu_ButtonHelpText = dialogPopMenu.transform.Find("PopMenu_BtnHelp/Text").GetComponent<TextMeshProUGUI>();
        PopMenu_ButtonMainMenuText = dialogPopMenu.transform.Find("PopMenu_BtnMainMenu/Text").GetComponent<TextMeshProUGUI>();
        Options_TitleText = dialogOption.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        Options_ButtonOkText = dialogOption.transform.Find("Option_BtnOK/Text").GetComponent<TextMeshProUGUI>();
        Options_MusicText = dialogOption.transform.Find("Option_TextMusic").GetComponent<Text>();
        Options_SoundText = dialogOption.transform.Find("Option_TextSound").GetComponent<Text>();
        Options_FullScreenText = dialogOption.transform.Find("Option_ToggleIsFullScreen/Label").GetComponent<Text>();
        Help_TitleText = dialogHelp.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        Help_ButtonOkText = dialogHelp.transform.Find("Help_BtnClose/Text").GetComponent<TextMeshProUGUI>();
        Help_ButtonPrevText = dialogHelp.transform.Find("Help_BtnPrev/Text").GetComponent<TextMeshProUGUI>();
        Help_ButtonNextText = dialogHelp.transform.Find("Help_BtnNext/Text").GetComponent<TextMeshProUGUI>();
        // Help page 1 has TMPText1 to TMPText4, and pages 2 and 3 have eight texts each.
        // ChangeHelpLanguage fills all twenty from the Help-TextBlock and Help-PageNTextM keys,
        // and ChangeFont gives them the language's TextMeshPro font.
        Help_Block1Text = dialogHelp.transform.Find("Panel/HelpContent/Page1/TMPText1").GetComponent<TextMeshProUGUI>();
        Help_Block2Text = dialogHelp.transform.Find("Panel/HelpContent/Page1/TMPText2").GetComponent<TextMeshProUGUI>();
        Help_Block3Text = dialogHelp.transform.Find("Panel/HelpContent/Page1/TMPText3").GetComponent<TextMeshProUGUI>();
        Help_Block4Text = dialogHelp.transform.Find("Panel/HelpContent/Page1/TMPText4").GetComponent<TextMeshProUGUI>();
        Help_Page2Text1 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text1").GetComponent<TextMeshProUGUI>();
        Help_Page2Text2 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text2").GetComponent<TextMeshProUGUI>();
        Help_Page2Text3 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text3").GetComponent<TextMeshProUGUI>();
        Help_Page2Text4 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text4").GetComponent<TextMeshProUGUI>();
        Help_Page2Text5 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text5").GetComponent<TextMeshProUGUI>();
        Help_Page2Text6 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text6").GetComponent<TextMeshProUGUI>();
        Help_Page2Text7 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text7").GetComponent<TextMeshProUGUI>();
        Help_Page2Text8 = dialogHelp.transform.Find("Panel/HelpContent/Page2/Page2Text8").GetComponent<TextMeshProUGUI>();
        Help_Page3Text1 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text1").GetComponent<TextMeshProUGUI>();
        Help_Page3Text2 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text2").GetComponent<TextMeshProUGUI>();
        Help_Page3Text3 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text3").GetComponent<TextMeshProUGUI>();
        Help_Page3Text4 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text4").GetComponent<TextMeshProUGUI>();
        Help_Page3Text5 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text5").GetComponent<TextMeshProUGUI>();
        Help_Page3Text6 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text6").GetComponent<TextMeshProUGUI>();
        Help_Page3Text7 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text7").GetComponent<TextMeshProUGUI>();
        Help_Page3Text8 = dialogHelp.transform.Find("Panel/HelpContent/Page3/Page3Text8").GetComponent<TextMeshProUGUI>();
        // The Confirm, Retry and LevelMessage dialogs nest their headline one level deeper than
        // the other dialogs, under BackgroundTop or BackgroundUp, so their paths differ.
        Confirm_TitleText = dialogConfirm.transform.Find("BackgroundTop/HeadLine/HeadLine_Text").GetComponent<Text>();
        Confirm_ButtonYesText = dialogConfirm.transform.Find("Confirm_BtnYes/Text").GetComponent<TextMeshProUGUI>();
        Confirm_ButtonNoText = dialogConfirm.transform.Find("Confirm_BtnNo/Text").GetComponent<TextMeshProUGUI>();
        Confirm_MessageText = dialogConfirm.transform.Find("BackgroundMiddle/Comfirm_Text").GetComponent<TextMeshProUGUI>();
        Credits_TitleText = dialogCredits.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        Credits_ButtonOkText = dialogCredits.transform.Find("Credits_BtnOk/Text").GetComponent<TextMeshProUGUI>();
        Credits_MessageText = dialogCredits.transform.Find("Panel/Credits_Text").GetComponent<Text>();
        Retry_TitleText = dialogRetry.transform.Find("BackgroundTop/HeadLine/HeadLine_Text").GetComponent<Text>();
        Retry_ButtonRetryText = dialogRetry.transform.Find("Retry_BtnRetry/Text").GetComponent<TextMeshProUGUI>();
        Retry_MessageText = dialogRetry.transform.Find("BackgroundMiddle/Hint_Text").GetComponent<TextMeshProUGUI>();
        Score_TitleText = dialogScore.transform.Find("HeadLine/HeadLine_Text").GetComponent<Text>();
        Score_ButtonMenuText = dialogScore.transform.Find("Score_BtnMainMenu/Text").GetComponent<TextMeshProUGUI>();
        Score_ButtonNextText = dialogScore.transform.Find("Score_BtnNext/Text").GetComponent<TextMeshProUGUI>();
        LevelMessage_TitleText = dialogLevelMessage.transform.Find("BackgroundUp/HeadLine/HeadLine_Text").GetComponent<Text>();
        LevelMessage_ButtonOkText = dialogLevelMessage.transform.Find("BackgroundBottom/LevelMessage_BtnOk/Text").GetComponent<TextMeshProUGUI>();
        LevelMessage_MessageText = dialogLevelMessage.transform.Find("BackgroundMiddle/Message").GetComponent<TextMeshProUGUI>();

        // Main menu background children and the two lockable main menu buttons. The button Images
        // must carry a ButtonHover component, which EnableTeamModeButton and EnableMiniGameButton
        // fetch and switch on or off.
        MouseBox = dialogMainMenuBackground.transform.Find("MouseBox").gameObject;
        ParticleBox = dialogMainMenuBackground.transform.Find("ParticleBox").gameObject;
        ButtonTeamModeImage = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnTeamMode").GetComponent<Image>();
        ButtonTeamModeLocker = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnTeamMode/Locker").GetComponent<Image>();
        ButtonMiniGameImage = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnMiniGame").GetComponent<Image>();
        ButtonMiniGameLocker = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnMiniGame/Locker").GetComponent<Image>();
        ButtonMiniGameEgg = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnMiniGame/Egg").GetComponent<Image>();
        // Avatar images in the level message body; ShowMessageDialog hides all eight and then
        // shows AvatarSnake alone.
        AvatarSnake = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarSnake").GetComponent<Image>();
        AvatarLength = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarLength").GetComponent<Image>();
        AvatarMagnet = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarMagnet").GetComponent<Image>();
        AvatarTimer = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarTimer").GetComponent<Image>();
        AvatarEmiter = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarEmiter").GetComponent<Image>();
        AvatarEgg = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarEgg").GetComponent<Image>();
        AvatarLollipop = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarLollipop").GetComponent<Image>();
        AvatarBoss = dialogLevelMessage.transform.Find("BackgroundMiddle/AvatarBoss").GetComponent<Image>();
        // Every goal icon gets the same four lookups. The Animator is read from the Text object
        // itself, so that object must carry one for the pulse calls in RefreshStatusBar to find
        // it.
        toolBarIconClock_Progress = toolBarClock.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconClock_Complete = toolBarClock.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconClock_Text = toolBarClock.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconClock_TextController = toolBarIconClock_Text.GetComponent<Animator>();
        toolBarIconLength_Progress = toolBarLength.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconLength_Complete = toolBarLength.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconLength_Text = toolBarLength.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconLength_TextController = toolBarIconLength_Text.GetComponent<Animator>();
        toolBarIconCoin_Progress = toolBarCoin.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconCoin_Complete = toolBarCoin.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconCoin_Text = toolBarCoin.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconCoin_TextController = toolBarIconCoin_Text.GetComponent<Animator>();
        toolBarIconKilled_Progress = toolBarKilled.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconKilled_Complete = toolBarKilled.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconKilled_Text = toolBarKilled.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconKilled_TextController = toolBarIconKilled_Text.GetComponent<Animator>();
        toolBarIconChest_Progress = toolBarChest.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconChest_Complete = toolBarChest.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconChest_Text = toolBarChest.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconChest_TextController = toolBarIconChest_Text.GetComponent<Animator>();
        toolBarIconRank_Icon = toolBarRank.transform.Find("ToolBar_Icon").GetComponent<Image>();
        toolBarIconRank_Progress = toolBarRank.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconRank_Complete = toolBarRank.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconRank_Text = toolBarRank.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconRank_TextController = toolBarIconRank_Text.GetComponent<Animator>();
        toolBarIconDiamond_Progress = toolBarDiamond.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconDiamond_Complete = toolBarDiamond.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconDiamond_Text = toolBarDiamond.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconDiamond_TextController = toolBarIconDiamond_Text.GetComponent<Animator>();
        toolBarIconBoss_Progress = toolBarBoss.transform.Find("ToolBar_Progress").GetComponent<Image>();
        toolBarIconBoss_Complete = toolBarBoss.transform.Find("ToolBar_Complete").GetComponent<Image>();
        toolBarIconBoss_Text = toolBarBoss.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        toolBarIconBoss_TextController = toolBarIconBoss_Text.GetComponent<Animator>();
        keyIconContainer = dialogPlayLevelToolBar.transform.Find("KeyIconContainer").GetComponent<Image>();


        // Options dialog controls, taken from the dialog's children and replacing any Inspector
        // value.
        sliderMusic = dialogOption.transform.Find("Option_SliderMusic").GetComponent<Slider>();
        sliderSound = dialogOption.transform.Find("Option_SliderSound").GetComponent<Slider>();
        toggleIsFullScreen = dialogOption.transform.Find("Option_ToggleIsFullScreen").GetComponent<Toggle>();



        // The logo sprite is chosen only here at startup. ChangeLanguage does not touch it, so a
        // later language switch keeps the logo picked at launch.
        dialogMainMenuLogo = dialogMainMenu.transform.Find("Logo").GetComponent<Image>();
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
        {
            dialogMainMenuLogo.sprite = logoChinese;
        }
        else
        {
            dialogMainMenuLogo.sprite = logoEnglish;
        }
        // ChangeLanguage runs last because it writes into the references just cached, and through
        // RefreshToolBarLevelText it reads PlayerManager.currentLevelID. Start sets only the
        // texts; fonts follow the language only once ChangeFont is called.
        ChangeLanguage();
    }

    /// <summary>
    /// The only per-frame work is expiring the minimap death marker. The toolbar and the minimap
    /// itself change only when RefreshStatusBar is called.
    /// </summary>
    void Update()
    {

        // Polling stops entirely while the timer is inactive, so an idle timer costs one check per
        // frame.
        if (showRedCrossTimer.GetActive())
        {
            showRedCrossTimer.AddTime();
            if (showRedCrossTimer.IsTimeUp())
            {
                // The timer is reset and deactivated together, so Update stops polling it until
                // some caller activates it again.
                showRedCrossTimer.Reset();
                showRedCrossTimer.SetActive(false);

                if (mapRedCrossRectTransform != null)
                {
                    // The marker goes back to the ObjectManager pool rather than being destroyed.
                    // The field is cleared right after, so RefreshMiniMap stops positioning an
                    // object the pool may hand out again.
                    UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(mapRedCrossRectTransform.gameObject);
                    mapRedCrossRectTransform = null;
                }
            }
        }
    }

    /// <summary>
    /// Button handler: the pause menu opens purely by switching the game state to GameStatePopMenu,
    /// and no widget is shown here.
    /// </summary>
    public void PopMenu()
    {
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePopMenu);
    }

    /// <summary>
    /// Replaces the confirm message. ChangeConfirmLanguage later resets it to Confirm-Message1, so
    /// a custom message has to be set after any language refresh.
    /// </summary>
    public void SetConfirmText(string _text)
    {
        Confirm_MessageText.text = _text;
    }

    public void SetCreditsText(string _text)
    {
        Credits_MessageText.text = _text;
    }

    /// <summary>
    /// Builds the credits body from the Credits-Message entry, turning each {{NewLine}} token into
    /// Environment.NewLine. ChangeCreditsLanguage writes the same entry without that replacement,
    /// so whichever of the two runs last decides whether the tokens show literally.
    /// </summary>
    public void LoadCreditsText()
    {
        SetCreditsText(UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Credits-Message"].Replace("{{NewLine}}", Environment.NewLine));
    }

    /// <summary>
    /// These handlers only change the game state, to the success cut scene here and to the retry
    /// cut scene below.
    /// </summary>
    public void ChangeToCutSceneSuccess()
    {
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCutSceneSuccess);
    }

    public void ChangeToCutSceneRetry()
    {
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCutSceneRetry);
    }

    /// <summary>
    /// Level IDs fall into three bands, each with its own language prefix. IDs 40 and below show
    /// ToolBar-LevelText1 and the ID; 41 to 60 show ToolBar-LevelText2 and the ID minus 40, so ID
    /// 45 reads as the LevelText2 string followed by " 5". ID 61 shows ToolBar-LevelText3 alone,
    /// and IDs above 61 match no branch and leave the previous label in place.
    /// </summary>
    public void RefreshToolBarLevelText()
    {
        if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 40)
        {
            ToolBar_LevelText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelText1"] + " " + UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID.ToString();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID >= 41 && UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 60)
        {
            ToolBar_LevelText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelText2"] + " " + (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID - 40).ToString();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 61)
        {
            ToolBar_LevelText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelText3"];
        }

    }

    /// <summary>
    /// Maps world positions onto the minimap with one linear scale, 92 / zeroToBorderMaxDistance,
    /// keeping the world origin at anchored (0, 0). With zeroToBorderMaxDistance = 500, a snake at
    /// (250, -100) is drawn at (46, -18.4). Only x and y are used.
    /// </summary>
    public void RefreshMiniMap()
    {
        // Every snake in ObjectManager.allSnakesList needs a mapPointRectTransform, because it is
        // used without a null check.
        foreach (SnakeHead _snake in UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList)
        {
            float xmap = 92 / zeroToBorderMaxDistance * _snake.transform.position.x;
            float ymap = 92 / zeroToBorderMaxDistance * _snake.transform.position.y;
            _snake.mapPointRectTransform.anchoredPosition = new Vector2(xmap, ymap);
        }

        // The death marker follows the stored last death position, not its own transform, so it
        // stays on that spot while the snakes move.
        if (mapRedCrossRectTransform != null)
        {

            float xmap = 92 / zeroToBorderMaxDistance * UnitySingletonPersistent<PlayerManager>.Instance.lastPlayerDeadPosition.x;
            float ymap = 92 / zeroToBorderMaxDistance * UnitySingletonPersistent<PlayerManager>.Instance.lastPlayerDeadPosition.y;
            mapRedCrossRectTransform.anchoredPosition = new Vector2(xmap, ymap);
        }
    }

    /// <summary>
    /// Redraws the toolbar from live counters. The minimap is refreshed first and the clock icon is
    /// always shown. Each other goal is handled only when LevelManager gives it a target other than
    /// -1. When the ratio of current to target reaches 1, the complete badge replaces the fill and
    /// text; below 1, the icon shows the fill, a current/target label, and a pulse if the count
    /// changed since the last call. Icons are only ever switched on here, never off.
    /// </summary>
    public void RefreshStatusBar()
    {
        RefreshMiniMap();
        float _progress = 0;

        if (!GetToolBarIconActive(ToolBarIconType.CLOCK))
        {
            SetToolBarIconActive(ToolBarIconType.CLOCK, true);
        }

        // The fill is the share of level time still left, so it drains: 45 seconds left of a
        // 90-second level gives 0.5.
        _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime;

        // Unlike the other goals, the clock counts as complete when its ratio reaches 0 or below,
        // that is, when the time has run out.
        if (_progress <= 0)
        {
            SetToolBarIconComplete(ToolBarIconType.CLOCK);
        }
        else
        {
            SetToolBarIconProgress(ToolBarIconType.CLOCK, _progress);
            // CeilToInt rounds the remaining time up, so 9.2 seconds shows as 0:10 rather than
            // 0:9. CeilToInt returns int, so the int overload of SecondsToMin is chosen. Seconds
            // are not zero-padded, so 65 seconds reads 1:5.
            SetToolBarIconText(ToolBarIconType.CLOCK, SecondsToMin(Mathf.CeilToInt(UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime)));

            // Below 10 seconds the label turns light red, and each time the whole-second value
            // changes it pulses and plays the tick sound. The cast truncates, so 9.9 and 9.1 both
            // count as second 9 and give one tick between them.
            if (UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime < 10)
            {
                toolBarIconClock_Text.color = new Color32(255, 123, 123, 255);
                if ((int)UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime != lastSecond)
                {
                    toolBarIconClock_TextController.Play("TextScaleEffectLarge", 0, 0);
                    UnitySingletonPersistent<SoundManager>.Instance.PlayUIToolBarTick();
                }
                // lastSecond is written only inside this branch. On the first frame under 10
                // seconds it still holds -1 or a value from an earlier countdown, so the first
                // tick plays unless that old value happens to match.
                lastSecond = (int)UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime;
            }
            else
            {
                // At 10 seconds or more the colour goes back to white, which undoes the red left
                // by an earlier countdown.
                toolBarIconClock_Text.color = Color.white;
            }
        }

        // -1 marks a level without a length goal. Team mode reads currentTeamPlayerLength, and
        // other levels read currentPlayerLength.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.LENGTH))
            {
                SetToolBarIconActive(ToolBarIconType.LENGTH, true);
            }

            if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode == true)
            {
                _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength;
                if (_progress >= 1)
                {
                    SetToolBarIconComplete(ToolBarIconType.LENGTH);
                }
                else
                {
                    SetToolBarIconProgress(ToolBarIconType.LENGTH, _progress);
                    // The label shows current over target, for example 12/30. The pulse plays when
                    // the length differs from lastLength, a field shared by the team and
                    // single-player branches.
                    SetToolBarIconText(ToolBarIconType.LENGTH, UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength.ToString());
                    if (UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength != lastLength)
                    {
                        toolBarIconLength_TextController.Play("TextScaleEffectLarge", 0, 0);
                    }
                    // lastLength, like the other last-value fields, is updated only while the goal
                    // is unmet, so it stops tracking once the complete badge shows.
                    lastLength = UnitySingletonPersistent<PlayerManager>.Instance.currentTeamPlayerLength;
                }
            }
            else
            {
                _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength;
                if (_progress >= 1)
                {
                    SetToolBarIconComplete(ToolBarIconType.LENGTH);
                }
                else
                {
                    SetToolBarIconProgress(ToolBarIconType.LENGTH, _progress);
                    SetToolBarIconText(ToolBarIconType.LENGTH, UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessPlayerLength.ToString());
                    if (UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength != lastLength)
                    {
                        toolBarIconLength_TextController.Play("TextScaleEffectLarge", 0, 0);
                    }
                    lastLength = UnitySingletonPersistent<PlayerManager>.Instance.currentPlayerLength;
                }
            }
        }

        // The 1.0f factor forces floating-point division, so 3 kills against a 5-kill target give
        // 0.6 rather than 0. The boss, coin, chest and diamond blocks below follow the same
        // pattern, each with its own last-value field.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"] != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.KILLED))
            {
                SetToolBarIconActive(ToolBarIconType.KILLED, true);
            }

            _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentKill * 1.0f / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"];
            if (_progress >= 1)
            {
                SetToolBarIconComplete(ToolBarIconType.KILLED);
            }
            else
            {
                SetToolBarIconProgress(ToolBarIconType.KILLED, _progress);
                SetToolBarIconText(ToolBarIconType.KILLED, UnitySingletonPersistent<PlayerManager>.Instance.currentKill.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilled"].ToString());
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentKill != lastKill)
                {
                    toolBarIconKilled_TextController.Play("TextScaleEffectLarge", 0, 0);
                }
                lastKill = UnitySingletonPersistent<PlayerManager>.Instance.currentKill;
            }
        }

        // Boss kills use the levelKilledBoss target, their own icon and lastKillBoss, separate
        // from the general kill count.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"] != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.BOSS))
            {
                SetToolBarIconActive(ToolBarIconType.BOSS, true);
            }

            _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss * 1.0f / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"];
            if (_progress >= 1)
            {
                SetToolBarIconComplete(ToolBarIconType.BOSS);
            }
            else
            {
                SetToolBarIconProgress(ToolBarIconType.BOSS, _progress);
                SetToolBarIconText(ToolBarIconType.BOSS, UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelKilledBoss"].ToString());
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss != lastKillBoss)
                {
                    toolBarIconBoss_TextController.Play("TextScaleEffectLarge", 0, 0);
                }
                lastKillBoss = UnitySingletonPersistent<PlayerManager>.Instance.currentKillBoss;
            }
        }

        // Rank progress runs from the worst counted place toward the target place: (highest -
        // current) / (highest - target). Place numbers fall as the player improves, so reaching
        // the target place gives exactly 1 and a better place gives more than 1.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"] != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.RANK))
            {
                SetToolBarIconActive(ToolBarIconType.RANK, true);
            }

            if (UnitySingletonPersistent<LevelManager>.Instance.sceneIsTeamMode == true)
            {
                // In team mode the counted places default to 3, and levels 40 and below replace
                // that with the number of snakes. For level 45 with target 1 and current place 2,
                // the ratio is (3 - 2) / (3 - 1) = 0.5.
                float _highestRank = 3;

                if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID <= 40)
                {
                    _highestRank = UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList.Count;
                }

                _progress = (_highestRank - UnitySingletonPersistent<PlayerManager>.Instance.currentTeamTopNumber) * 1.0f / (_highestRank - UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"]);
                if (_progress >= 1)
                {
                    SetToolBarIconComplete(ToolBarIconType.RANK);
                }
                else
                {
                    SetToolBarIconProgress(ToolBarIconType.RANK, _progress);
                    SetToolBarIconText(ToolBarIconType.RANK, UnitySingletonPersistent<PlayerManager>.Instance.currentTeamTopNumber.ToString() + "/" + _highestRank.ToString());
                }
                // The medal sprite is set after either branch, so it follows the current place
                // even while the goal shows as complete. The label shows place over counted
                // places, for example 2/3.
                SetToolBarIconIcon(ToolBarIconType.RANK, UnitySingletonPersistent<PlayerManager>.Instance.currentTeamTopNumber);
            }
            else
            {
                // Outside team mode every snake in the level counts as a place. With 10 snakes,
                // target 3 and current place 6, the ratio is (10 - 6) / (10 - 3) ≈ 0.57; place 3
                // gives 1 and the complete badge.
                float _highestRank = UnitySingletonPersistent<ObjectManager>.Instance.allSnakesList.Count;

                _progress = (_highestRank - UnitySingletonPersistent<PlayerManager>.Instance.currentTopNumber) * 1.0f / (_highestRank - UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPlayerTopNumber"]);
                if (_progress >= 1)
                {
                    SetToolBarIconComplete(ToolBarIconType.RANK);
                }
                else
                {
                    SetToolBarIconProgress(ToolBarIconType.RANK, _progress);
                    SetToolBarIconText(ToolBarIconType.RANK, UnitySingletonPersistent<PlayerManager>.Instance.currentTopNumber.ToString() + "/" + _highestRank.ToString());
                }
                SetToolBarIconIcon(ToolBarIconType.RANK, UnitySingletonPersistent<PlayerManager>.Instance.currentTopNumber);
            }
        }

        // Coin goal, comparing currentCoins with levelPowerUpCoin and pulsing when the count
        // changes.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"] != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.COIN))
            {
                SetToolBarIconActive(ToolBarIconType.COIN, true);
            }

            _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentCoins * 1.0f / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"];
            if (_progress >= 1)
            {
                SetToolBarIconComplete(ToolBarIconType.COIN);
            }
            else
            {
                SetToolBarIconProgress(ToolBarIconType.COIN, _progress);
                SetToolBarIconText(ToolBarIconType.COIN, UnitySingletonPersistent<PlayerManager>.Instance.currentCoins.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpCoin"].ToString());
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentCoins != lastCoin)
                {
                    toolBarIconCoin_TextController.Play("TextScaleEffectLarge", 0, 0);
                }
                lastCoin = UnitySingletonPersistent<PlayerManager>.Instance.currentCoins;
            }
        }

        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpKey"] != -1)
        {
        }

        // Chest goal, comparing currentChests with levelPowerUpChest in the same way.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"] != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.CHEST))
            {
                SetToolBarIconActive(ToolBarIconType.CHEST, true);
            }

            _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentChests * 1.0f / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"];
            if (_progress >= 1)
            {
                SetToolBarIconComplete(ToolBarIconType.CHEST);
            }
            else
            {
                SetToolBarIconProgress(ToolBarIconType.CHEST, _progress);
                SetToolBarIconText(ToolBarIconType.CHEST, UnitySingletonPersistent<PlayerManager>.Instance.currentChests.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpChest"].ToString());
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentChests != lastChests)
                {
                    toolBarIconChest_TextController.Play("TextScaleEffectLarge", 0, 0);
                }
                lastChests = UnitySingletonPersistent<PlayerManager>.Instance.currentChests;
            }
        }

        // Diamond goal, comparing currentDiamonds with levelPowerUpDiamond in the same way.
        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"] != -1)
        {
            if (!GetToolBarIconActive(ToolBarIconType.DIAMOND))
            {
                SetToolBarIconActive(ToolBarIconType.DIAMOND, true);
            }

            _progress = UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds * 1.0f / UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"];
            if (_progress >= 1)
            {
                SetToolBarIconComplete(ToolBarIconType.DIAMOND);
            }
            else
            {
                SetToolBarIconProgress(ToolBarIconType.DIAMOND, _progress);
                SetToolBarIconText(ToolBarIconType.DIAMOND, UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds.ToString() + "/" + UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpDiamond"].ToString());
                if (UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds != lastDiamonds)
                {
                    toolBarIconDiamond_TextController.Play("TextScaleEffectLarge", 0, 0);
                }
                lastDiamonds = UnitySingletonPersistent<PlayerManager>.Instance.currentDiamonds;
            }
        }

        if (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessDict["levelPowerUpColorDiamond"] != -1)
        {
        }
    }

    /// <summary>
    /// Reads activeSelf of the icon root, which is its own active flag, so it reports true even
    /// while a parent such as the toolbar dialog is hidden. Any value outside the eight listed
    /// types returns false.
    /// </summary>
    public bool GetToolBarIconActive(ToolBarIconType _tbIconType)
    {
        bool _result = false;
        switch (_tbIconType)
        {
            case ToolBarIconType.CLOCK:
                _result = toolBarClock.gameObject.activeSelf;
                break;
            case ToolBarIconType.LENGTH:
                _result = toolBarLength.gameObject.activeSelf;
                break;
            case ToolBarIconType.COIN:
                _result = toolBarCoin.gameObject.activeSelf;
                break;
            case ToolBarIconType.KILLED:
                _result = toolBarKilled.gameObject.activeSelf;
                break;
            case ToolBarIconType.CHEST:
                _result = toolBarChest.gameObject.activeSelf;
                break;
            case ToolBarIconType.RANK:
                _result = toolBarRank.gameObject.activeSelf;
                break;
            case ToolBarIconType.DIAMOND:
                _result = toolBarDiamond.gameObject.activeSelf;
                break;
            case ToolBarIconType.BOSS:
                _result = toolBarBoss.gameObject.activeSelf;
                break;
            default:
                break;
        }
        return _result;
    }

    /// <summary>
    /// Switches one icon root on or off; a type outside the eight listed is ignored without error.
    /// </summary>
    public void SetToolBarIconActive(ToolBarIconType _tbIconType, bool _active)
    {
        switch (_tbIconType)
        {
            case ToolBarIconType.CLOCK:
                toolBarClock.SetActive(_active);
                break;
            case ToolBarIconType.LENGTH:
                toolBarLength.SetActive(_active);
                break;
            case ToolBarIconType.COIN:
                toolBarCoin.SetActive(_active);
                break;
            case ToolBarIconType.KILLED:
                toolBarKilled.SetActive(_active);
                break;
            case ToolBarIconType.CHEST:
                toolBarChest.SetActive(_active);
                break;
            case ToolBarIconType.RANK:
                toolBarRank.SetActive(_active);
                break;
            case ToolBarIconType.DIAMOND:
                toolBarDiamond.SetActive(_active);
                break;
            case ToolBarIconType.BOSS:
                toolBarBoss.SetActive(_active);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Puts one icon into its complete look: the fill and count are hidden and the badge shown. It
    /// stays that way until SetToolBarIconProgress or SetToolBarIconText is called for the same
    /// icon, since each of those hides the badge again.
    /// </summary>
    public void SetToolBarIconComplete(ToolBarIconType _tbIconType)
    {
        switch (_tbIconType)
        {
            case ToolBarIconType.CLOCK:
                toolBarIconClock_Progress.gameObject.SetActive(false);
                toolBarIconClock_Text.gameObject.SetActive(false);
                toolBarIconClock_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.LENGTH:
                toolBarIconLength_Progress.gameObject.SetActive(false);
                toolBarIconLength_Text.gameObject.SetActive(false);
                toolBarIconLength_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.COIN:
                toolBarIconCoin_Progress.gameObject.SetActive(false);
                toolBarIconCoin_Text.gameObject.SetActive(false);
                toolBarIconCoin_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.KILLED:
                toolBarIconKilled_Progress.gameObject.SetActive(false);
                toolBarIconKilled_Text.gameObject.SetActive(false);
                toolBarIconKilled_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.CHEST:
                toolBarIconChest_Progress.gameObject.SetActive(false);
                toolBarIconChest_Text.gameObject.SetActive(false);
                toolBarIconChest_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.RANK:
                toolBarIconRank_Progress.gameObject.SetActive(false);
                toolBarIconRank_Text.gameObject.SetActive(false);
                toolBarIconRank_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.DIAMOND:
                toolBarIconDiamond_Progress.gameObject.SetActive(false);
                toolBarIconDiamond_Text.gameObject.SetActive(false);
                toolBarIconDiamond_Complete.gameObject.SetActive(true);
                break;
            case ToolBarIconType.BOSS:
                toolBarIconBoss_Progress.gameObject.SetActive(false);
                toolBarIconBoss_Text.gameObject.SetActive(false);
                toolBarIconBoss_Complete.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Shows the fill for one icon with fillAmount set to _ratio and hides the complete badge. It
    /// leaves the text alone, so RefreshStatusBar follows it with SetToolBarIconText. The clock
    /// passes a draining ratio and the other goals a rising one.
    /// </summary>
    public void SetToolBarIconProgress(ToolBarIconType _tbIconType, float _ratio)
    {
        switch (_tbIconType)
        {
            case ToolBarIconType.CLOCK:
                toolBarIconClock_Progress.gameObject.SetActive(true);
                toolBarIconClock_Progress.fillAmount = _ratio;
                toolBarIconClock_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.LENGTH:
                toolBarIconLength_Progress.gameObject.SetActive(true);
                toolBarIconLength_Progress.fillAmount = _ratio;
                toolBarIconLength_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.COIN:
                toolBarIconCoin_Progress.gameObject.SetActive(true);
                toolBarIconCoin_Progress.fillAmount = _ratio;
                toolBarIconCoin_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.KILLED:
                toolBarIconKilled_Progress.gameObject.SetActive(true);
                toolBarIconKilled_Progress.fillAmount = _ratio;
                toolBarIconKilled_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.CHEST:
                toolBarIconChest_Progress.gameObject.SetActive(true);
                toolBarIconChest_Progress.fillAmount = _ratio;
                toolBarIconChest_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.RANK:
                toolBarIconRank_Progress.gameObject.SetActive(true);
                toolBarIconRank_Progress.fillAmount = _ratio;
                toolBarIconRank_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.DIAMOND:
                toolBarIconDiamond_Progress.gameObject.SetActive(true);
                toolBarIconDiamond_Progress.fillAmount = _ratio;
                toolBarIconDiamond_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.BOSS:
                toolBarIconBoss_Progress.gameObject.SetActive(true);
                toolBarIconBoss_Progress.fillAmount = _ratio;
                toolBarIconBoss_Complete.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows and sets the count text for one icon and hides its badge. It does not touch the fill,
    /// so an icon needs both this and SetToolBarIconProgress to be fully in its in-progress look.
    /// </summary>
    public void SetToolBarIconText(ToolBarIconType _tbIconType, string _text)
    {
        switch (_tbIconType)
        {
            case ToolBarIconType.CLOCK:
                toolBarIconClock_Text.gameObject.SetActive(true);
                toolBarIconClock_Text.text = _text;
                toolBarIconClock_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.LENGTH:
                toolBarIconLength_Text.gameObject.SetActive(true);
                toolBarIconLength_Text.text = _text;
                toolBarIconLength_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.COIN:
                toolBarIconCoin_Text.gameObject.SetActive(true);
                toolBarIconCoin_Text.text = _text;
                toolBarIconCoin_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.KILLED:
                toolBarIconKilled_Text.gameObject.SetActive(true);
                toolBarIconKilled_Text.text = _text;
                toolBarIconKilled_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.CHEST:
                toolBarIconChest_Text.gameObject.SetActive(true);
                toolBarIconChest_Text.text = _text;
                toolBarIconChest_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.RANK:
                toolBarIconRank_Text.gameObject.SetActive(true);
                toolBarIconRank_Text.text = _text;
                toolBarIconRank_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.DIAMOND:
                toolBarIconDiamond_Text.gameObject.SetActive(true);
                toolBarIconDiamond_Text.text = _text;
                toolBarIconDiamond_Complete.gameObject.SetActive(false);
                break;
            case ToolBarIconType.BOSS:
                toolBarIconBoss_Text.gameObject.SetActive(true);
                toolBarIconBoss_Text.text = _text;
                toolBarIconBoss_Complete.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only the rank icon has a picture that depends on a value. Places 1, 2 and 3 get their own
    /// sprites, and every other number, including 0 and negatives, gets rankGreater3. Other icon
    /// types are ignored.
    /// </summary>
    public void SetToolBarIconIcon(ToolBarIconType _tbIconType, int _rank)
    {
        if (_tbIconType == ToolBarIconType.RANK)
        {
            if (_rank == 1)
            {
                toolBarIconRank_Icon.sprite = rank1;
            }
            else if (_rank == 2)
            {
                toolBarIconRank_Icon.sprite = rank2;
            }
            else if (_rank == 3)
            {
                toolBarIconRank_Icon.sprite = rank3;
            }
            else
            {
                toolBarIconRank_Icon.sprite = rankGreater3;
            }
        }
    }
    
    /// <summary>
    /// Formats seconds as minutes:seconds without zero padding, truncating both parts. For 125.7,
    /// the minutes are 2 and 125.7 % 60 = 5.7 truncates to 5, giving "2:5". The result is built in
    /// the shared strTemp buffer.
    /// </summary>
    public string SecondsToMin(float _seconds)
    {
        strTemp.Length = 0;
        int _min = (int)(_seconds / 60f);
        int _sec = (int)(_seconds % 60f);
        strTemp.AppendFormat("{0}:{1}", _min, _sec);
        return strTemp.ToString();
    }

    /// <summary>
    /// Integer version, the one RefreshStatusBar uses: 125 gives "2:5". C# gives % the sign of the
    /// dividend, so -5 gives 0 minutes and -5 seconds and reads "0:-5".
    /// </summary>
    public string SecondsToMin(int _seconds)
    {
        strTemp.Length = 0;
        int _min = _seconds / 60;
        int _sec = _seconds % 60;
        strTemp.AppendFormat("{0}:{1}", _min, _sec);
        return strTemp.ToString();
    }

    /// <summary>
    /// Opens the level message dialog and sizes it to its text. It resets the ObjectManager pool,
    /// shows the background and the dialog, leaves the snake as the only visible avatar, and starts
    /// the dialog at a hundredth of its scale. It then writes the text, measures it, stretches the
    /// panels to fit, activates the caller's timer and plays the slide sound.
    /// </summary>
    public void ShowMessageDialog(ref TimedTask2 _timer, string _text)
    {
        UnitySingletonPersistent<ObjectManager>.Instance.ResetObjectPool();

        UnitySingletonPersistent<UIManager>.Instance.uiBackground.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.SetActive(true);

        //默认是蛇头
        UnitySingletonPersistent<UIManager>.Instance.AvatarSnake.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarLength.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarMagnet.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarTimer.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarEmiter.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarEgg.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarLollipop.gameObject.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.AvatarBoss.gameObject.SetActive(false);
        // Hiding all eight avatars first leaves the snake as the only visible one, whatever an
        // earlier call switched on.
        UnitySingletonPersistent<UIManager>.Instance.AvatarSnake.gameObject.SetActive(true);

        // x and y shrink to 0.01 while z stays at 1; this method does not scale the dialog back
        // up.
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale = new Vector3(0.01f, 0.01f, 1f);

        UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.text = _text;

        RectTransform _messageBackgroundRectTransform = UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.GetComponent<RectTransform>();
        RectTransform _messageBackgroundMiddleRectTransform = UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.Find("BackgroundMiddle").GetComponent<RectTransform>();

        //强制更新字体
        UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.ForceMeshUpdate();
        // The text was only just assigned, and TextMeshPro rebuilds its mesh later in the frame.
        // Without the forced update, renderedHeight would still describe the previous message.
        float _height = UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.renderedHeight;

        // Short messages are laid out as if they were 100 units tall, so the dialog never shrinks
        // below that size.
        if (_height < 100)
			{
            _height = 100;
        }

        // Layout from the measured height h: the whole dialog is 331 + h tall, the middle panel is
        // centred at -131 - h/2 with height h + 8, and the text box is h tall. For h = 160 that
        // gives 491, -211, 168 and 160. Any text under 100 gives 431, -181, 108 and 100.
        _messageBackgroundRectTransform.sizeDelta = new Vector2(_messageBackgroundRectTransform.sizeDelta.x, 331 + _height);
        _messageBackgroundMiddleRectTransform.anchoredPosition = new Vector3(0, -131 - (_height / 2), 0);
        _messageBackgroundMiddleRectTransform.sizeDelta = new Vector2(_messageBackgroundMiddleRectTransform.sizeDelta.x, _height + 8);
        UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.rectTransform.sizeDelta = new Vector2(UnitySingletonPersistent<UIManager>.Instance.LevelMessage_MessageText.rectTransform.sizeDelta.x, _height);

        // The timer is activated only after the layout is done. Because of ref, the call acts on
        // the caller's own variable, not on a copy.
        _timer.SetActive(true);

        // The slide sound plays last, after the dialog is fully set up.
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogSlide();
    }

    /// <summary>
    /// Clears the highlight on every row of the player list, hidden rows included. Each row
    /// background becomes fully transparent white and each label goes back to the brown (94, 51,
    /// 47). Every row must have an Image and a child named Text.
    /// </summary>
    public void ResetListBoxColor()
    {
        Transform _content = dialogCreatePlayer.transform.Find("CreatePlayer_ScrollView/Viewport/Content");
        foreach (Transform _child in _content)
        {
            Image _childImage = _child.GetComponent<Image>();
            Text _childText = _child.Find("Text").GetComponent<Text>();
            _childImage.color = new Color(1, 1, 1, 0);
            _childText.color = new Color32(94, 51, 47, 0xFF);
        }
    }
    
    /// <summary>
    /// Selects the first visible row whose trimmed label equals _text exactly, including case, and
    /// stops there. Hidden rows are skipped, and if nothing matches, nothing happens.
    /// </summary>
    public void ListBoxSelect(string _text)
    {
        Transform _content = dialogCreatePlayer.transform.Find("CreatePlayer_ScrollView/Viewport/Content");
        foreach (Transform _child in _content)
        {
            if (!_child.gameObject.activeSelf)
            {
                continue;
            }

            Text _childText = _child.Find("Text").GetComponent<Text>();

            // Trim removes leading and trailing spaces from the label only; _text is compared
            // exactly as given.
            if (_childText.text.Trim() == _text)
            {
                _child.GetComponent<ListItem>().Select();
                break;
            }
        }
    }

    public void ListBoxDeleteItem(string _text)
    {
        Transform _item = null;
        Transform _content = dialogCreatePlayer.transform.Find("CreatePlayer_ScrollView/Viewport/Content");
        foreach (Transform _child in _content)
        {
            Text _childText = _child.Find("Text").GetComponent<Text>();

            if (_childText.text.Trim().ToLower() == _text)
            {
                _item = _child;
                break;
            }
        }

        if (_item != null)
        {
        }
    }

    /// <summary>
    /// Sets fonts, styles and outline materials for the current language. The toolbar counters are
    /// set first, the same way for every language. Then one of three separate language blocks runs,
    /// since ConfigManager.Language holds a single value; any other language leaves earlier fonts
    /// in place. Outline colour follows the button: brown on the main menu, blue for New and pause
    /// Options, yellow for Delete and pause Help, red for Cancel, No, Prev, Next and the
    /// menu-return buttons, and green for the other OK-type buttons.
    /// </summary>
    public void ChangeFont()
    {

		// RefreshStatusBar writes only digits, slashes and colons into the toolbar counters, so
		// one English font and the toolbar outline serve every language.
		toolBarIconClock_Text.font = EnglishFredokaOne_None;
        toolBarIconLength_Text.font = EnglishFredokaOne_None;
		toolBarIconCoin_Text.font = EnglishFredokaOne_None;
		toolBarIconKilled_Text.font = EnglishFredokaOne_None;
		toolBarIconChest_Text.font = EnglishFredokaOne_None;
		toolBarIconRank_Text.font = EnglishFredokaOne_None;
		toolBarIconDiamond_Text.font = EnglishFredokaOne_None;
		toolBarIconBoss_Text.font = EnglishFredokaOne_None;

		toolBarIconClock_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
        toolBarIconLength_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
		toolBarIconCoin_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
		toolBarIconKilled_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
		toolBarIconChest_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
		toolBarIconRank_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
		toolBarIconDiamond_Text.fontSharedMaterial = fontEnglishOutlineToolBar;
		toolBarIconBoss_Text.fontSharedMaterial = fontEnglishOutlineToolBar;

		// Simplified Chinese. Legacy Text widgets get ChineseYaHei, and the dialog titles are made
		// bold with FontStyle.Bold. TextMeshPro widgets get ChineseYaHei_None, and the buttons are
		// made bold with FontStyles.Bold, TextMeshPro's own style flags.
		if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
			{
			MainMenu_ChangePlayerText.font = ChineseYaHei;
            ToolBar_LevelText.font = ChineseYaHei;
            LevelHintBarText.font = ChineseYaHei;
            LevelHintBarText.fontStyle = FontStyle.Bold;
            CreatePlayer_TitleText.font = ChineseYaHei;
            CreatePlayer_TitleText.fontStyle = FontStyle.Bold;
            EnterName_TitleText.font = ChineseYaHei;
            EnterName_TitleText.fontStyle = FontStyle.Bold;
            EnterName_CharacterLimitText.font = ChineseYaHei;
            PopMenu_TitleText.font = ChineseYaHei;
            PopMenu_TitleText.fontStyle = FontStyle.Bold;
            Options_TitleText.font = ChineseYaHei;
            Options_TitleText.fontStyle = FontStyle.Bold;
            Options_MusicText.font = ChineseYaHei;
            Options_SoundText.font = ChineseYaHei;
            Options_FullScreenText.font = ChineseYaHei;
            Help_TitleText.font = ChineseYaHei;
            Help_TitleText.fontStyle = FontStyle.Bold;
            Confirm_TitleText.font = ChineseYaHei;
            Confirm_TitleText.fontStyle = FontStyle.Bold;
            Credits_TitleText.font = ChineseYaHei;
            Credits_TitleText.fontStyle = FontStyle.Bold;
            Credits_MessageText.font = ChineseYaHei;
            Retry_TitleText.font = ChineseYaHei;
            Retry_TitleText.fontStyle = FontStyle.Bold;
            Score_TitleText.font = ChineseYaHei;
            Score_TitleText.fontStyle = FontStyle.Bold;
            LevelMessage_TitleText.font = ChineseYaHei;
            LevelMessage_TitleText.fontStyle = FontStyle.Bold;
            // Tooltip, help pages and dialog message bodies are TextMeshPro, so they take the font
            // asset rather than the legacy Font.
            MainMenu_ToolTipText.font = ChineseYaHei_None;
            Help_Block1Text.font = ChineseYaHei_None;
            Help_Block2Text.font = ChineseYaHei_None;
            Help_Block3Text.font = ChineseYaHei_None;
            Help_Block4Text.font = ChineseYaHei_None;
            Help_Page2Text1.font = ChineseYaHei_None;
            Help_Page2Text2.font = ChineseYaHei_None;
            Help_Page2Text3.font = ChineseYaHei_None;
            Help_Page2Text4.font = ChineseYaHei_None;
            Help_Page2Text5.font = ChineseYaHei_None;
            Help_Page2Text6.font = ChineseYaHei_None;
            Help_Page2Text7.font = ChineseYaHei_None;
            Help_Page2Text8.font = ChineseYaHei_None;
            Help_Page3Text1.font = ChineseYaHei_None;
            Help_Page3Text2.font = ChineseYaHei_None;
            Help_Page3Text3.font = ChineseYaHei_None;
            Help_Page3Text4.font = ChineseYaHei_None;
            Help_Page3Text5.font = ChineseYaHei_None;
            Help_Page3Text6.font = ChineseYaHei_None;
            Help_Page3Text7.font = ChineseYaHei_None;
            Help_Page3Text8.font = ChineseYaHei_None;
            Confirm_MessageText.font = ChineseYaHei_None;
            Retry_MessageText.font = ChineseYaHei_None;
            LevelMessage_MessageText.font = ChineseYaHei_None;
            CreatePlayer_ButtonNewText.font = ChineseYaHei_None;
            CreatePlayer_ButtonNewText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonOptionsText.font = ChineseYaHei_None;
            PopMenu_ButtonOptionsText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonPlayText.font = ChineseYaHei_None;
            MainMenu_ButtonPlayText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonTeamModeText.font = ChineseYaHei_None;
            MainMenu_ButtonTeamModeText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonMiniGameText.font = ChineseYaHei_None;
            MainMenu_ButtonMiniGameText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonOptionsText.font = ChineseYaHei_None;
            MainMenu_ButtonOptionsText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonHelpText.font = ChineseYaHei_None;
            MainMenu_ButtonHelpText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonQuitText.font = ChineseYaHei_None;
            MainMenu_ButtonQuitText.fontStyle = FontStyles.Bold;
            ToolBar_ButtonMenuText.font = ChineseYaHei_None;
            ToolBar_ButtonMenuText.fontStyle = FontStyles.Bold;
            CreatePlayer_ButtonOkText.font = ChineseYaHei_None;
            CreatePlayer_ButtonOkText.fontStyle = FontStyles.Bold;
            EnterName_ButtonOkText.font = ChineseYaHei_None;
            EnterName_ButtonOkText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonResumeText.font = ChineseYaHei_None;
            PopMenu_ButtonResumeText.fontStyle = FontStyles.Bold;
            Options_ButtonOkText.font = ChineseYaHei_None;
            Options_ButtonOkText.fontStyle = FontStyles.Bold;
            Help_ButtonOkText.font = ChineseYaHei_None;
            Help_ButtonOkText.fontStyle = FontStyles.Bold;
            Confirm_ButtonYesText.font = ChineseYaHei_None;
            Confirm_ButtonYesText.fontStyle = FontStyles.Bold;
            Credits_ButtonOkText.font = ChineseYaHei_None;
            Credits_ButtonOkText.fontStyle = FontStyles.Bold;
            Retry_ButtonRetryText.font = ChineseYaHei_None;
            Retry_ButtonRetryText.fontStyle = FontStyles.Bold;
            Score_ButtonNextText.font = ChineseYaHei_None;
            Score_ButtonNextText.fontStyle = FontStyles.Bold;
            LevelMessage_ButtonOkText.font = ChineseYaHei_None;
            LevelMessage_ButtonOkText.fontStyle = FontStyles.Bold;
            CreatePlayer_ButtonCancelText.font = ChineseYaHei_None;
            CreatePlayer_ButtonCancelText.fontStyle = FontStyles.Bold;
            EnterName_ButtonCancelText.font = ChineseYaHei_None;
            EnterName_ButtonCancelText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonMainMenuText.font = ChineseYaHei_None;
            PopMenu_ButtonMainMenuText.fontStyle = FontStyles.Bold;
            Help_ButtonPrevText.font = ChineseYaHei_None;
            Help_ButtonPrevText.fontStyle = FontStyles.Bold;
            Help_ButtonNextText.font = ChineseYaHei_None;
            Help_ButtonNextText.fontStyle = FontStyles.Bold;
            Confirm_ButtonNoText.font = ChineseYaHei_None;
            Confirm_ButtonNoText.fontStyle = FontStyles.Bold;
            Score_ButtonMenuText.font = ChineseYaHei_None;
            Score_ButtonMenuText.fontStyle = FontStyles.Bold;
            CreatePlayer_ButtonDeleteText.font = ChineseYaHei_None;
            CreatePlayer_ButtonDeleteText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonHelpText.font = ChineseYaHei_None;
            PopMenu_ButtonHelpText.fontStyle = FontStyles.Bold;

            // Each button's outline comes from the Chinese material set, which matches the
            // ChineseYaHei_None asset just assigned.
            CreatePlayer_ButtonNewText.fontSharedMaterial = fontChineseOutlineBlue;
            PopMenu_ButtonOptionsText.fontSharedMaterial = fontChineseOutlineBlue;
            MainMenu_ButtonPlayText.fontSharedMaterial = fontChineseOutlineBrown;
            MainMenu_ButtonTeamModeText.fontSharedMaterial = fontChineseOutlineBrown;
            MainMenu_ButtonMiniGameText.fontSharedMaterial = fontChineseOutlineBrown;
            MainMenu_ButtonOptionsText.fontSharedMaterial = fontChineseOutlineBrown;
            MainMenu_ButtonHelpText.fontSharedMaterial = fontChineseOutlineBrown;
            MainMenu_ButtonQuitText.fontSharedMaterial = fontChineseOutlineBrown;
            ToolBar_ButtonMenuText.fontSharedMaterial = fontChineseOutlineGreen;
            CreatePlayer_ButtonOkText.fontSharedMaterial = fontChineseOutlineGreen;
            EnterName_ButtonOkText.fontSharedMaterial = fontChineseOutlineGreen;
            PopMenu_ButtonResumeText.fontSharedMaterial = fontChineseOutlineGreen;
            Options_ButtonOkText.fontSharedMaterial = fontChineseOutlineGreen;
            Help_ButtonOkText.fontSharedMaterial = fontChineseOutlineGreen;
            Confirm_ButtonYesText.fontSharedMaterial = fontChineseOutlineGreen;
            Credits_ButtonOkText.fontSharedMaterial = fontChineseOutlineGreen;
            Retry_ButtonRetryText.fontSharedMaterial = fontChineseOutlineGreen;
            Score_ButtonNextText.fontSharedMaterial = fontChineseOutlineGreen;
            LevelMessage_ButtonOkText.fontSharedMaterial = fontChineseOutlineGreen;
            CreatePlayer_ButtonCancelText.fontSharedMaterial = fontChineseOutlineRed;
            EnterName_ButtonCancelText.fontSharedMaterial = fontChineseOutlineRed;
            PopMenu_ButtonMainMenuText.fontSharedMaterial = fontChineseOutlineRed;
            Help_ButtonPrevText.fontSharedMaterial = fontChineseOutlineRed;
            Help_ButtonNextText.fontSharedMaterial = fontChineseOutlineRed;
            Confirm_ButtonNoText.fontSharedMaterial = fontChineseOutlineRed;
            Score_ButtonMenuText.fontSharedMaterial = fontChineseOutlineRed;
            CreatePlayer_ButtonDeleteText.fontSharedMaterial = fontChineseOutlineYellow;
            PopMenu_ButtonHelpText.fontSharedMaterial = fontChineseOutlineYellow;
        }
        // Traditional Chinese makes the same assignments with the MingLiu fonts and materials,
        // except that the legacy title texts are not made bold.
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
        {
            MainMenu_ChangePlayerText.font = TraditionalChineseMingLiu;
            ToolBar_LevelText.font = TraditionalChineseMingLiu;
            LevelHintBarText.font = TraditionalChineseMingLiu;
            CreatePlayer_TitleText.font = TraditionalChineseMingLiu;
            EnterName_TitleText.font = TraditionalChineseMingLiu;
            EnterName_CharacterLimitText.font = TraditionalChineseMingLiu;
            PopMenu_TitleText.font = TraditionalChineseMingLiu;
            Options_TitleText.font = TraditionalChineseMingLiu;
            Options_MusicText.font = TraditionalChineseMingLiu;
            Options_SoundText.font = TraditionalChineseMingLiu;
            Options_FullScreenText.font = TraditionalChineseMingLiu;
            Help_TitleText.font = TraditionalChineseMingLiu;
            Confirm_TitleText.font = TraditionalChineseMingLiu;
            Credits_TitleText.font = TraditionalChineseMingLiu;
            Credits_MessageText.font = TraditionalChineseMingLiu;
            Retry_TitleText.font = TraditionalChineseMingLiu;
            Score_TitleText.font = TraditionalChineseMingLiu;
            LevelMessage_TitleText.font = TraditionalChineseMingLiu;
            MainMenu_ToolTipText.font = TraditionalChineseMingLiu_None;
            Help_Block1Text.font = TraditionalChineseMingLiu_None;
            Help_Block2Text.font = TraditionalChineseMingLiu_None;
            Help_Block3Text.font = TraditionalChineseMingLiu_None;
            Help_Block4Text.font = TraditionalChineseMingLiu_None;
            Help_Page2Text1.font = TraditionalChineseMingLiu_None;
            Help_Page2Text2.font = TraditionalChineseMingLiu_None;
            Help_Page2Text3.font = TraditionalChineseMingLiu_None;
            Help_Page2Text4.font = TraditionalChineseMingLiu_None;
            Help_Page2Text5.font = TraditionalChineseMingLiu_None;
            Help_Page2Text6.font = TraditionalChineseMingLiu_None;
            Help_Page2Text7.font = TraditionalChineseMingLiu_None;
            Help_Page2Text8.font = TraditionalChineseMingLiu_None;
            Help_Page3Text1.font = TraditionalChineseMingLiu_None;
            Help_Page3Text2.font = TraditionalChineseMingLiu_None;
            Help_Page3Text3.font = TraditionalChineseMingLiu_None;
            Help_Page3Text4.font = TraditionalChineseMingLiu_None;
            Help_Page3Text5.font = TraditionalChineseMingLiu_None;
            Help_Page3Text6.font = TraditionalChineseMingLiu_None;
            Help_Page3Text7.font = TraditionalChineseMingLiu_None;
            Help_Page3Text8.font = TraditionalChineseMingLiu_None;
            Confirm_MessageText.font = TraditionalChineseMingLiu_None;
            Retry_MessageText.font = TraditionalChineseMingLiu_None;
            LevelMessage_MessageText.font = TraditionalChineseMingLiu_None;
            CreatePlayer_ButtonNewText.font = TraditionalChineseMingLiu_None;
            CreatePlayer_ButtonNewText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonOptionsText.font = TraditionalChineseMingLiu_None;
            PopMenu_ButtonOptionsText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonPlayText.font = TraditionalChineseMingLiu_None;
            MainMenu_ButtonPlayText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonTeamModeText.font = TraditionalChineseMingLiu_None;
            MainMenu_ButtonTeamModeText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonMiniGameText.font = TraditionalChineseMingLiu_None;
            MainMenu_ButtonMiniGameText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonOptionsText.font = TraditionalChineseMingLiu_None;
            MainMenu_ButtonOptionsText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonHelpText.font = TraditionalChineseMingLiu_None;
            MainMenu_ButtonHelpText.fontStyle = FontStyles.Bold;
            MainMenu_ButtonQuitText.font = TraditionalChineseMingLiu_None;
            MainMenu_ButtonQuitText.fontStyle = FontStyles.Bold;
            ToolBar_ButtonMenuText.font = TraditionalChineseMingLiu_None;
            ToolBar_ButtonMenuText.fontStyle = FontStyles.Bold;
            CreatePlayer_ButtonOkText.font = TraditionalChineseMingLiu_None;
            CreatePlayer_ButtonOkText.fontStyle = FontStyles.Bold;
            EnterName_ButtonOkText.font = TraditionalChineseMingLiu_None;
            EnterName_ButtonOkText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonResumeText.font = TraditionalChineseMingLiu_None;
            PopMenu_ButtonResumeText.fontStyle = FontStyles.Bold;
            Options_ButtonOkText.font = TraditionalChineseMingLiu_None;
            Options_ButtonOkText.fontStyle = FontStyles.Bold;
            Help_ButtonOkText.font = TraditionalChineseMingLiu_None;
            Help_ButtonOkText.fontStyle = FontStyles.Bold;
            Confirm_ButtonYesText.font = TraditionalChineseMingLiu_None;
            Confirm_ButtonYesText.fontStyle = FontStyles.Bold;
            Credits_ButtonOkText.font = TraditionalChineseMingLiu_None;
            Credits_ButtonOkText.fontStyle = FontStyles.Bold;
            Retry_ButtonRetryText.font = TraditionalChineseMingLiu_None;
            Retry_ButtonRetryText.fontStyle = FontStyles.Bold;
            Score_ButtonNextText.font = TraditionalChineseMingLiu_None;
            Score_ButtonNextText.fontStyle = FontStyles.Bold;
            LevelMessage_ButtonOkText.font = TraditionalChineseMingLiu_None;
            LevelMessage_ButtonOkText.fontStyle = FontStyles.Bold;
            CreatePlayer_ButtonCancelText.font = TraditionalChineseMingLiu_None;
            CreatePlayer_ButtonCancelText.fontStyle = FontStyles.Bold;
            EnterName_ButtonCancelText.font = TraditionalChineseMingLiu_None;
            EnterName_ButtonCancelText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonMainMenuText.font = TraditionalChineseMingLiu_None;
            PopMenu_ButtonMainMenuText.fontStyle = FontStyles.Bold;
            Help_ButtonPrevText.font = TraditionalChineseMingLiu_None;
            Help_ButtonPrevText.fontStyle = FontStyles.Bold;
            Help_ButtonNextText.font = TraditionalChineseMingLiu_None;
            Help_ButtonNextText.fontStyle = FontStyles.Bold;
            Confirm_ButtonNoText.font = TraditionalChineseMingLiu_None;
            Confirm_ButtonNoText.fontStyle = FontStyles.Bold;
            Score_ButtonMenuText.font = TraditionalChineseMingLiu_None;
            Score_ButtonMenuText.fontStyle = FontStyles.Bold;
            CreatePlayer_ButtonDeleteText.font = TraditionalChineseMingLiu_None;
            CreatePlayer_ButtonDeleteText.fontStyle = FontStyles.Bold;
            PopMenu_ButtonHelpText.font = TraditionalChineseMingLiu_None;
            PopMenu_ButtonHelpText.fontStyle = FontStyles.Bold;

            CreatePlayer_ButtonNewText.fontSharedMaterial = fontTraditionalChineseOutlineBlue;
            PopMenu_ButtonOptionsText.fontSharedMaterial = fontTraditionalChineseOutlineBlue;
            MainMenu_ButtonPlayText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            MainMenu_ButtonTeamModeText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            MainMenu_ButtonMiniGameText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            MainMenu_ButtonOptionsText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            MainMenu_ButtonHelpText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            MainMenu_ButtonQuitText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            ToolBar_ButtonMenuText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            CreatePlayer_ButtonOkText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            EnterName_ButtonOkText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            PopMenu_ButtonResumeText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            Options_ButtonOkText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            Help_ButtonOkText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            Confirm_ButtonYesText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            Credits_ButtonOkText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            Retry_ButtonRetryText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            Score_ButtonNextText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            LevelMessage_ButtonOkText.fontSharedMaterial = fontTraditionalChineseOutlineGreen;
            CreatePlayer_ButtonCancelText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            EnterName_ButtonCancelText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            PopMenu_ButtonMainMenuText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            Help_ButtonPrevText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            Help_ButtonNextText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            Confirm_ButtonNoText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            Score_ButtonMenuText.fontSharedMaterial = fontTraditionalChineseOutlineRed;
            CreatePlayer_ButtonDeleteText.fontSharedMaterial = fontTraditionalChineseOutlineYellow;
            PopMenu_ButtonHelpText.fontSharedMaterial = fontTraditionalChineseOutlineYellow;
        }
        // English uses EnglishVanilla for the dialog titles and EnglishFredokaOne for the other
        // legacy Text. This block sets no font styles, so a style set by an earlier Chinese block
        // stays as it was. It is also the only block that assigns a font to
        // MainMenu_PlayerCoinsText.
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
        {
            CreatePlayer_TitleText.font = EnglishVanilla;
            EnterName_TitleText.font = EnglishVanilla;
            PopMenu_TitleText.font = EnglishVanilla;
            Options_TitleText.font = EnglishVanilla;
            Help_TitleText.font = EnglishVanilla;
            Confirm_TitleText.font = EnglishVanilla;
            Credits_TitleText.font = EnglishVanilla;
            Retry_TitleText.font = EnglishVanilla;
            Score_TitleText.font = EnglishVanilla;
            LevelMessage_TitleText.font = EnglishVanilla;
            MainMenu_ChangePlayerText.font = EnglishFredokaOne;
            MainMenu_PlayerCoinsText.font = EnglishFredokaOne;
            ToolBar_LevelText.font = EnglishFredokaOne;
            LevelHintBarText.font = EnglishFredokaOne;
            Options_MusicText.font = EnglishFredokaOne;
            Options_SoundText.font = EnglishFredokaOne;
            Options_FullScreenText.font = EnglishFredokaOne;
            Credits_MessageText.font = EnglishFredokaOne;
            EnterName_CharacterLimitText.font = EnglishFredokaOne;
            // TextMeshPro bodies and button labels all share EnglishFredokaOne_None; the button
            // outlines are assigned in pairs right after their fonts.
            MainMenu_ToolTipText.font = EnglishFredokaOne_None;
            Help_Block1Text.font = EnglishFredokaOne_None;
            Help_Block2Text.font = EnglishFredokaOne_None;
            Help_Block3Text.font = EnglishFredokaOne_None;
            Help_Block4Text.font = EnglishFredokaOne_None;
            Help_Page2Text1.font = EnglishFredokaOne_None;
            Help_Page2Text2.font = EnglishFredokaOne_None;
            Help_Page2Text3.font = EnglishFredokaOne_None;
            Help_Page2Text4.font = EnglishFredokaOne_None;
            Help_Page2Text5.font = EnglishFredokaOne_None;
            Help_Page2Text6.font = EnglishFredokaOne_None;
            Help_Page2Text7.font = EnglishFredokaOne_None;
            Help_Page2Text8.font = EnglishFredokaOne_None;
            Help_Page3Text1.font = EnglishFredokaOne_None;
            Help_Page3Text2.font = EnglishFredokaOne_None;
            Help_Page3Text3.font = EnglishFredokaOne_None;
            Help_Page3Text4.font = EnglishFredokaOne_None;
            Help_Page3Text5.font = EnglishFredokaOne_None;
            Help_Page3Text6.font = EnglishFredokaOne_None;
            Help_Page3Text7.font = EnglishFredokaOne_None;
            Help_Page3Text8.font = EnglishFredokaOne_None;
            Confirm_MessageText.font = EnglishFredokaOne_None;
            Retry_MessageText.font = EnglishFredokaOne_None;
            LevelMessage_MessageText.font = EnglishFredokaOne_None;
            CreatePlayer_ButtonNewText.font = EnglishFredokaOne_None;
            PopMenu_ButtonOptionsText.font = EnglishFredokaOne_None;
            CreatePlayer_ButtonNewText.fontSharedMaterial = fontEnglishOutlineBlue;
            PopMenu_ButtonOptionsText.fontSharedMaterial = fontEnglishOutlineBlue;
            MainMenu_ButtonPlayText.font = EnglishFredokaOne_None;
            MainMenu_ButtonTeamModeText.font = EnglishFredokaOne_None;
            MainMenu_ButtonMiniGameText.font = EnglishFredokaOne_None;
            MainMenu_ButtonOptionsText.font = EnglishFredokaOne_None;
            MainMenu_ButtonHelpText.font = EnglishFredokaOne_None;
            MainMenu_ButtonQuitText.font = EnglishFredokaOne_None;
            MainMenu_ButtonPlayText.fontSharedMaterial = fontEnglishOutlineBrown;
            MainMenu_ButtonTeamModeText.fontSharedMaterial = fontEnglishOutlineBrown;
            MainMenu_ButtonMiniGameText.fontSharedMaterial = fontEnglishOutlineBrown;
            MainMenu_ButtonOptionsText.fontSharedMaterial = fontEnglishOutlineBrown;
            MainMenu_ButtonHelpText.fontSharedMaterial = fontEnglishOutlineBrown;
            MainMenu_ButtonQuitText.fontSharedMaterial = fontEnglishOutlineBrown;
            ToolBar_ButtonMenuText.font = EnglishFredokaOne_None;
            CreatePlayer_ButtonOkText.font = EnglishFredokaOne_None;
            EnterName_ButtonOkText.font = EnglishFredokaOne_None;
            PopMenu_ButtonResumeText.font = EnglishFredokaOne_None;
            Options_ButtonOkText.font = EnglishFredokaOne_None;
            Help_ButtonOkText.font = EnglishFredokaOne_None;
            Confirm_ButtonYesText.font = EnglishFredokaOne_None;
            Credits_ButtonOkText.font = EnglishFredokaOne_None;
            Retry_ButtonRetryText.font = EnglishFredokaOne_None;
            Score_ButtonNextText.font = EnglishFredokaOne_None;
            LevelMessage_ButtonOkText.font = EnglishFredokaOne_None;
            ToolBar_ButtonMenuText.fontSharedMaterial = fontEnglishOutlineGreen;
            CreatePlayer_ButtonOkText.fontSharedMaterial = fontEnglishOutlineGreen;
            EnterName_ButtonOkText.fontSharedMaterial = fontEnglishOutlineGreen;
            PopMenu_ButtonResumeText.fontSharedMaterial = fontEnglishOutlineGreen;
            Options_ButtonOkText.fontSharedMaterial = fontEnglishOutlineGreen;
            Help_ButtonOkText.fontSharedMaterial = fontEnglishOutlineGreen;
            Confirm_ButtonYesText.fontSharedMaterial = fontEnglishOutlineGreen;
            Credits_ButtonOkText.fontSharedMaterial = fontEnglishOutlineGreen;
            Retry_ButtonRetryText.fontSharedMaterial = fontEnglishOutlineGreen;
            Score_ButtonNextText.fontSharedMaterial = fontEnglishOutlineGreen;
            LevelMessage_ButtonOkText.fontSharedMaterial = fontEnglishOutlineGreen;
            CreatePlayer_ButtonCancelText.font = EnglishFredokaOne_None;
            EnterName_ButtonCancelText.font = EnglishFredokaOne_None;
            PopMenu_ButtonMainMenuText.font = EnglishFredokaOne_None;
            Help_ButtonPrevText.font = EnglishFredokaOne_None;
            Help_ButtonNextText.font = EnglishFredokaOne_None;
            Confirm_ButtonNoText.font = EnglishFredokaOne_None;
            Score_ButtonMenuText.font = EnglishFredokaOne_None;
            CreatePlayer_ButtonCancelText.fontSharedMaterial = fontEnglishOutlineRed;
            EnterName_ButtonCancelText.fontSharedMaterial = fontEnglishOutlineRed;
            PopMenu_ButtonMainMenuText.fontSharedMaterial = fontEnglishOutlineRed;
            Help_ButtonPrevText.fontSharedMaterial = fontEnglishOutlineRed;
            Help_ButtonNextText.fontSharedMaterial = fontEnglishOutlineRed;
            Confirm_ButtonNoText.fontSharedMaterial = fontEnglishOutlineRed;
            Score_ButtonMenuText.fontSharedMaterial = fontEnglishOutlineRed;
            CreatePlayer_ButtonDeleteText.font = EnglishFredokaOne_None;
            PopMenu_ButtonHelpText.font = EnglishFredokaOne_None;
            CreatePlayer_ButtonDeleteText.fontSharedMaterial = fontEnglishOutlineYellow;
            PopMenu_ButtonHelpText.fontSharedMaterial = fontEnglishOutlineYellow;
        }
    }

    public void ChangeFontSize()
    {
    }

    /// <summary>
    /// Rewrites every localized string from LanguageManager.baseLanguageDict, one dialog at a time.
    /// It changes text only: fonts come from ChangeFont, and the logo is set only in Start.
    /// </summary>
    public void ChangeLanguage()
    {
        ChangeMainMenuLanguage();
        ChangeToolBarLanguage();
        ChangeCreatePlayerLanguage();
        ChangeEnterNameLanguage();
        ChangePopMenuLanguage();
        ChangeOptionsLanguage();
        ChangeHelpLanguage();
        ChangeConfirmLanguage();
        ChangeCreditsLanguage();
        ChangeRetryLanguage();
        ChangeScoreLanguage();
        ChangeLevelMessageLanguage();
    }

    public void ChangeMainMenuLanguage()
    {
        // Two lines joined with Environment.NewLine: the welcome string with the player name, then
        // the change-user prompt. The coin total below is written as a plain number.
        MainMenu_ChangePlayerText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-Welcome"] + " " + UnitySingletonPersistent<PlayerManager>.Instance.playerName + Environment.NewLine + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonChangeUser"];
        MainMenu_PlayerCoinsText.text = UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString();
        MainMenu_ButtonPlayText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonPlay"];
        MainMenu_ButtonTeamModeText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonTeamMode"];
        MainMenu_ButtonMiniGameText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonMiniGame"];
        MainMenu_ButtonOptionsText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonOptions"];
        MainMenu_ButtonHelpText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonHelp"];
        MainMenu_ButtonQuitText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonQuit"];
        // The tooltip starts out empty.
        MainMenu_ToolTipText.text = string.Empty;
    }

    public void ChangeToolBarLanguage()
    {
        // The level label depends on the current level ID, so it is rebuilt through
        // RefreshToolBarLevelText instead of being read from a single key.
        RefreshToolBarLevelText();
        ToolBar_ButtonMenuText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-ButtonMenu"];
        LevelHintBarText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBar-LevelHintBar"];
    }

    public void ChangeCreatePlayerLanguage()
    {
        CreatePlayer_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["CreatePlayer-TitleText"];
        CreatePlayer_ButtonNewText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["CreatePlayer-ButtonNew"];
        CreatePlayer_ButtonDeleteText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["CreatePlayer-ButtonDelete"];
        CreatePlayer_ButtonOkText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["CreatePlayer-ButtonOk"];
        CreatePlayer_ButtonCancelText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["CreatePlayer-ButtonCancel"];
    }

    public void ChangeEnterNameLanguage()
    {
        EnterName_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["EnterName-TitleText"];
        EnterName_ButtonOkText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["EnterName-ButtonOk"];
        EnterName_ButtonCancelText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["EnterName-ButtonCancel"];
        EnterName_CharacterLimitText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["EnterName-CharacterLimit"];
    }

    public void ChangePopMenuLanguage()
    {
        PopMenu_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["PopMenu-TitleText"];
        PopMenu_ButtonResumeText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["PopMenu-ButtonResume"];
        PopMenu_ButtonOptionsText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["PopMenu-ButtonOptions"];
        PopMenu_ButtonHelpText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["PopMenu-ButtonHelp"];
        PopMenu_ButtonMainMenuText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["PopMenu-ButtonMainMenu"];
    }

    public void ChangeOptionsLanguage()
    {
        Options_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Options-TitleText"];
        Options_ButtonOkText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Options-ButtonOk"];
        Options_MusicText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Options-LabelMusic"];
        Options_SoundText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Options-LabelSound"];
        Options_FullScreenText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Options-LabelFullScreen"];
    }

    public void ChangeHelpLanguage()
    {
        Help_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-TitleText"];
        Help_ButtonOkText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-ButtonOk"];
        Help_ButtonPrevText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-ButtonPrev"];
        Help_ButtonNextText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-ButtonNext"];
        Help_Block1Text.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-TextBlock1"];
        Help_Block2Text.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-TextBlock2"];
        Help_Block3Text.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-TextBlock3"];
        Help_Block4Text.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-TextBlock4"];
        Help_Page2Text1.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text1"];
        Help_Page2Text2.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text2"];
        Help_Page2Text3.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text3"];
        Help_Page2Text4.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text4"];
        Help_Page2Text5.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text5"];
        Help_Page2Text6.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text6"];
        Help_Page2Text7.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text7"];
        Help_Page2Text8.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page2Text8"];
        Help_Page3Text1.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text1"];
        Help_Page3Text2.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text2"];
        Help_Page3Text3.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text3"];
        Help_Page3Text4.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text4"];
        Help_Page3Text5.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text5"];
        Help_Page3Text6.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text6"];
        Help_Page3Text7.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text7"];
        Help_Page3Text8.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Help-Page3Text8"];
    }

    public void ChangeConfirmLanguage()
    {
        Confirm_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-TitleText"];
        Confirm_ButtonYesText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-ButtonYes"];
        Confirm_ButtonNoText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-ButtonNo"];
        // This resets the message to Confirm-Message1 even if StartTeamLevel had set
        // Confirm-Message2 through SetConfirmText. A language change while the confirm dialog is
        // open therefore shows the first message.
        Confirm_MessageText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-Message1"];
    }

    public void ChangeCreditsLanguage()
    {
        Credits_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Credits-TitleText"];
        Credits_ButtonOkText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Credits-ButtonOk"];
        // Written raw, so any {{NewLine}} tokens remain until LoadCreditsText runs.
        Credits_MessageText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Credits-Message"];
    }

    public void ChangeRetryLanguage()
    {
        Retry_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Retry-TitleText"];
        Retry_ButtonRetryText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Retry-ButtonRetry"];
        // Random.Range with int arguments excludes the upper bound, so one of Retry-Tips1 to
        // Retry-Tips9 is picked, a new one on each call. The dictionary must hold all nine keys.
        Retry_MessageText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Retry-Tips" + UnityEngine.Random.Range(1, 10).ToString()];
    }

    public void ChangeScoreLanguage()
    {
        Score_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-TitleText"];
        Score_ButtonMenuText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-ButtonMenu"];
        Score_ButtonNextText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Score-ButtonNext"];
    }

    public void ChangeLevelMessageLanguage()
    {
        LevelMessage_TitleText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-TitleText"];
        LevelMessage_ButtonOkText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-ButtonOk"];
        // The message body is left empty here; ShowMessageDialog fills it for each message.
        LevelMessage_MessageText.text = string.Empty;
    }

    /// <summary>
    /// Locks or unlocks the team mode button. Locked means the hover effect off, the disabled
    /// sprite, the locker icon, and a grey label with the language's Disable outline. Unlocked
    /// restores the normal sprite, the brown outline and the orange label (250, 175, 39). Languages
    /// other than the three named fall back to the English materials. ChangeFont always gives this
    /// label the brown outline, so a later ChangeFont call replaces a Disable outline while the
    /// grey colour stays.
    /// </summary>
    public void EnableTeamModeButton(bool _enable)
    {
        if (!_enable)
        {
            // The ButtonHover component must sit on the same object as the button Image.
            ButtonTeamModeImage.GetComponent<ButtonHover>().SetEnable(false);
            ButtonTeamModeImage.sprite = mainMenu_ButtonDisable;
            ButtonTeamModeLocker.gameObject.SetActive(true);
            if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontChineseOutlineDisable;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontEnglishOutlineDisable;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontTraditionalChineseOutlineDisable;
            }
            else
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontEnglishOutlineDisable;
            }
            MainMenu_ButtonTeamModeText.color = new Color32(185, 185, 185, 255);
        }
        else
        {
            ButtonTeamModeImage.GetComponent<ButtonHover>().SetEnable(true);
            ButtonTeamModeImage.sprite = mainMenu_Button;
            ButtonTeamModeLocker.gameObject.SetActive(false);
            if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontChineseOutlineBrown;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontEnglishOutlineBrown;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            }
            else
            {
                MainMenu_ButtonTeamModeText.fontSharedMaterial = fontEnglishOutlineBrown;
            }
            MainMenu_ButtonTeamModeText.color = new Color32(250, 175, 39, 255);
        }
    }

    /// <summary>
    /// The same lock switch for the mini game button, which also shows its Egg image only while
    /// unlocked.
    /// </summary>
    public void EnableMiniGameButton(bool _enable)
    {
        if (!_enable)
        {
            ButtonMiniGameImage.GetComponent<ButtonHover>().SetEnable(false);
            ButtonMiniGameImage.sprite = mainMenu_ButtonDisable;
            ButtonMiniGameLocker.gameObject.SetActive(true);
            ButtonMiniGameEgg.gameObject.SetActive(false);
            if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontChineseOutlineDisable;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontEnglishOutlineDisable;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontTraditionalChineseOutlineDisable;
            }
            else
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontEnglishOutlineDisable;
            }
            MainMenu_ButtonMiniGameText.color = new Color32(185, 185, 185, 255);
        }
        else
        {
            ButtonMiniGameImage.GetComponent<ButtonHover>().SetEnable(true);
            ButtonMiniGameImage.sprite = mainMenu_Button;
            ButtonMiniGameLocker.gameObject.SetActive(false);
            ButtonMiniGameEgg.gameObject.SetActive(true);
            if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontChineseOutlineBrown;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontEnglishOutlineBrown;
            }
            else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontTraditionalChineseOutlineBrown;
            }
            else
            {
                MainMenu_ButtonMiniGameText.fontSharedMaterial = fontEnglishOutlineBrown;
            }
            MainMenu_ButtonMiniGameText.color = new Color32(250, 175, 39, 255);
        }
    }

    /// <summary>
    /// Shows or hides the mini game button by moving the menu column and the buttons below it, one
    /// 70-unit slot at a time. Hiding moves the column down 70 (from -30 to -100) and each lower
    /// button up one slot, so Options ends at -100 + 260 = 160, the same height as -30 + 190 when
    /// shown. Help and Exit likewise keep their height, while the unmoved Play and Team Mode
    /// buttons drop 70 and close the gap.
    /// </summary>
    public void ShowMiniGameButton(bool _visible)
    {
        RectTransform rectTransformMenuFramework = dialogMainMenu.transform.Find("MenuFramework").GetComponent<RectTransform>();
        RectTransform rectTransformMainMenu_BtnMiniGame = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnMiniGame").GetComponent<RectTransform>();
        RectTransform rectTransformMainMenu_BtnOption = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnOption").GetComponent<RectTransform>();
        RectTransform rectTransformMainMenu_BtnHelp = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnHelp").GetComponent<RectTransform>();
        RectTransform rectTransformMainMenu_BtnExit = dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnExit").GetComponent<RectTransform>();

        if (_visible)
        {
            rectTransformMenuFramework.anchoredPosition = new Vector2(-150f, -30);
            rectTransformMainMenu_BtnMiniGame.gameObject.SetActive(true);
            rectTransformMainMenu_BtnMiniGame.anchoredPosition = new Vector2(0, 260);
            rectTransformMainMenu_BtnOption.anchoredPosition = new Vector2(0, 190);
            rectTransformMainMenu_BtnHelp.anchoredPosition = new Vector2(0, 120);
            rectTransformMainMenu_BtnExit.anchoredPosition = new Vector2(0, 50);
        }
        else
        {
            rectTransformMenuFramework.anchoredPosition = new Vector2(-150f, -100);
            rectTransformMainMenu_BtnMiniGame.gameObject.SetActive(false);
            rectTransformMainMenu_BtnMiniGame.anchoredPosition = new Vector2(0, 260);
            rectTransformMainMenu_BtnOption.anchoredPosition = new Vector2(0, 260);
            rectTransformMainMenu_BtnHelp.anchoredPosition = new Vector2(0, 190);
            rectTransformMainMenu_BtnExit.anchoredPosition = new Vector2(0, 120);
        }
    }

    /// <summary>
    /// Starts adventure mode at the saved singleLevelID. 0 asks through the confirm dialog whether
    /// to replay adventure mode; 1 to 40 make that ID the current level, save, and open it. 41
    /// shows the credits, 61 opens level 61, and 62 shows the egg level end message. Any other
    /// value, such as 42 to 60, does nothing.
    /// </summary>
    public void StartSingleLevel()
    {
        if (UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID == 0)
        {
            UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom = "MainMenu-ReplayAdventureMode";
            UnitySingletonPersistent<UIManager>.Instance.SetConfirmText(UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-Message1"]);
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateConfirm);
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID >=1 && UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID <=40)
        {
            // currentLevelID is set and saved before the state change, so the play state and the
            // saved data agree on which level opens.
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            // ChangeState has to come first, because OpenLevel is then called on CurrentState cast
            // with as. That cast yields null, and the call throws a NullReferenceException, if the
            // current state is not a GameStatePlayLevel.
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID == 41)
        {
            // 41 is the ID after the last adventure level, and here it leads to the credits rather
            // than to a level.
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCredits);
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID == 61)
        {
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 61;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID == 62)
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateEggLevelEndMessage);
        }
    }

    /// <summary>
    /// Team mode counterpart. 0 asks to replay team mode with Confirm-Message2, 41 to 60 save and
    /// open that level, and 61 shows the team mode end message. Any other ID does nothing.
    /// </summary>
    public void StartTeamLevel()
    {
        if (UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID == 0)
        {
            // confirmDialogFrom and the message text are set before the state change, so both are
            // in place when GameStateConfirm begins.
            UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom = "MainMenu-ReplayTeamMode";
            UnitySingletonPersistent<UIManager>.Instance.SetConfirmText(UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-Message2"]);
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateConfirm);
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID >= 41 && UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID <= 60)
        {
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID == 61)
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateTeamModeEndMessage);
        }
        
    }

    /// <summary>
    /// Opens level 61 directly, the same level StartSingleLevel opens for ID 61. Unlike that path,
    /// it does not call SavePlayerData, so this method leaves the saved player data untouched.
    /// </summary>
    public void StartMiniLevel()
    {
        UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 61;
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
    }
}
