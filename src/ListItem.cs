/*
 * A list entry that, when clicked, highlights itself with fixed background and text colours and
 * switches the player using its label. Select first asks UIManager to reset the list box colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItem : MonoBehaviour {
    private Image image;
    private Button button;
    private Text textComponent;
    private string itemText = string.Empty;
    private Color color = Color.black;

    private void Start() {
        image = GetComponent<Image>();
        button = GetComponent<Button>();
        textComponent = transform.Find("Text").GetComponent<Text>();
        button.onClick.AddListener(OnListItemClick);

        // The label is captured once in Start, so later edits to the Text component do not change
        // what ChangePlayerTo receives.
        itemText = textComponent.text;
    }

    public void OnListItemClick() {
        Select();
        UnitySingletonPersistent<PlayerManager>.Instance.ChangePlayerTo(itemText);
    }

    public void Select() {
        UnitySingletonPersistent<UIManager>.Instance.ResetListBoxColor();
        // Select may run before Start has cached the components, so they are fetched lazily here.
        if (image == null) {
            image = GetComponent<Image>();
        }
        image.color = new Color32(99, 53, 51, 255);

        if (textComponent == null) {
            textComponent = transform.Find("Text").GetComponent<Text>();
        }
        textComponent.color = new Color32(255, 178, 115, 255);
    }
}
