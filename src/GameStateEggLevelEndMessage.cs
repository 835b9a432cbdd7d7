/*
 * Shows the end-of-egg-level message over a black screen. OnEnter hides the main menu, builds the
 * localized text and opens the message dialog, passing the animation timer by reference. Update
 * then grows the dialog's scale on each tick until it reaches full size, and OnExit hides the
 * dialog and its backgrounds.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameStateEggLevelEndMessage : FSMGameState
{
    private TimedTask2 messageAnimationTimer = new TimedTask2(false, 0.02f);

    public GameStateEggLevelEndMessage()
    {
        stateType = GAMESTATETYPE.GameStateEggLevelEndMessage;
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuBackground.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        // The localized text marks line breaks with a {{NewLine}} token, which is replaced with
        // the platform newline; one more newline is appended at the end.
        string message = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["LevelMessage-EggLevelEnd"].Replace("{{NewLine}}", Environment.NewLine) + Environment.NewLine;
        // The timer is passed by ref so that ShowMessageDialog can change this state's own field.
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

    /// <summary>
    /// Grows x and y scale by 5 × the timer duration per tick and snaps to 1 once x passes 1; e.g.
    /// a duration of 0.02 adds 0.1 per tick, so a dialog starting at 0 reaches full size in about
    /// ten ticks.
    /// </summary>
    public void MessageBoxPop()
    {
        float speed = 5f;//s
        float stepLength = speed * messageAnimationTimer.GetDuration();
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale =
        new Vector3(UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.x + stepLength,
        UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.y + stepLength,
        1);
        if (UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale.x > 1f)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.transform.localScale = new Vector3(1f, 1f, 1f);
            messageAnimationTimer.SetActive(false);
        }
    }
}
