/*
 * Runs a three-page help dialog whose content image slides sideways. NextPage and PrevPage ask
 * SetNewPage for a neighbouring page, which records the target and starts a timer. Update then
 * calls MovePage on each tick until the content reaches the target offset. There currentPage
 * catches up, and the Prev and Next buttons are shown or hidden at the ends. OnEnter resets to
 * page 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameStateHelp : FSMGameState
{
    /// <summary>
    /// Bound once in the constructor by path under dialogHelp, so those children must exist when
    /// this state is created.
    /// </summary>
    private GameObject buttonNext;
    private GameObject buttonPrev;
    private Image helpContent;

    private TimedTask2 newPageTimer = new TimedTask2(false, 0.02f);

    /// <summary>
    /// Target page of a slide in progress; it differs from currentPage only while newPageTimer is
    /// moving the content.
    /// </summary>
    private int newPage = 1;
    private float pageSpeed = 5000f;
    /// <summary>
    /// Width of one page in content units; page n sits at x = −(n − 1) × pageWidth, e.g. page 3 at
    /// −1984.
    /// </summary>
    private float pageWidth = 992;

    private int pageCount = 3;
    private int currentPage = 1;

    public GameStateHelp()
    {
        stateType = GAMESTATETYPE.GameStateHelp;

        //binding
        buttonNext = UnitySingletonPersistent<UIManager>.Instance.dialogHelp.transform.Find("Help_BtnNext").gameObject;
        buttonPrev = UnitySingletonPersistent<UIManager>.Instance.dialogHelp.transform.Find("Help_BtnPrev").gameObject;
        helpContent = UnitySingletonPersistent<UIManager>.Instance.dialogHelp.transform.Find("Panel/HelpContent").GetComponent<Image>();
    }

    public void NextPage()
    {
        SetNewPage(currentPage + 1);

        // The sound plays even when SetNewPage ignores the request at the last page.
        UnitySingletonPersistent<SoundManager>.Instance.PlayUINextPage();
    }

    public void PrevPage()
    {
        SetNewPage(currentPage - 1);

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIPrevPage();
    }

    /// <summary>
    /// Targets outside 1..pageCount, and the current page, are ignored, so button presses at
    /// either end do nothing.
    /// </summary>
    public void SetNewPage(int _page)
    {
        if (currentPage == _page)
        {
            return;
        }
        if (_page > pageCount || _page < 1)
        {
            return;
        }

        // currentPage is not updated here; MovePage sets it when the slide finishes, so a second
        // press mid-slide targets the same page again.
        newPage = _page;
        newPageTimer.SetActive(true);
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogHelp.SetActive(true);

        currentPage = 1;
        newPage = 1;
        // The slide offsets assume page 1 sits at x = 0, so the content is put back there on every
        // entry.
        helpContent.rectTransform.anchoredPosition = new Vector2(0f, helpContent.rectTransform.anchoredPosition.y);
        buttonPrev.SetActive(false);
        buttonNext.SetActive(true);

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogPop();
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogHelp.SetActive(false);
    }

    public override void Update()
    {
        if (newPageTimer.GetActive())
        {
            newPageTimer.AddTime();
            if (newPageTimer.IsTimeUp())
            {
                newPageTimer.Reset();
                MovePage();
            }
        }
    }

    /// <summary>
    /// Moves the content by pageSpeed × duration per tick toward the target, e.g. 5000 × 0.02 = 100
    /// units, about ten ticks per page. It snaps onto the exact offset once it reaches or passes
    /// it.
    /// </summary>
    public void MovePage()
    {
        float stepLength = pageSpeed * newPageTimer.GetDuration();
        if (newPage > currentPage)
        {
            //go left
            helpContent.rectTransform.anchoredPosition = new Vector2(helpContent.rectTransform.anchoredPosition.x - stepLength, helpContent.rectTransform.anchoredPosition.y);
            //go cover
            if (helpContent.rectTransform.anchoredPosition.x <= -1f * (newPage - 1) * pageWidth)
            {
                helpContent.rectTransform.anchoredPosition = new Vector2(-1f * (newPage - 1) * pageWidth, helpContent.rectTransform.anchoredPosition.y);
                currentPage = newPage;
                newPageTimer.SetActive(false);
                buttonPrev.SetActive(true);
                buttonNext.SetActive(true);
                // At the last page only Next is hidden; the mirror branch below hides Prev at page
                // 1.
                if (currentPage == pageCount)
                {
                    buttonNext.SetActive(false);
                }
            }
        }
        else if (newPage < currentPage)
        {
            //go right
            helpContent.rectTransform.anchoredPosition = new Vector2(helpContent.rectTransform.anchoredPosition.x + stepLength, helpContent.rectTransform.anchoredPosition.y);
            //gor cover
            if (helpContent.rectTransform.anchoredPosition.x >= -1f * (newPage - 1) * pageWidth)
            {
                helpContent.rectTransform.anchoredPosition = new Vector2(-1f * (newPage - 1) * pageWidth, helpContent.rectTransform.anchoredPosition.y);
                currentPage = newPage;
                newPageTimer.SetActive(false);
                buttonPrev.SetActive(true);
                buttonNext.SetActive(true);
                if (currentPage == 1)
                {
                    buttonPrev.SetActive(false);
                }
            }
        }
        else
        {
            // The target equals the current page, so there is nothing to slide and the timer just
            // stops.
            newPageTimer.SetActive(false);
        }
    }
}
