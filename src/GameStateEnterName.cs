/*
 * Runs the name-entry dialog. OnEnter shows it over a black overlay, turns on hover and click
 * handling for its direct children that carry ButtonHover, clears the input field and gives it
 * focus. OnExit hides the dialog and turns that handling off again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameStateEnterName : FSMGameState
{
    public InputField enterNameInput;

    public GameStateEnterName(InputField _enterNameInput)
    {
        stateType = GAMESTATETYPE.GameStateEnterName;
        enterNameInput = _enterNameInput;
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogEnterName.SetActive(true);
        //botton Active
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogEnterName.transform)
        {
            // Iterating a Transform visits only its direct children, so buttons nested deeper are
            // not switched.
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = true;
                child.GetComponent<Button>().enabled = true;
            }
        }
        //input
        enterNameInput.text = string.Empty;
        // Select followed by ActivateInputField puts the caret in the cleared field, so typing
        // works without a click.
        enterNameInput.Select();
        enterNameInput.ActivateInputField();

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogPop();
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogEnterName.SetActive(false);
        //botton Active
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogEnterName.transform)
        {
            // The buttons stay disabled while the dialog is closed and are switched back on by the
            // next OnEnter.
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = false;
                child.GetComponent<Button>().enabled = false;
            }
        }
    }

    public override void Update()
    {
    }
}
