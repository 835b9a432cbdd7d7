/*
 * Shows the main-menu tooltip dialog while the pointer is over a main-menu element and fills its
 * text from the language dictionary, chosen by the GameObject's name. Both enter and exit act only
 * while the game state is the main menu. The team-mode and mini-game buttons pick their text by
 * unlock flags, and the locked team-mode text fills in coin placeholders. Hovering the coin text
 * also plays a hover sound and sends an analytics event carrying the coin total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

using UnityEngine.Analytics;

public class MainMenuToolTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public void OnPointerEnter(PointerEventData eventData)
    {
        // In any other state, hovering neither shows the dialog nor changes its text.
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateMainMenu)
        {
            // The dialog is activated before the name is checked, so a name not listed shows it
            // with whatever text it already held.
            UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuToolTip.SetActive(true);
            // Exact, case-sensitive name matches.
            if (gameObject.name == "CoinText")
            {
                UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-Coin-ToolTip"];
                UnitySingletonPersistent<SoundManager>.Instance.PlayUIButtonBubbleHover();

                // Sends a custom analytics event named coinTextHover with the player's total coins
                // as its one parameter.
                Analytics.CustomEvent("coinTextHover",
                new Dictionary<string, object>
                {
                    { "coins", UnitySingletonPersistent<PlayerManager>.Instance.totalCoins },
                });
            }
            else if (gameObject.name == "MainMenu_BtnChangePlayer")
            {
                UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonChangeUser-ToolTip"];
            }
            else if (gameObject.name == "MainMenu_BtnPlayAdventure")
            {
                UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonPlay-ToolTip"];
            }
            else if (gameObject.name == "MainMenu_BtnTeamMode")
            {
                if (UnitySingletonPersistent<PlayerManager>.Instance.teamModeUnlock == true)
                {
                    UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonTeamMode-ToolTip"];
                }
                else
                {
                    // Replaces {{UnlockCoins}} and {{Coins}} with N0-formatted numbers, which use
                    // the current culture's group separators and no decimals, so 12500 becomes
                    // "12,500" under en-US. {{NewLine}} becomes the platform newline.
                    UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text =
                        UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonTeamModeDisable-ToolTip"].Replace("{{UnlockCoins}}",
                        UnitySingletonPersistent<ConfigManager>.Instance.CoinsToUnlockTeamMode.ToString("N0")).Replace("{{Coins}}",
                        UnitySingletonPersistent<PlayerManager>.Instance.totalCoins.ToString("N0")).Replace("{{NewLine}}",
                        System.Environment.NewLine);
                }
            }
            else if (gameObject.name == "MainMenu_BtnMiniGame")
            {
                if (UnitySingletonPersistent<PlayerManager>.Instance.eggLevelUnlock == true)
                {
                    UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonMiniGame-ToolTip"];
                }
                else
                {
                    UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonMiniGameDisable-ToolTip"];
                }
            }
            else if (gameObject.name == "MainMenu_BtnOption")
            {
                UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonOptions-ToolTip"];
            }
            else if (gameObject.name == "MainMenu_BtnHelp")
            {
                UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonHelp-ToolTip"];
            }
            else if (gameObject.name == "MainMenu_BtnExit")
            {
                UnitySingletonPersistent<UIManager>.Instance.MainMenu_ToolTipText.text = UnitySingletonPersistent<LanguageManager>.Instance.baseLanguageDict["MainMenu-ButtonQuit-ToolTip"];
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // If the state left the main menu during the hover, the dialog is left as it is.
        if (UnitySingletonPersistent<StateManager>.Instance.GetGameStateSystem().CurrentStateType == GAMESTATETYPE.GameStateMainMenu)
        {
            UnitySingletonPersistent<UIManager>.Instance.dialogMainMenuToolTip.SetActive(false);
        }
    }

}
