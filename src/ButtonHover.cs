/*
 * Gives the game's UI buttons their hover feedback and click behaviour, choosing what each one
 * does from its GameObject name. Start caches the Image's current sprite, looks up a hover sprite
 * for main-menu buttons and subscribes ButtonClick to the Button's onClick. Pointer enter and exit
 * swap the sprite and cursor and play a sound. ButtonClick matches the name against fixed strings
 * and calls one handler, which usually plays a click sound, records in a UIManager "from" field
 * where a dialog was opened, and asks the game state system for a new state. The matching OK,
 * Cancel, Yes or No handler later reads that field to pick the state to go back to, so a dialog
 * has to be opened through a handler that sets its field.
 */
using System;
using System.IO;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using TMPro;
using UnityEngine.Analytics;

/// <summary>
/// The same component sits on many buttons, and its behaviour is picked only by gameObject.name, so
/// renaming a button in the scene cuts it off from its click handler and hover sprite without any
/// error.
/// </summary>
public class ButtonHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Set in Start and used by the exit and click handlers to restore the resting sprite.
    /// </summary>
    private Image buttonImage;
    /// <summary>
    /// Whatever the Image shows when Start runs; it becomes the restore target for buttons that
    /// have a hover sprite, other than the two main-menu buttons whose resting sprite comes from
    /// UIManager.
    /// </summary>
    private Sprite normalSprite;
    /// <summary>
    /// Null for every name GetButtonHoverSprite does not list; null turns off sprite swapping and
    /// plays the bubble sounds instead of the wood sounds.
    /// </summary>
    private Sprite hoverSprite;

    /// <summary>
    /// Public, but Start overwrites it with the loaded resource, so a value set in the inspector
    /// does not last past Start.
    /// </summary>
    public Texture2D cursorHand;

    /// <summary>
    /// Checked first by the hover, exit and click handlers; it starts true and changes only through
    /// SetEnable.
    /// </summary>
    private bool buttonEnabled = true;

    /// <summary>
    /// Needs an Image and a Button on the same GameObject; if either is missing GetComponent
    /// returns null and the next member access throws, so the rest of Start does not run.
    /// </summary>
    void Start()
    {
        buttonImage = GetComponent<Image>();
        normalSprite = buttonImage.sprite;
        // Only the six main-menu names read UIManager here, so those buttons need the UIManager
        // singleton to exist by the time Start runs.
        hoverSprite = GetButtonHoverSprite(this.gameObject.name);
        GetComponent<Button>().onClick.AddListener(ButtonClick);
        // Resources.Load finds an asset named HandCursor under a Resources folder; if it is
        // missing or not a Texture2D the as-cast gives null, and SetCursor then shows the default
        // cursor instead of a hand.
        cursorHand = Resources.Load("HandCursor") as Texture2D;
    }

    /// <summary>
    /// Keyboard shortcuts for the name dialog: Return acts as OK and Escape as Cancel. They run in
    /// any ButtonHover, whatever button it sits on, and only while the state is GameStateEnterName;
    /// GetKeyUp is true on the single frame the key is released.
    /// </summary>
    void Update()
    {
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateEnterName)
        {
            if (Input.GetKeyUp(KeyCode.Return))
            {
                EnterNameButtonOk();
            }
            else if (Input.GetKeyUp(KeyCode.Escape))
            {
                EnterNameButtonCancel();
            }
        }
    }

    /// <summary>
    /// Only sets the flag; it leaves Button.interactable and the current sprite as they are, so the
    /// Button still raises onClick and ButtonClick returns early instead.
    /// </summary>
    public void SetEnable(bool _enable)
    {
        buttonEnabled = _enable;
    }

    /// <summary>
    /// Disabled buttons get no cursor change, sprite or sound. The Vector2(10, 4) hotspot is the
    /// pixel offset inside the cursor texture that acts as the click point.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!buttonEnabled) return;
        Cursor.SetCursor(cursorHand, new Vector2(10, 4), CursorMode.Auto);
        // A hover sprite marks a main-menu button, which gets the wood sound; every other button
        // keeps its sprite and gets the bubble sound.
        if (hoverSprite != null)
        {
            GetComponent<Image>().sprite = hoverSprite;
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodHover();
        }
        else
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleHover();
        }
    }

    /// <summary>
    /// Reverses OnPointerEnter: restores the resting sprite, sets the keyboard selection and resets
    /// the cursor.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (!buttonEnabled) return;
        if (hoverSprite != null)
        {
            // These two buttons take their resting sprite from UIManager, picked by buttonEnabled,
            // instead of the sprite captured in Start.
            if (this.gameObject.name == "MainMenu_BtnTeamMode" || this.gameObject.name == "MainMenu_BtnMiniGame")
            {
                if (buttonEnabled)
                {
                    buttonImage.sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_Button;
                }
                else
                {
                    buttonImage.sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonDisable;
                }
            }
            else
            {
                buttonImage.sprite = normalSprite;
            }
        }
        // While the name dialog is open, focus goes back to the name input field so typing can go
        // on after the pointer leaves a button; in any other state the selection is cleared.
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateEnterName)
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(UnitySingletonPersistent<UIManager>.Instance.enterName_Input.gameObject);
        }
        else
        {
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
        }
        // A null texture gives back the system default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// The name literals below are all different, so at most one handler runs per click; a name
    /// that matches none of them only gets the sprite, selection and cursor reset at the end.
    /// </summary>
    public void ButtonClick()
    {
        if (!buttonEnabled) return;

        if (this.gameObject.name == "MainMenu_BtnPlayAdventure")
        {
            MainMenuButtonPlay();
        }

        if (this.gameObject.name == "MainMenu_BtnTeamMode")
        {
            MainMenuButtonTeamMode();
        }

        if (this.gameObject.name == "MainMenu_BtnMiniGame")
        {
            MainMenuButtonMiniGame();
        }

        if (this.gameObject.name == "MainMenu_BtnOption")
        {
            MainMenuButtonOption();
        }

        if (this.gameObject.name == "MainMenu_BtnHelp")
        {
            MainMenuButtonHelp();
        }

        if (this.gameObject.name == "MainMenu_BtnExit")
        {
            MainMenuButtonExit();
        }

        if (this.gameObject.name == "MainMenu_BtnChangePlayer")
        {
            MainMenuButtonChangePlayer();
        }

        if (this.gameObject.name == "CreatePlayer_BtnCreate")
        {
            CreatePlayerButtonCreate();
        }

        if (this.gameObject.name == "CreatePlayer_BtnDelete")
        {
            CreatePlayerButtonDelete();
        }

        if (this.gameObject.name == "CreatePlayer_BtnOk")
        {
            CreatePlayerButtonOk();
        }

        if (this.gameObject.name == "CreatePlayer_BtnCancel")
        {
            CreatePlayerButtonCancel();
        }

        if (this.gameObject.name == "EnterName_BtnOk")
        {
            EnterNameButtonOk();
        }

        if (this.gameObject.name == "EnterName_BtnCancel")
        {
            EnterNameButtonCancel();
        }

        if (this.gameObject.name == "PlayLevelToolBar_BtnMenu")
        {
            PlayLevelToolBarButtonMenu();
        }

        if (this.gameObject.name == "PopMenu_BtnContinue")
        {
            PopMenuButtonContinue();
        }

        if (this.gameObject.name == "PopMenu_BtnOption")
        {
            PopMenuButtonOption();
        }

        if (this.gameObject.name == "PopMenu_BtnHelp")
        {
            PopMenuButtonHelp();
        }

        if (this.gameObject.name == "PopMenu_BtnMainMenu")
        {
            PopMenuButtonMainMenu();
        }

        if (this.gameObject.name == "Option_BtnOK")
        {
            OptionButtonOk();
        }

        if (this.gameObject.name == "Help_BtnClose")
        {
            HelpButtonClose();
        }

        if (this.gameObject.name == "Help_BtnPrev")
        {
            HelpButtonPrev();
        }

        if (this.gameObject.name == "Help_BtnNext")
        {
            HelpButtonNext();
        }

        if (this.gameObject.name == "Confirm_BtnYes")
        {
            ConfirmButtonYes();
        }

        if (this.gameObject.name == "Confirm_BtnNo")
        {
            ConfirmButtonNo();
        }
        
        if (this.gameObject.name == "Credits_BtnOk")
        {
            CreditsButtonOk();
        }

        if (this.gameObject.name == "Retry_BtnRetry")
        {
            RetryButtonRetry();
        }

        if (this.gameObject.name == "Score_BtnMainMenu")
        {
            ScoreButtonMainMenu();
        }

        if (this.gameObject.name == "Score_BtnNext")
        {
            ScoreButtonNext();
        }

        if (this.gameObject.name == "LevelMessage_BtnOk")
        {
            LevelMessageButtonOk();
        }

        // Puts the resting sprite back after the click. Unlike OnPointerExit, only the team-mode
        // button uses the UIManager sprite here, so the mini-game button gets the normalSprite
        // captured in Start.
        if (hoverSprite != null)
        {
            if (this.gameObject.name == "MainMenu_BtnTeamMode")
            {
                if (buttonEnabled)
                {
                    buttonImage.sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_Button;
                }
                else
                {
                    buttonImage.sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonDisable;
                }
            }
            else
            {
                buttonImage.sprite = normalSprite;
            }
        }
        // Clearing the selection stops the clicked button from keeping keyboard focus, so a later
        // Return or Escape does not re-trigger it; while the name dialog stays open, the name
        // input field keeps it.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateEnterName ? UnitySingletonPersistent<UIManager>.Instance.enterName_Input.gameObject : null);
        // Resets the cursor here because the handler may have hidden this button, and then no
        // pointer-exit event would reset it.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// Maps the six main-menu button names to the same shared hover sprite and returns null for any
    /// other name, including null.
    /// </summary>
    public Sprite GetButtonHoverSprite(string _name)
    {
        Sprite sprite = null;
        switch(_name)
        {
            case "MainMenu_BtnPlayAdventure":
                sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonHover;
                break;
            case "MainMenu_BtnTeamMode":
                sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonHover;
                break;
            case "MainMenu_BtnMiniGame":
                sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonHover;
                break;
            case "MainMenu_BtnOption":
                sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonHover;
                break;
            case "MainMenu_BtnHelp":
                sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonHover;
                break;
            case "MainMenu_BtnExit":
                sprite = UnitySingletonPersistent<UIManager>.Instance.mainMenu_ButtonHover;
                break;
        }
        return sprite;
    }

    #region MainMenu
    
    /// <summary>
    /// Saves the entry point in playLevelFrom before any detour, so EnterNameButtonOk can start the
    /// right mode after a name is entered. Order of checks: a blank or all-whitespace player name
    /// opens the name dialog, otherwise a pending market video is shown, otherwise the single level
    /// starts.
    /// </summary>
    public void MainMenuButtonPlay()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodClick();
        UnitySingletonPersistent<UIManager>.Instance.playLevelFrom = "MainMenu_AdventureButton";
        if (UnitySingletonPersistent<PlayerManager>.Instance.playerName.Trim() == string.Empty)
        {
            UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom = "MainMenu";
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateEnterName);
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.showMarketVideo)
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateShowVideo);
        }
        else
        {
            UnitySingletonPersistent<UIManager>.Instance.StartSingleLevel();
        }
    }

    /// <summary>
    /// Same flow as the adventure button, but it does something only when team mode is unlocked or
    /// god mode is on; a locked button does nothing at all, with no sound.
    /// </summary>
    public void MainMenuButtonTeamMode()
    {
        if (UnitySingletonPersistent<PlayerManager>.Instance.teamModeUnlock || UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode())
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodClick();
            UnitySingletonPersistent<UIManager>.Instance.playLevelFrom = "MainMenu_TeamModeButton";
            if (UnitySingletonPersistent<PlayerManager>.Instance.playerName.Trim() == string.Empty)
            {
                UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom = "MainMenu";
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateEnterName);
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.showMarketVideo)
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateShowVideo);
            }
            else
            {
                UnitySingletonPersistent<UIManager>.Instance.StartTeamLevel();
            }
        }
    }

    /// <summary>
    /// Same flow again, gated by eggLevelUnlock or god mode, and ends in StartMiniLevel.
    /// </summary>
    public void MainMenuButtonMiniGame()
    {
        if (UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock || UnitySingletonPersistent<ConfigManager>.Instance.GetGodMode())
        {
            UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodClick();
            UnitySingletonPersistent<UIManager>.Instance.playLevelFrom = "MainMenu_MiniGameButton";
            if (UnitySingletonPersistent<PlayerManager>.Instance.playerName.Trim() == string.Empty)
            {
                UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom = "MainMenu";
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateEnterName);
            }
            else if (UnitySingletonPersistent<PlayerManager>.Instance.showMarketVideo)
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateShowVideo);
            }
            else
            {
                UnitySingletonPersistent<UIManager>.Instance.StartMiniLevel();
            }
        }
    }

    /// <summary>
    /// Sets optionDialogFrom so OptionButtonOk goes back to the main menu.
    /// </summary>
    public void MainMenuButtonOption()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodClick();
        UnitySingletonPersistent<UIManager>.Instance.optionDialogFrom = "MainMenu";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateOption);
    }

    /// <summary>
    /// Sets helpDialogFrom so HelpButtonClose goes back to the main menu.
    /// </summary>
    public void MainMenuButtonHelp()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodClick();
        UnitySingletonPersistent<UIManager>.Instance.helpDialogFrom = "MainMenu";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateHelp);
    }
    
    /// <summary>
    /// The confirm text is set before the state change, using key Confirm-Message3 from the
    /// language dictionary; a missing key makes the indexer throw. The "MainMenu" origin makes
    /// ConfirmButtonYes quit the application.
    /// </summary>
    public void MainMenuButtonExit()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonWoodClick();
        UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom = "MainMenu";
        UnitySingletonPersistent<UIManager>.Instance.SetConfirmText(UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-Message3"]);
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateConfirm);
    }
    
    #endregion

    #region CreatePlayer

    /// <summary>
    /// Saves the current name in oldPlayerName so CreatePlayerButtonCancel can switch back to it.
    /// </summary>
    public void MainMenuButtonChangePlayer()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<PlayerManager>.Instance.oldPlayerName = UnitySingletonPersistent<PlayerManager>.Instance.playerName;
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCreatePlayer);
    }

    /// <summary>
    /// Caps the user list at ten: with ten or more users the click is ignored with no sound;
    /// otherwise the name dialog opens with origin "CreatePlayer".
    /// </summary>
    public void CreatePlayerButtonCreate()
    {
        if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Count >= 10)
        {
            return;
        }
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom = "CreatePlayer";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateEnterName);
    }

    /// <summary>
    /// Deletes the current player: takes the name out of the user list and deletes the file
    /// user_&lt;name&gt;.txt in the config folder (File.Delete does not throw when the file is
    /// absent). It then makes GetFirstUser's result the saved current player, resets the player
    /// state first and only then applies the name and loads that user's data.
    /// </summary>
    public void CreatePlayerButtonDelete()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        string deleteUserName = UnitySingletonPersistent<PlayerManager>.Instance.playerName;
        string userConfigPath = Path.Combine(UnitySingletonPersistent<ConfigManager>.Instance.configFolder, "user_" + deleteUserName + ".txt");
        UnitySingletonPersistent<ConfigManager>.Instance.userList.Remove(deleteUserName);
        File.Delete(userConfigPath);

        string firstUser = UnitySingletonPersistent<ConfigManager>.Instance.GetFirstUser();
        UnitySingletonPersistent<ConfigManager>.Instance.PlayerName = firstUser;
        UnitySingletonPersistent<ConfigManager>.Instance.SaveConfigData();
        UnitySingletonPersistent<PlayerManager>.Instance.NewPlayerReset();
        UnitySingletonPersistent<PlayerManager>.Instance.playerName = firstUser;
        UnitySingletonPersistent<PlayerManager>.Instance.LoadPlayerData(firstUser);

        // The dialog is refreshed only when the create-player state is active; the as-cast gives a
        // GameStateCreatePlayer there.
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateCreatePlayer)
        {
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStateCreatePlayer).RefreshDialog();
        }
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDeleteUser();
    }

    public void CreatePlayerButtonOk()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
    }

    /// <summary>
    /// Switches back to the player saved by MainMenuButtonChangePlayer only if that name is still
    /// in the user list, which it may not be after a delete; either way it returns to the main
    /// menu.
    /// </summary>
    public void CreatePlayerButtonCancel()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(UnitySingletonPersistent<PlayerManager>.Instance.oldPlayerName))
        {
            UnitySingletonPersistent<PlayerManager>.Instance.ChangePlayerTo(UnitySingletonPersistent<PlayerManager>.Instance.oldPlayerName);
        }
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
    }

    #endregion

    #region EnterName

    /// <summary>
    /// Goes back to whichever screen opened the dialog; any other enterNameDialogFrom value plays
    /// the sound and leaves the state as it is.
    /// </summary>
    public void EnterNameButtonCancel()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom == "MainMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom == "CreatePlayer")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCreatePlayer);
        }
    }

    /// <summary>
    /// A blank or all-whitespace entry re-selects and activates the input field and returns without
    /// sound or state change, so the dialog stays open.
    /// </summary>
    public void EnterNameButtonOk()
    {
        if (UnitySingletonPersistent<UIManager>.Instance.enterName_Input.text.Trim() == string.Empty)
        {
            UnitySingletonPersistent<UIManager>.Instance.enterName_Input.Select();
            UnitySingletonPersistent<UIManager>.Instance.enterName_Input.ActivateInputField();
            return;
        }
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom == "MainMenu")
        {
            // Uses the trimmed text, so "  Ann " is looked up and stored as "Ann"; an existing
            // name switches to that player and a new one creates a player.
            string newPlayerName = UnitySingletonPersistent<UIManager>.Instance.enterName_Input.text.Trim();
            if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(newPlayerName))
            {
                UnitySingletonPersistent<PlayerManager>.Instance.ChangePlayerTo(newPlayerName);
            }
            else
            {
                UnitySingletonPersistent<PlayerManager>.Instance.CreateNewPlayer(newPlayerName);
            }

            // Checked after the switch or create, so it reads the flag as PlayerManager left it
            // for the chosen player; otherwise playLevelFrom, set by the main-menu button that
            // opened the dialog, picks the mode to start.
            if (UnitySingletonPersistent<PlayerManager>.Instance.showMarketVideo)
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateShowVideo);
            }
            else if (UnitySingletonPersistent<UIManager>.Instance.playLevelFrom == "MainMenu_AdventureButton")
            {
                UnitySingletonPersistent<UIManager>.Instance.StartSingleLevel();
            }
            else if (UnitySingletonPersistent<UIManager>.Instance.playLevelFrom == "MainMenu_TeamModeButton")
            {
                UnitySingletonPersistent<UIManager>.Instance.StartTeamLevel();
            }
            else if (UnitySingletonPersistent<UIManager>.Instance.playLevelFrom == "MainMenu_MiniGameButton")
            {
                UnitySingletonPersistent<UIManager>.Instance.StartMiniLevel();
            }
            else
            {
                // An unrecognised playLevelFrom leaves the state unchanged, so the name dialog
                // stays open even though the player has been switched or created.
                return;
            }
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.enterNameDialogFrom == "CreatePlayer")
        {
            // Same switch-or-create on the trimmed name, after which control returns to the
            // create-player screen instead of starting a level.
            string newPlayerName = UnitySingletonPersistent<UIManager>.Instance.enterName_Input.text.Trim();
            if (UnitySingletonPersistent<ConfigManager>.Instance.userList.Contains(newPlayerName))
            {
                UnitySingletonPersistent<PlayerManager>.Instance.ChangePlayerTo(newPlayerName);
            }
            else
            {
                UnitySingletonPersistent<PlayerManager>.Instance.CreateNewPlayer(newPlayerName);
            }

            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCreatePlayer);
        }
    }

    #endregion
    
    #region PlayLevelToolBar

    /// <summary>
    /// Opening the pause menu is left entirely to UIManager.PopMenu.
    /// </summary>
    public void PlayLevelToolBarButtonMenu()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<UIManager>.Instance.PopMenu();
    }
    
    #endregion

    #region PopMenu

    /// <summary>
    /// Leaves the pause menu and goes back to the running level state.
    /// </summary>
    public void PopMenuButtonContinue()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
    }

    /// <summary>
    /// Sets optionDialogFrom to "PopMenu" so that OK on the options dialog returns to the pause
    /// menu rather than the main menu.
    /// </summary>
    public void PopMenuButtonOption()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<UIManager>.Instance.optionDialogFrom = "PopMenu";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateOption);
    }

    /// <summary>
    /// Sets helpDialogFrom to "PopMenu" so Close returns to the pause menu.
    /// </summary>
    public void PopMenuButtonHelp()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<UIManager>.Instance.helpDialogFrom = "PopMenu";
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateHelp);
    }

    /// <summary>
    /// Confirm text from key Confirm-Message4; the "PopMenu" origin makes Yes abandon the level and
    /// No reopen the pause menu.
    /// </summary>
    public void PopMenuButtonMainMenu()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom = "PopMenu";
        UnitySingletonPersistent<UIManager>.Instance.SetConfirmText(UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["Confirm-Message4"]);
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateConfirm);
    }

    #endregion

    #region Option

    /// <summary>
    /// Returns to the screen recorded in optionDialogFrom; any other value plays the sound only.
    /// </summary>
    public void OptionButtonOk()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<UIManager>.Instance.optionDialogFrom == "MainMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.optionDialogFrom == "PopMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePopMenu);
        }
    }

    #endregion

    #region Help

    /// <summary>
    /// Returns to the screen recorded in helpDialogFrom; any other value plays the sound only.
    /// </summary>
    public void HelpButtonClose()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<UIManager>.Instance.helpDialogFrom == "MainMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.helpDialogFrom == "PopMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePopMenu);
        }
    }

    /// <summary>
    /// No sound here. The current state has to be a GameStateHelp; in any other state the as-cast
    /// yields null and the call throws a NullReferenceException.
    /// </summary>
    public void HelpButtonPrev()
    {
        (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStateHelp).PrevPage();
    }

    /// <summary>
    /// Same requirement as HelpButtonPrev: the current state must be GameStateHelp for the as-cast
    /// to work.
    /// </summary>
    public void HelpButtonNext()
    {
        (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStateHelp).NextPage();
    }

    #endregion

    #region Confirm

    /// <summary>
    /// Acts on confirmDialogFrom. "MainMenu" quits the application, which has no effect inside the
    /// editor.
    /// </summary>
    public void ConfirmButtonYes()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();

        if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "MainMenu")
        {
            Application.Quit();
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "PopMenu")
        {
            // Logs the abandoned level as a levelOver event with isSuccess "Cancel" and the
            // current level, time left and coins.
            Analytics.CustomEvent("levelOver", new Dictionary<string, object>
            {
                { "levelID", UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID },
                { "leftTime", UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime },
                { "isSuccess", "Cancel" },
                { "coins", UnitySingletonPersistent<PlayerManager>.Instance.totalCoins }
            });
            if (UnitySingletonPersistent<AnalyticsManager>.Instance.selfAnalytics)
            {
                // The second value is the time used: levelSuccessTime minus time left, so 120 and
                // 45 send "75".
                UnitySingletonPersistent<AnalyticsManager>.Instance.StartUploadLevel(
                    UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID.ToString(),
                    (UnitySingletonPersistent<LevelManager>.Instance.levelSuccessTime - UnitySingletonPersistent<PlayerManager>.Instance.currentLeftTime).ToString(),
                    "Cancel",
                    UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString()
                    );
            }
            // Clears the level's checker and hides the toolbar and level window before going to
            // the main menu, because this path leaves the level without the usual score screen.
            UnitySingletonPersistent<GameManager>.Instance.ClearSnakeCandyChecker();
            UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(false);
            UnitySingletonPersistent<UIManager>.Instance.windowPlayLevel.SetActive(false);
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "MainMenu-ReplayAdventureMode")
        {
            // Restarts adventure mode from level 1 and saves it. The state change has to come
            // first so that CurrentState is the GameStatePlayLevel that OpenLevel is called on.
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 1;
            UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "MainMenu-ReplayTeamMode")
        {
            // Team-mode replay, the same as above but starting from level 41 and storing it in
            // teamLevelID.
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 41;
            UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
    }

    /// <summary>
    /// Never changes player data: the "PopMenu" origin reopens the pause menu, and every other
    /// known origin goes to the main menu.
    /// </summary>
    public void ConfirmButtonNo()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "MainMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "PopMenu")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePopMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "MainMenu-ReplayAdventureMode")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<UIManager>.Instance.confirmDialogFrom == "MainMenu-ReplayTeamMode")
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
    }

    #endregion
    
    #region Credits

    /// <summary>
    /// Hides the credits dialog and its background. If the egg level is still locked, the next
    /// level is set to 61, saved and opened; otherwise the saved single level is reset to 0 and the
    /// main menu is shown.
    /// </summary>
    public void CreditsButtonOk()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();

        UnitySingletonPersistent<UIManager>.Instance.uiBackground.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogCredits.SetActive(false);
        if (!UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock)
        {
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 61;
            UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            // ChangeState comes before OpenLevel so the cast finds the new GameStatePlayLevel.
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
        else
        {   
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 0;
            UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
    }

    #endregion
    
    #region Retry

    /// <summary>
    /// Clears the checker from the failed attempt and opens the level again from the play-level
    /// state; currentLevelID is not changed here.
    /// </summary>
    public void RetryButtonRetry()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<GameManager>.Instance.ClearSnakeCandyChecker();
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
        (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
    }

    #endregion

    #region Score

    /// <summary>
    /// Clears the level's checker before leaving the score screen for the main menu.
    /// </summary>
    public void ScoreButtonMainMenu()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<GameManager>.Instance.ClearSnakeCandyChecker();
        UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
    }

    /// <summary>
    /// Chooses what follows the score screen from currentLevelID. Level 41 goes to the credits.
    /// Level 62 shows the egg end message only when singleLevelID is also 62, otherwise the main
    /// menu.
    /// </summary>
    public void ScoreButtonNext()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        UnitySingletonPersistent<GameManager>.Instance.ClearSnakeCandyChecker();

        if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 41)
        {
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateCredits);
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 62)
        {
            if (UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID == 62)
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateEggLevelEndMessage);
            }
            else
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
            }
        }
        else if (UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID == 61)
        {
            if (UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID == 61)
            {
                UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateTeamModeEndMessage);
            }
        }
        else
        {
            // Any other level, for example 5, goes through ChangeState and then OpenLevel, which
            // decides which level to load.
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStatePlayLevel);
            (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentState as GameStatePlayLevel).OpenLevel();
        }
    }

    #endregion

    #region LevelMessage

    /// <summary>
    /// Acts on the current state. During play it closes the in-level message, unpauses the level
    /// and shows the toolbar again.
    /// </summary>
    public void LevelMessageButtonOk()
    {
        UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleClick();
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStatePlayLevel)
        {
            UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
            UnitySingletonPersistent<UIManager>.Instance.dialogLevelMessage.SetActive(false);
            UnitySingletonPersistent<LevelManager>.Instance.isPaused = false;
            UnitySingletonPersistent<UIManager>.Instance.dialogPlayLevelToolBar.SetActive(true);
        }
        else if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateEggLevelEndMessage)
        {
            // After the egg end message the saved single level goes back to 0 before the main menu
            // opens.
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 0;
            UnitySingletonPersistent<PlayerManager>.Instance.singleLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
        else if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateTeamModeEndMessage)
        {
            // After the team end message teamLevelID is reset to 0 and saved, leaving
            // singleLevelID as it was.
            UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID = 0;
            UnitySingletonPersistent<PlayerManager>.Instance.teamLevelID = UnitySingletonPersistent<PlayerManager>.Instance.currentLevelID;
            UnitySingletonPersistent<PlayerManager>.Instance.SavePlayerData();
            UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().ChangeState(GAMESTATETYPE.GameStateMainMenu);
        }
    }

    #endregion
}
