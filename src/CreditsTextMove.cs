/*
 * Scrolls a credits text block upward at 40 units per second while StartMove has enabled it, and
 * snaps it back to a vertical offset of -650 once it has risen past its own preferred height.
 * Start asks UIManager to load the credits text, places the block at -650 and then measures the
 * height used for the wrap check.
 */
using UnityEngine;
using UnityEngine.UI;

/*
當時 : 2023/6/4
目的 : 讓UI物件上下移動
 */
public class CreditsTextMove : MonoBehaviour {
    private RectTransform textRectTransform;   // 文字UI的RectTransform
    private float textHeight;                  //文字UI的高度(用來判斷是否要回歸)
    private float moveSpeed = 40f;             // 移动速度
    private bool isMove;                       //控制是否開始移動

    private void Start() {
        // 获取文字UI的RectTransform组件
        textRectTransform = GetComponent<RectTransform>();
        UnitySingletonPersistent<UIManager>.Instance.LoadCreditsText();

        // 设置文字UI的初始位置
        textRectTransform.anchoredPosition = new Vector2(textRectTransform.anchoredPosition.x, -650f);

        // 计算文字UI的高度
        textHeight = LayoutUtility.GetPreferredHeight(transform as RectTransform);


    }
    public void StartMove(bool _isMove) {
        isMove = _isMove;
    }
    private void Update() {
        // 移动文字UI
        if (isMove) {
            float moveAmount = moveSpeed * Time.deltaTime;
            textRectTransform.anchoredPosition = new Vector2(textRectTransform.anchoredPosition.x, textRectTransform.anchoredPosition.y + moveAmount);


            // The block wraps once its y passes textHeight. For example, with a height of 1200 it
            // travels from -650 to 1200, which is 1850 units and about 46 seconds at 40 per
            // second.
            if (textRectTransform.anchoredPosition.y - textHeight > 0) {
                textRectTransform.anchoredPosition = new Vector2(textRectTransform.anchoredPosition.x, -650f);
            }
        }
    }
}
