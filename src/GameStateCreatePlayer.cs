/*
 * Game state for the create-player dialog. Entering rebuilds the player list from ConfigManager's
 * userList and enables the dialog's hover buttons; exiting hides the dialog and disables them
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStateCreatePlayer : FSMGameState
{
    public Transform content;

    public GameStateCreatePlayer()
    {
        stateType = GAMESTATETYPE.GameStateCreatePlayer;
        // Looked up once in the constructor, so UIManager and its dialog must already exist when
        // this state is created.
        content = UnitySingletonPersistent<UIManager>.Instance.dialogCreatePlayer.transform.Find("CreatePlayer_ScrollView/Viewport/Content");
    }

    public override void OnEnter()
    {      
        RefreshDialog();

        UnitySingletonPersistent<SoundManager>.Instance.PlayUIDialogPop();
    }

    public override void OnExit()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(false);
        UnitySingletonPersistent<UIManager>.Instance.dialogCreatePlayer.SetActive(false);

        // Only direct children having a ButtonHover are touched, and their Button is switched
        // along with it.
        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogCreatePlayer.transform)
        {
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = false;
                child.GetComponent<Button>().enabled = false;
            }


        }
    }

    public override void Update()
    {
    }

    public void RefreshDialog()
    {
        UnitySingletonPersistent<UIManager>.Instance.uiBlack.SetActive(true);
        UnitySingletonPersistent<UIManager>.Instance.dialogCreatePlayer.SetActive(true);

        foreach (Transform child in UnitySingletonPersistent<UIManager>.Instance.dialogCreatePlayer.transform)
        {
            if (child.GetComponent<ButtonHover>() != null)
            {
                child.GetComponent<ButtonHover>().enabled = true;
                child.GetComponent<Button>().enabled = true;
            }
        }

        foreach (Transform child in content.transform)
        {
            // Destroy takes effect at the end of the frame, so each old item is also deactivated
            // to vanish at once.
            child.gameObject.SetActive(false);
            GameObject.Destroy(child.gameObject);
        }


        // One item is instantiated per user name, in list order, under the scroll view content.
        foreach (string name in UnitySingletonPersistent<ConfigManager>.Instance.userList)
        {
            GameObject playerNameItem = GameObject.Instantiate(UnitySingletonPersistent<ObjectManager>.Instance.prefabUIPlayerName);
            playerNameItem.transform.Find("Text").GetComponent<Text>().text = name;
            playerNameItem.transform.SetParent(content);

        }

        // Highlights the current player's name in the rebuilt list.
        UnitySingletonPersistent<UIManager>.Instance.ListBoxSelect(UnitySingletonPersistent<PlayerManager>.Instance.playerName);

    }
}
