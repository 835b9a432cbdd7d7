/*
 * Shows the message when team mode ends. OnEnter hides the main menu, darkens the screen and hands
 * a localized message to UIManager.ShowMessageDialog together with this state's animation timer.
 * Update ticks that timer, and each time-up grows the message box until it is at full scale.
 * OnExit hides the box, the background and the dark backdrop.
 */
using UnityEngine;
using UnityEngine.UI;

//团队模式结束时的消息提示
public class GameStateTeamModeEndMessage : FSMGameState
{
    /// <summary>
    /// Passed by reference to ShowMessageDialog, which can therefore set up the very timer that
    /// Update ticks here.
    /// </summary>
    private TimedTask2 messageAnimationTimer = new TimedTask2(false, 0.02f);
    public GameStateTeamModeEndMessage()
    {
        this.stateType = GAMESTATETYPE.GameStateTeamModeEndMessage;
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuBackground.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);   

        string message;
        message = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-TeamModeEnd"];


        // Turns each "{{NewLine}}" marker into a real line break and adds one more line break at
        // the end.
        message = message.Replace("{{NewLine}}", System.Environment.NewLine) + System.Environment.NewLine;


        UnitySingletonPersistent<UIManager>.Instance.ShowMessageDialog(ref messageAnimationTimer, message);
        
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.uiBackground.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);   
    }

    public override void Update()
    {
        if (messageAnimationTimer.GetActive())
        {
            messageAnimationTimer.AddTime();
            if (messageAnimationTimer.IsTimeUp())
            {
                messageAnimationTimer.Reset();
                MessageBoxPop();
            }
        }
    }

    public void MessageBoxPop()
    {
        float perspeed = 5.0f;
        // This uses a slower rate than the score and retry dialogs. If GetDuration returns 0.02,
        // each tick adds 0.1.
        float deltascale = perspeed * messageAnimationTimer.GetDuration();

        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale =
            new Vector3(UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.x + deltascale,
                               UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.y + deltascale, 1);
        // The last step overshoots 1, so the scale is clamped back to exactly 1 before the timer
        // stops.
        if (UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.x > 1.0f)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale = new Vector3(1, 1, 1);
            messageAnimationTimer.SetActive(false);
        }
    }
}
