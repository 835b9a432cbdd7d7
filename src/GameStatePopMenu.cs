/*
 * Pause-menu state: entering it pauses the level, shows the black overlay, the play toolbar and
 * the pop menu, enables the menu's buttons and plays the pop sound. Exiting hides those elements
 * and disables the buttons again. isPaused stays true on exit; GameStatePlayLevel.OnEnter is where
 * it is cleared. Update does nothing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameStatePopMenu : FSMGameState
{
    public GameStatePopMenu() {
        this.stateType = GAMESTATETYPE.GameStatePopMenu;
    }

    public override void OnEnter() {
        UnitySingletonPersistent<LevelManager>.Instance.isPaused = true;
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(true);
        // Any child that has ButtonHover must also have a Button, or the GetComponent<Button>()
        // result is null.
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.transform) {
            if (child.GetComponent<ButtonHover>() != null) {
                child.GetComponent<ButtonHover>().enabled = true;
                child.GetComponent<Button>().enabled = true;
            }
        }

        // Play UI Sound for popmenu: 
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogPop();
    }

    public override void OnExit() {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.SetActive(false);
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogPopMenu.transform) {
            if (child.GetComponent<ButtonHover>() != null) {
                child.GetComponent<ButtonHover>().enabled = false;
                child.GetComponent<Button>().enabled = false;
            }
        }
    }

    public override void Update() {
    }
}
