/*
 * Resizes a message dialog to fit its text. Init must run first because it caches the dialog, its
 * "BackgroundMiddle" child and the nested text by child path. SetText fills the text, and
 * SetActive starts a timer whose expiry calls MessageBoxPop once and then deactivates itself.
 */
using UnityEngine;
using TMPro;

public class LevelMessageDialog : MonoBehaviour {
    public RectTransform dialogRectTransform;
    public RectTransform imageMiddleRectTransform;
    public TextMeshProUGUI textMeshPro;
    TimedTask2 waitTimer = new TimedTask2(false, 0.01f);

    public void Init() {
        dialogRectTransform = GetComponent<RectTransform>();
        imageMiddleRectTransform = transform.Find("BackgroundMiddle").GetComponent<RectTransform>();
        textMeshPro = transform.Find("BackgroundMiddle/TextMeshPro Text").GetComponent<TextMeshProUGUI>();
    }
    public void SetText(string _str) {
        textMeshPro.text = _str;
    }

    public void SetActive(bool _active) {
        waitTimer.SetActive(_active);
    }

    private void Update() {
        if (waitTimer.GetActive()) {
            waitTimer.AddTime();
            if (waitTimer.IsTimeUp()) {
                waitTimer.Reset();
                MessageBoxPop();
                waitTimer.SetActive(false);
            }
        }
    }

    public void MessageBoxPop() {
        // ForceMeshUpdate regenerates the text mesh so that renderedHeight reflects the current
        // string.
        textMeshPro.ForceMeshUpdate();
        float height = textMeshPro.renderedHeight;
        // The text area never shrinks below 100 in height.
        if (height < 100f) {
            height = 100f;
        }
        // For example, a rendered height of 250 gives a dialog height of 581, and the middle image
        // is centred at -256 so its top edge stays at -131. The middle image and the text are both
        // set to 250 tall.
        dialogRectTransform.sizeDelta = new Vector2(dialogRectTransform.sizeDelta.x, 331 + height);
        imageMiddleRectTransform.anchoredPosition = new Vector3(0, -131 - height / 2, 0);
        imageMiddleRectTransform.sizeDelta = new Vector2(imageMiddleRectTransform.sizeDelta.x, height);
        textMeshPro.rectTransform.sizeDelta = new Vector2(textMeshPro.rectTransform.sizeDelta.x, height);
    }
}
