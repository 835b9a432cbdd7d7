/*
 * Runs the main menu as one state of the game's state machine. OnEnter fades out the other music
 * and shows the menu dialogs. It also re-enables the hover buttons and fills in the god-mode
 * label, player greeting, coin count and the two mode buttons from PlayerManager and
 * ConfigManager, resets the per-entry unlock guards and looks up both unlock-effect animators.
 * Each Update checks whether an unlock is due, starts its animation and timer, and when the timer
 * runs out applies the unlock, saves player data and plays a sound. OnExit disables the buttons
 * again.
 */
using System;
using UnityEngine;

public class GameStateMainMenu : FSMGameState
{
    /// <summary>
    /// Unlock-effect animator under the team-mode button, looked up in OnEnter; it is null when the
    /// found object has no Animator, which turns UnlockTeamModeAnimation into a no-op.
    /// </summary>
    private Animator animator;
    private Animator animatorMiniGame;
    /// <summary>
    /// Guard for the team-mode unlock; it stays true after the unlock finishes, and from then on
    /// the saved teamModeUnlock flag alone keeps Update from retrying.
    /// </summary>
    private bool isUnlockAnimationPlaying;
    /// <summary>
    /// Same guard for the mini-game unlock; OnEnter clears it.
    /// </summary>
    private bool isUnlockMiniGame;
    /// <summary>
    /// Delays the real unlock so the effect animation can play first; the animation methods start
    /// these timers and Update advances and stops them.
    /// </summary>
    private TimedTask2 animationUnlockTeamModeTimer = new TimedTask2(false, 1.34f);
    private TimedTask2 animationUnlockMiniGameTimer = new TimedTask2(false, 1.34f);
    public GameStateMainMenu()
    {
        stateType = GAMESTATETYPE.GameStateMainMenu;
    }
    public override void OnEnter()
    {
        // clean up all remaining sounds
        UnitySingletonPersistent<SoundManager>.Instance.Scene1FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene2FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene3FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.Scene4FadeOut(0.5f);
        UnitySingletonPersistent<SoundManager>.Instance.CreditFadeOut(0.5f);
        // The title music fades in only when it is not already playing, so re-entering the menu
        // does not restart it.
        if (!UnitySingletonPersistent<SoundManager>.Instance.musicTitle.isPlaying)
        {
            UnitySingletonPersistent<SoundManager>.Instance.TitleFadeIn(1.5f);
        }

        UnitySingletonPersistent<UIManager>.Instance.windowPlayLevel.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuToolTip.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuBackground.SetActive(true);


        // ParticleBox must exist under the background, because a null result from Find makes the
        // foreach throw; each of its direct children is switched on at every entry.
        Transform particleBox = UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuBackground.transform.Find("ParticleBox");
        foreach (Transform child in particleBox)
        {
            child.gameObject.SetActive(true);
        }

        // Iterating a Transform visits only direct children; each child with a ButtonHover must
        // also have a Button, or the next line throws, and this undoes what OnExit disabled.
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform)
        {
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = true;
                child.GetComponent<UnityEngine.UI.Button>().enabled = true;
            }
        }

        if (UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode())
        {
            UnitySingletonPersistent<UIManager>.Instance.godModeText.gameObject.SetActive(true);
        }
        else
        {
            UnitySingletonPersistent<UIManager>.Instance.godModeText.gameObject.SetActive(false);
        }

        // An empty name hides the change-player button; otherwise the label shows the localized
        // welcome text, a space, the name, a line break and the localized change-user text.
        if (UnitySingletonPersistent<PlayerManager>.Instance.playerName == string.Empty)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform.Find("MainMenu_BtnChangePlayer").gameObject.SetActive(false);
        }
        else
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform.Find("MainMenu_BtnChangePlayer").gameObject.SetActive(true);
            UnitySingletonPersistent<UIManager>.Instance.MainMenu_ChangePlayerText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-Welcome"] + " "
                + UnitySingletonPersistent<PlayerManager>.Instance.playerName + System.Environment.NewLine + UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonChangeUser"];
        }

        // N0 gives group separators and no decimals, so 12345 shows as 12,345 under an English
        // culture.
        UnitySingletonPersistent<UIManager>.Instance.MainMenu_PlayerCoinsText.text = UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString("N0");

        // Each mode button is enabled when its unlock flag is saved in PlayerManager or god mode
        // is on, and disabled otherwise.
        if (UnitySingletonPersistent<PlayerManager>.Instance.teamModeUnlock)
        {
            UnitySingletonPersistent<UIManager>.Instance.EnableTeamModeButton(true);
        }
        else if (UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode()) // test mode
        {
            UnitySingletonPersistent<UIManager>.Instance.EnableTeamModeButton(true);
        }
        else
        {
            UnitySingletonPersistent<UIManager>.Instance.EnableTeamModeButton(false);
        }

        if (UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock)
        {
            UnitySingletonPersistent<UIManager>.Instance.EnableMiniGameButton(true);
        }
        else if (UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode()) // test mode
        {
            UnitySingletonPersistent<UIManager>.Instance.EnableMiniGameButton(true);
        }
        else
        {
            UnitySingletonPersistent<UIManager>.Instance.EnableMiniGameButton(false);
        }

        // Clearing both guards lets a pending unlock start on this entry; both paths must exist
        // under MenuFramework, since a null from Find makes GetComponent throw.
        isUnlockAnimationPlaying = false;
        animator = UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnTeamMode/UnlockEffect").GetComponent<Animator>();
        isUnlockMiniGame = false;
        animatorMiniGame = UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform.Find("MenuFramework/MainMenu_BtnMiniGame/UnlockEffect").GetComponent<Animator>();
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuToolTip.SetActive(false);
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogMainMenu.transform)
        {
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = false;
                child.GetComponent<UnityEngine.UI.Button>().enabled = false;
            }
        }
    }

    public override void Update()
    {
        // Only one team-mode unlock can start per state entry, because the flag is cleared only in
        // OnEnter. A total of CoinsToUnlockTeamMode or more unlocks the mode.
        if (!UnitySingletonPersistent<PlayerManager>.Instance.teamModeUnlock && !isUnlockAnimationPlaying && UnitySingletonPersistent<PlayerManager>.Instance.totalCoins >= UnitySingletonPersistent<ConfigManager>.Instance.CoinsToUnlockTeamMode)
        {
            isUnlockAnimationPlaying = true;
            UnlockTeamModeAnimation();
        }

        // The mini-game unlocks once the egg level has been played but eggLevelUnlock is still
        // unsaved; isUnlockMiniGame limits this to one start per entry.
        if (UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock == false && UnitySingletonPersistent<PlayerManager>.Instance.eggLevelPlayed == true && isUnlockMiniGame == false)
        {
            isUnlockMiniGame = true;
            UnlockMiniGameAnimation();
        }

        // AddTime runs once per frame while the timer is active; when time is up it is reset and
        // deactivated before the unlock, so the unlock does not repeat on later frames.
        if (animationUnlockTeamModeTimer.GetActive())
        {
            animationUnlockTeamModeTimer.AddTime();
            if (animationUnlockTeamModeTimer.IsTimeUp())
            {
                animationUnlockTeamModeTimer.Reset();
                animationUnlockTeamModeTimer.SetActive(false);
                UnlockTeamMode();
            }
        }

        if (animationUnlockMiniGameTimer.GetActive())
        {
            animationUnlockMiniGameTimer.AddTime();
            if (animationUnlockMiniGameTimer.IsTimeUp())
            {
                animationUnlockMiniGameTimer.Reset();
                animationUnlockMiniGameTimer.SetActive(false);
                UnlockMiniGame();
            }
        }

        ProcessInput();
    }

    public void UnlockTeamModeAnimation()
    {
        // With no animator the timer never starts, so the team mode stays locked for this visit,
        // because isUnlockAnimationPlaying remains set until the next OnEnter.
        if (animator == null)
        {
            return;
        }

        animator.gameObject.SetActive(true);
        animator.Play("UnlockEffect", 0, 0f); // Force to restart animation from frame 0
        animationUnlockTeamModeTimer.SetActive(true);
        UnitySingletonPersistent<SoundManager>.Instance.PlayUnlockButtonStart();
    }

    /// <summary>
    /// Reached from Update after the timer that UnlockTeamModeAnimation starts only when animator
    /// is non-null; saving the flag keeps Update's condition false on later entries.
    /// </summary>
    public void UnlockTeamMode()
    {
        animator.gameObject.SetActive(false);
        UnitySingletonPersistent<PlayerManager>.Instance.teamModeUnlock = true;
        UnitySingletonPersistent<UIManager>.Instance.EnableTeamModeButton(true);
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
        UnitySingletonPersistent<SoundManager>.Instance.PlayUnlockTeamMode();
    }

    public void UnlockMiniGameAnimation()
    {
        if (animatorMiniGame == null)
        {
            return;
        }

        animatorMiniGame.gameObject.SetActive(true);
        animatorMiniGame.Play("UnlockEffect", 0, 0f); // Force to restart animation from frame 0
        animationUnlockMiniGameTimer.SetActive(true);
        UnitySingletonPersistent<SoundManager>.Instance.PlayUnlockButtonStart();
    }

    /// <summary>
    /// Mirrors UnlockTeamMode for the egg mini-game; saving eggLevelUnlock makes the check in
    /// Update fail from then on.
    /// </summary>
    public void UnlockMiniGame()
    {
        animatorMiniGame.gameObject.SetActive(false);
        UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock = true;
        UnitySingletonPersistent<UIManager>.Instance.EnableMiniGameButton(true);
        UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonEggPop();
    }

    public void ProcessInput()
    {
        //Toggle God mode
        if ((Input.GetKey(KeyCode.RightAlt) && Input.GetKey(KeyCode.RightControl)) || (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftControl)))
        {
            // Either right or left Ctrl+Alt pair must be held; GetKeyDown is true only on the
            // frame J goes down, so each press flips god mode once, and both mode buttons follow
            // the new setting without consulting the saved unlock flags.
            if (Input.GetKeyDown(KeyCode.J))
            {
                if (UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode())
                {
                    UnitySingletonPersistent<ConfigManager>.Instance.SetGodMode(false);
                    UnitySingletonPersistent<UIManager>.Instance.godModeText.gameObject.SetActive(false);
                    UnitySingletonPersistent<UIManager>.Instance.EnableTeamModeButton(false);
                    UnitySingletonPersistent<UIManager>.Instance.EnableMiniGameButton(false);
                }
                else
                {
                    UnitySingletonPersistent<ConfigManager>.Instance.SetGodMode(true);
                    UnitySingletonPersistent<UIManager>.Instance.godModeText.gameObject.SetActive(true);
                    UnitySingletonPersistent<UIManager>.Instance.EnableTeamModeButton(true);
                    UnitySingletonPersistent<UIManager>.Instance.EnableMiniGameButton(true);
                }
            }
        }

        // Releasing G plays the large-candy eating sound with argument 1, whatever the god-mode
        // setting.
        if (Input.GetKeyUp(KeyCode.G))
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlayEatLargeCandy(1);
        }
    }
}
