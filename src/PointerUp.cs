/*
 * Applies options-dialog changes when the pointer is released over a control. The same component
 * sits on each option control, and OnPointerUp chooses the action by the GameObject's name. Start
 * looks up the music slider, the sound slider and the full-screen toggle under UIManager's option
 * dialog, so those children must exist with exactly these names. Volume changes are stored in
 * ConfigManager, passed to SoundManager and saved.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/*
當時 : 2023/9/26
目的 : 判斷滑鼠是否在選項視窗的控制項上放開
 */
public class PointerUp : MonoBehaviour, IPointerUpHandler {
    private Slider sliderMusic;
    private Slider sliderSound;
    private Toggle toggleIsFullScreen;

    private void Start() {
        sliderMusic = UnitySingletonPersistent<UIManager>.Instance.dialogOption.transform.Find("Option_SliderMusic").GetComponent<Slider>();
        sliderSound = UnitySingletonPersistent<UIManager>.Instance.dialogOption.transform.Find("Option_SliderSound").GetComponent<Slider>();
        toggleIsFullScreen = UnitySingletonPersistent<UIManager>.Instance.dialogOption.transform.Find("Option_ToggleIsFullScreen").GetComponent<Toggle>();
    }

    private void Update() {
    }
    public void OnPointerUp(PointerEventData eventData) {
        // The name checks are independent, and an object with any other name does nothing.
        if (this.gameObject.name == "Option_SliderMusic") {
            MusicSliderRelease();
        }
        if (this.gameObject.name == "Option_SliderSound") {
            SoundSliderRelease();
        }
        if (this.gameObject.name == "Option_ToggleIsFullScreen") {
            IsFullScreenToggleClick();
        }
    }
    public void MusicSliderRelease() {
        // The write and save happen only when the slider value differs from the stored one, so a
        // release without movement changes nothing.
        if (sliderMusic.value != UnitySingletonPersistent<ConfigManager>.Instance.musicVolume) {
            UnitySingletonPersistent<ConfigManager>.Instance.musicVolume = sliderMusic.value;
            UnitySingletonPersistent<SoundManager>.Instance.SetMusicVolume(UnitySingletonPersistent<ConfigManager>.Instance.musicVolume);
            UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();
        }
    }

    public void SoundSliderRelease() {
        if (sliderSound.value != UnitySingletonPersistent<ConfigManager>.Instance.soundVolume) {
            UnitySingletonPersistent<ConfigManager>.Instance.soundVolume = sliderSound.value;
            UnitySingletonPersistent<SoundManager>.Instance.SetSoundVolume(UnitySingletonPersistent<ConfigManager>.Instance.soundVolume);
            UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();
        }
        // The click sound plays on every release, whether or not the volume changed.
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIOptionVolumeClick();
    }
    public void IsFullScreenToggleClick() {
        // Pointer-up is handled before the toggle's click handler flips isOn, so negating it gives
        // the state the toggle is about to take.
        UnitySingletonPersistent<ConfigManager>.Instance.isFullScreen = !toggleIsFullScreen.isOn;
        UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();

        if (UnitySingletonPersistent<ConfigManager>.Instance.isFullScreen) {
            Resolution res = Screen.currentResolution; // 获取设备最高分辨率
            Screen.SetResolution(res.width, res.height, true);
            // The orthographic size is half the screen height, so 1080 pixels gives 540 and one
            // world unit maps to one pixel.
            UnitySingletonPersistent<ConfigManager>.Instance.normalCameraSize = res.height / 2f;
            Camera.main.orthographicSize = UnitySingletonPersistent<ConfigManager>.Instance.normalCameraSize;
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIOptionFullScreen();
        } else {
            // Windowed mode is fixed at 1024x768, and a size of 384 is half of 768, which keeps
            // the same one-unit-per-pixel scale.
            Screen.SetResolution(1024, 768, false); // 以像素为单位设置
            UnitySingletonPersistent<ConfigManager>.Instance.normalCameraSize = 384;
            Camera.main.orthographicSize = UnitySingletonPersistent<ConfigManager>.Instance.normalCameraSize;
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIOptionWindow();

        }
    }

}
