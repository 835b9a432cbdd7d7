/*
 * Game state for the confirm dialog: entering shows the dimming layer and dialog, sizes it to the
 * message text and plays a sound; exiting hides both.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameStateConfirm : FSMGameState
{
    public GameStateConfirm()
    {
        stateType = GAMESTATETYPE.GameStateConfirm;
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.SetActive(true);
        // Clears any selected UI element.
        EventSystem.current.SetSelectedGameObject(null);

        RectTransform dialogRect = UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.GetComponent<RectTransform>();
        RectTransform bgMiddleRect = UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.transform.Find("BackgroundMiddle").GetComponent<RectTransform>();
        // Forces the text mesh to rebuild so renderedHeight reflects the current message.
        UnitySingletonPersistent<UIManager>.Instance.Confirm_MessageText.ForceMeshUpdate();
        float height = UnitySingletonPersistent<UIManager>.Instance.Confirm_MessageText.renderedHeight;
        // Height has a floor of 50 and the dialog is 255 taller than the text area, so a 30-high
        // message gives height 50 and a 305-high dialog.
        if (height < 50f)
        {
            height = 50f;
        }
        dialogRect.sizeDelta = new Vector2(dialogRect.sizeDelta.x, 255f + height);

        // The middle background is placed at y −97 and sized to the same height as the text box.
        bgMiddleRect.anchoredPosition = new Vector2(0f, -97f);
        bgMiddleRect.sizeDelta = new Vector2(bgMiddleRect.sizeDelta.x, height);
        UnitySingletonPersistent<UIManager>.Instance.Confirm_MessageText.rectTransform.sizeDelta = new Vector2(UnitySingletonPersistent<UIManager>.Instance.Confirm_MessageText.rectTransform.sizeDelta.x, height);

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogConfirm();
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogConfirm.SetActive(false);
    }

    public override void Update()
    {
    }
}
