/*
 * Shows the options dialog over a black overlay and plays a pop sound; on entry the sliders and
 * full-screen toggle are loaded from ConfigManager, and leaving hides both panels.
 */
using UnityEngine;

public class GameStateOption : FSMGameState
{
	public GameStateOption()
	{
		stateType = GAMESTATETYPE.GameStateOption;
	}
	public override void OnEnter()
	{
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogOption.SetActive(true);
        // The controls are refreshed from the stored settings on every entry; this state never
        // writes them back.
        UnitySingletonPersistent<UIManager>.Instance.sliderSound.value = UnitySingletonPersistent<ConfigManager>.Instance.soundVolume;
        UnitySingletonPersistent<UIManager>.Instance.sliderMusic.value = UnitySingletonPersistent<ConfigManager>.Instance.musicVolume;
        UnitySingletonPersistent<UIManager>.Instance.toggleIsFullScreen.isOn = UnitySingletonPersistent<ConfigManager>.Instance.isFullScreen;

		UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogPop();
	}
	public override void OnExit()
	{
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogOption.SetActive(false);
	}
	public override void Update()
	{
	}
}
