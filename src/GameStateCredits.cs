/*
 * Game state for the credits screen. Entering fades out the other music, starts the credits music
 * if it is not playing, swaps the visible UI to the credits dialog and makes its images and texts
 * transparent. Update then raises their alpha step by step; at full opacity the scrolling text
 * starts, and five seconds later the OK button appears.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameStateCredits : FSMGameState
{
    CreditsTextMove creditsTextMove;
    Image dialogCreditsImage;
    Image creditsHeadLineImage;
    Image creditsButtonImage;

    GameObject creditsTextGO;
    Text creditsHeadLineText;
    TextMeshProUGUI creditsButtonText;

    Color color;

    /// <summary>
    /// showButtonTimer delays the OK button after the fade; fadeInTimer paces the alpha steps.
    /// </summary>
    TimedTask2 showButtonTimer = new TimedTask2(false, 5.0f);
    TimedTask2 fadeInTimer = new TimedTask2(false, 0.01f);
    public GameStateCredits()
    {
        stateType = GAMESTATETYPE.GameStateCredits;
        color = Color.black;
    }

    public override void OnEnter()
    {
        UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.TitleFadeOut(0.5f);

        if(!UnitySingletonPersistent<SoundManager>.Instance.musicCredit.isPlaying)
        {
            UnitySingletonPersistent<SoundManager>.Instance.CreditFadeIn(0.01f);
        }

        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuBackground.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.windowPlayLevel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.uiBackground.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogCredits.SetActive(true);

        dialogCreditsImage = UnitySingletonPersistent<UIManager>.Instance.dialogCredits.GetComponent<Image>();
        creditsHeadLineImage = UnitySingletonPersistent<UIManager>.Instance.dialogCredits.transform.Find("HeadLine").GetComponent<Image>();
        creditsButtonImage = UnitySingletonPersistent<UIManager>.Instance.dialogCredits.transform.Find("Credits_BtnOk").GetComponent<Image>();
        creditsTextGO = UnitySingletonPersistent<UIManager>.Instance.dialogCredits.transform.Find("Panel/Credits_Text").gameObject;
        creditsHeadLineText = UnitySingletonPersistent<UIManager>.Instance.Credits_TitleText;
        creditsButtonText = UnitySingletonPersistent<UIManager>.Instance.Credits_ButtonOkText;

        // Keeps the dialog image's RGB with alpha 0; this one color is shared, so headline, button
        // and texts all take the dialog image's RGB and fade in lockstep.
        color = new Color(dialogCreditsImage.color.r, dialogCreditsImage.color.g, dialogCreditsImage.color.b, 0.0f);
        dialogCreditsImage.color = color;
        creditsHeadLineImage.color = color;
        creditsHeadLineText.color = color;
        creditsButtonText.color = color;
        // The scrolling text stays hidden and stopped until the fade finishes.
        creditsTextGO.SetActive(false);

        fadeInTimer.SetActive(true);
        // The button is hidden now but still gets the faded color each step, so it shows at full
        // opacity when revealed.
        creditsButtonImage.gameObject.SetActive(false);

        creditsTextMove = UnitySingletonPersistent<UIManager>.Instance.dialogCredits.transform.Find("Panel/Credits_Text").GetComponent<CreditsTextMove>();
        creditsTextMove.StartMove(false);

        showButtonTimer.SetActive(false);
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogCredits.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.uiBackground.SetActive(false);
        creditsTextMove.StartMove(false);
    }

    public override void Update()
    {
        if (fadeInTimer.GetActive())
        {
            fadeInTimer.AddTime();
            // At most one alpha step per frame: with frames longer than 0.01 seconds that is one
            // step every frame, and Reset drops leftover time.
            if (fadeInTimer.IsTimeUp())
            {
                fadeInTimer.Reset();
                DialogFadeIn();
            }
        }

        if(showButtonTimer.GetActive())
        {
            showButtonTimer.AddTime();
            if (showButtonTimer.IsTimeUp())
            {
                showButtonTimer.Reset();
                showButtonTimer.SetActive(false);
                creditsButtonImage.gameObject.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Raises alpha by 0.001 per call, so full opacity takes about 1000 calls, roughly 17 seconds
    /// at 60 frames per second.
    /// </summary>
    public void DialogFadeIn()
    {
        if (color.a < 1.0f)
        {
            color.a += 0.001f;
        }

        // Clamping to exactly 1.0 lets the equality test below succeed despite rounding in the
        // repeated additions.
        if (color.a > 1.0f)
        {
            color.a = 1.0f;
        }

        dialogCreditsImage.color = color;
        creditsHeadLineImage.color = color;
        creditsButtonImage.color = color;
        creditsHeadLineText.color = color;
        creditsButtonText.color = color;


        if (color.a == 1.0f)
        {

            // Fade done; this branch runs once, since the timer is deactivated here.
            fadeInTimer.SetActive(false);
            creditsTextGO.SetActive(true);
            creditsTextMove.StartMove(true);

            showButtonTimer.SetActive(true);
        }
    }


}
