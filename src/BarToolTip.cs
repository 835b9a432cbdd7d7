/*
 * Shows a pooled tooltip for a toolbar item once the pointer has stayed still over it. Entering
 * the item starts a timer with a 0.4 s duration, and each time the timer runs out, ProcessToolTip
 * compares the current mouse position with the one it recorded last. If the mouse has not moved,
 * the tooltip is created; if it has, the new position is recorded. While the tooltip is shown, the
 * check repeats every 0.02 s and removes the tooltip as soon as the mouse moves, which restarts
 * the 0.4 s wait. Leaving the item stops the timer and returns any tooltip to the pool.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BarToolTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler 
{
    /// <summary>
    /// True from CreateToolTip until the mouse moves; it decides whether ProcessToolTip is looking
    /// for stillness or for movement.
    /// </summary>
    private bool showingToolTip;

    /// <summary>
    /// The pooled tooltip object currently shown, or null; PushToolTip uses null to tell that
    /// nothing is out of the pool.
    /// </summary>
    private ExtendGameObject ego;
    /// <summary>
    /// Stillness required before the tooltip appears, and again before it reappears after it was
    /// hidden by a move.
    /// </summary>
    private float delayTime = 0.4f;

    /// <summary>
    /// Starts inactive, so Update does nothing until OnPointerEnter switches it on.
    /// </summary>
    TimedTask2 waitTimer = new TimedTask2(false, 0.02f);
    /// <summary>
    /// Reference position for the stillness test; it is also the x the tooltip is centred on.
    /// </summary>
    Vector3 mousePosition = Vector3.zero;

    void Start()
    {

    }

    void Update()
    {
        if (waitTimer.GetActive())
        {
            waitTimer.AddTime();
            if (waitTimer.IsTimeUp())
            {
                // Reset restarts the count while leaving the timer active, so the check repeats
                // every duration until the pointer exits.
                waitTimer.Reset();
                ProcessToolTip();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The entry position is the first reference, so a mouse held still shows the tooltip after
        // about delayTime.
        mousePosition = Input.mousePosition;
        waitTimer.SetActive(true);
        waitTimer.SetDuration(delayTime);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mousePosition = Vector3.zero;
        waitTimer.SetActive(false);
        // The timer goes back to the short interval and is inactive, so the next OnPointerEnter
        // sets both again.
        waitTimer.SetDuration(0.02f);
        PushToolTip();
    }

    public void ProcessToolTip()
    {
        Vector3 newMousePosition = Input.mousePosition;

        if (showingToolTip == false)
        {
            // Exact Vector3 equality: a move of even one pixel counts as movement and restarts the
            // wait from the new position.
            if (mousePosition == newMousePosition)
            {
                showingToolTip = true;

                // Polls quickly while shown, so a move hides the tooltip within about 0.02 s.
                waitTimer.SetDuration(0.02f);

                CreateToolTip();
                UnitySingletonPersistent<SoundManager>.Instance.PlayUIToolBarPop();
            }
            else
            {
                mousePosition = newMousePosition;
            }
        }
        else
        {
            if (mousePosition != newMousePosition)
            {
                showingToolTip = false;

                // Brings the timer back to the full delay, so the mouse must rest again before the
                // tooltip returns.
                waitTimer.SetDuration(delayTime);

                mousePosition = newMousePosition;
                PushToolTip();
            }
        }
    }

    public void PushToolTip()
    {
        if (ego != null)
        {
            UnitySingletonPersistent<ObjectManager>.Instance.PushObjectToPool(ego);
            ego = null;
        }
    }

    public void CreateToolTip()
    {
        ego = UnitySingletonPersistent<ObjectManager>.Instance.GetObjectFromPool(OBJECTTYPE.EFFECTBARTOOLTIP);
        ego.gameObject.SetActive(true);
        // Parented under the play-level toolbar dialog, so the anchored position below is in that
        // dialog's space.
        ego.transform.SetParent(UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.transform);

        TMPro.TextMeshProUGUI tooltiptext = (TMPro.TextMeshProUGUI)ego.mainBehaviour;
        // Picks the font by language; any other language falls back to the English font.
        if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.English)
        {
            tooltiptext.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne_None;
        }
        else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.SimplifiedChinese)
        {
            tooltiptext.font = UnitySingletonPersistent<UIManager>.Instance.ChineseYaHei_None;
        }
        else if (UnitySingletonPersistent<ConfigManager>.Instance.Language == LANGUAGETYPE.TraditionalChinese)
        {
            tooltiptext.font = UnitySingletonPersistent<UIManager>.Instance.TraditionalChineseMingLiu_None;
        }
        else
        {
            tooltiptext.font = UnitySingletonPersistent<UIManager>.Instance.EnglishFredokaOne_None;
        }

        // The text comes from this behaviour's own GameObject name, not the tooltip's.
        tooltiptext.text = GetTextByName(gameObject.name);
        // Rebuilds the mesh now, so renderedWidth reflects the new text in this frame.
        tooltiptext.ForceMeshUpdate();

        // Adds 50 of padding with a 200 minimum. A rendered width of 120 gives 170, then 200; a
        // rendered width of 300 gives 350.
        float width = tooltiptext.renderedWidth + 50.0f;
        if (width < 200.0f)
        {
            width = 200.0f;
        }

        RectTransform rectTransform = ego.GetComponent<RectTransform>();
        rectTransform.sizeDelta = new Vector2(width, 25.0f);

        // Centres on the mouse x, then clamps the left edge to 5 and the right edge to
        // Screen.width. With mouse x 1900, width 200 and a 1920 screen: 1800, then 1800 + 200 >
        // 1920, so 1720. The right clamp runs last, so it wins when both apply.
        float positionX = mousePosition.x - width / 2.0f;
        if (positionX < 5.0f)
        {
            positionX = 5.0f;
        }

        if (positionX + width > Screen.width)
        {
            positionX = Screen.width - width;
        }

        rectTransform.anchoredPosition = new Vector2(positionX, -40.0f);
    }

    /// <summary>
    /// Maps the object name to a language-dictionary key; any name not listed returns an empty
    /// string.
    /// </summary>
    public string GetTextByName(string _name)
    {
        string text = string.Empty;

        switch (_name)
        {
            case "ClockToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Clock"];
                }
                break;
            case "LengthToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Length"];
                }
                break;
            case "CoinToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Coin"];
                }
                break;
            case "KilledToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Killed"];
                }
                break;
            case "ChestToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Chest"];
                }
                break;
            case "RankToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Rank"];
                }
                break;
            case "DiamondToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Diamond"];
                }
                break;
            case "BossToolTip":
                {
                    text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["ToolBarToolTip-Boss"];
                }
                break;
            default:
                {

                }
                break;
        }

        return text;
    }
}
