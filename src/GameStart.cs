using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// The start. The engine built the game's two scenes from scene files, which are not here, so this
/// builds them from the game's own classes: the first scene (publisher logo, studio logo, loading
/// window) and "Main" (the managers, the camera and each scene script on the object its code names).
/// Then it runs the frame loop on the typed commands read from standard input.
/// </summary>
public static class GameStart
{
    /// <summary>
    /// The buttons that ButtonHover.ButtonClick routes, by the UIManager dialog and the path under it
    /// that UIManager.Start finds them at.
    /// </summary>
    static readonly string[][] buttons =
    {
        new[] { "dialogMainMenu", "MainMenu_BtnChangePlayer", "MenuFramework/MainMenu_BtnPlayAdventure", "MenuFramework/MainMenu_BtnTeamMode",
            "MenuFramework/MainMenu_BtnMiniGame", "MenuFramework/MainMenu_BtnOption", "MenuFramework/MainMenu_BtnHelp", "MenuFramework/MainMenu_BtnExit" },
        new[] { "dialogCreatePlayer", "CreatePlayer_BtnCreate", "CreatePlayer_BtnDelete", "CreatePlayer_BtnOk", "CreatePlayer_BtnCancel" },
        new[] { "dialogEnterName", "EnterName_BtnOk", "EnterName_BtnCancel" },
        new[] { "dialogPlayLevelToolBar", "PlayLevelToolBar_BtnMenu" },
        new[] { "dialogPopMenu", "PopMenu_BtnContinue", "PopMenu_BtnOption", "PopMenu_BtnHelp", "PopMenu_BtnMainMenu" },
        new[] { "dialogOption", "Option_BtnOK" },
        new[] { "dialogHelp", "Help_BtnClose", "Help_BtnPrev", "Help_BtnNext" },
        new[] { "dialogConfirm", "Confirm_BtnYes", "Confirm_BtnNo" },
        new[] { "dialogCredits", "Credits_BtnOk" },
        new[] { "dialogRetry", "Retry_BtnRetry" },
        new[] { "dialogScore", "Score_BtnMainMenu", "Score_BtnNext" },
        new[] { "dialogLevelMessage", "BackgroundBottom/LevelMessage_BtnOk" },
    };

    public static void Main(string[] args)
    {
        Build();
        new TypedCommands(Console.Out).Run(Console.In);
    }

    /// <summary>
    /// Registers "Main" and builds the first scene: the publisher logo hands over to the studio
    /// logo, which shows the loading window.
    /// </summary>
    public static void Build()
    {
        SceneManager.Register("Main", BuildMain);
        new GameObject("PublisherLogo", typeof(SpriteRenderer), typeof(PublisherLogoFade));
        GameObject studioLogo = new GameObject("StudioLogo", typeof(SpriteRenderer));
        studioLogo.SetActive(false);
        studioLogo.AddComponent<StudioLogoFade>();
        GameObject loadingWindow = new GameObject("LoadingWindow");
        loadingWindow.SetActive(false);
        Placeholders.Attach<LoadingWindow>(loadingWindow);
        LoadingManager loadingManager = Placeholders.Attach<LoadingManager>(new GameObject("LoadingManager"));
        loadingManager.studioLogo = studioLogo;
        loadingManager.loadingWindow = loadingWindow;
    }

    static T Manager<T>() where T : Component
    {
        return Placeholders.Attach<T>(new GameObject(typeof(T).Name));
    }

    static void Attach<T>(GameObject dialog, params string[] paths) where T : Component
    {
        foreach (string path in paths)
        {
            Placeholders.Attach<T>(dialog.transform.Find(path).gameObject);
        }
    }

    /// <summary>
    /// The "Main" scene. Objects are made in the order their Start needs (SkinManager's skins before
    /// SoundManager.Start builds levels, UIManager's texts before StateManager enters the main menu);
    /// each manager's Init runs once, its settings first.
    /// </summary>
    static void BuildMain()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        Placeholders.Attach<CameraLookat>(camera);
        Placeholders.Attach<CameraZoom>(camera);
        ConfigManager config = Manager<ConfigManager>();
        LanguageManager language = Manager<LanguageManager>();
        Manager<AnalyticsManager>();
        ObjectManager objects = Manager<ObjectManager>();
        GameManager game = Manager<GameManager>();
        Manager<SkinManager>();
        Manager<LevelManager>();
        SoundManager sound = Manager<SoundManager>();
        PlayerManager player = Manager<PlayerManager>();
        UIManager ui = Manager<UIManager>();
        StateManager state = Manager<StateManager>();
        Manager<Factory>();

        config.Init();
        language.Init();
        objects.Init();
        game.Init();
        sound.Init();
        player.Init();
        ui.Init();
        state.Init();

        foreach (string[] dialog in buttons)
        {
            Attach<ButtonHover>((GameObject)typeof(UIManager).GetField(dialog[0]).GetValue(ui), dialog.Skip(1).ToArray());
        }
        Attach<MainMenuToolTip>(ui.dialogMainMenu, "CoinText", "MainMenu_BtnChangePlayer", "MenuFramework/MainMenu_BtnPlayAdventure",
            "MenuFramework/MainMenu_BtnTeamMode", "MenuFramework/MainMenu_BtnMiniGame", "MenuFramework/MainMenu_BtnOption",
            "MenuFramework/MainMenu_BtnHelp", "MenuFramework/MainMenu_BtnExit");
        Attach<PointerUp>(ui.dialogOption, "Option_SliderMusic", "Option_SliderSound", "Option_ToggleIsFullScreen");
        Attach<MouseMaker>(ui.dialogMainMenuBackground, "MouseBox");
        Attach<ParticleMaker>(ui.dialogMainMenuBackground, "ParticleBox");
        Attach<CreditsTextMove>(ui.dialogCredits, "Panel/Credits_Text");
        Placeholders.Attach<BlackFade>(ui.UIFadeBlack.gameObject);
        foreach (string bar in new[] { "Clock", "Length", "Coin", "Killed", "Chest", "Rank", "Diamond", "Boss", "Map" })
        {
            GameObject icon = (GameObject)typeof(UIManager).GetField("toolBar" + bar).GetValue(ui);
            icon.transform.SetParent(ui.dialogPlayLevelToolBar.transform, false);
            if (bar != "Map")
            {
                Attach<BarToolTip>(icon, bar + "ToolTip");
            }
        }
        // The name field sits in its dialog; UIManager.Start finds the option controls in theirs.
        ui.enterName_Input.transform.SetParent(ui.dialogEnterName.transform, false);
        foreach (Selectable control in new Selectable[] { ui.sliderMusic, ui.sliderSound, ui.toggleIsFullScreen })
        {
            UnityEngine.Object.Destroy(control.gameObject);
        }
        ui.levelHintBar.gameObject.SetActive(false);
        // The god mode label's text is the scene's; the code only shows and hides it.
        ui.godModeText.text = "God Mode";
        // The game sets these at run time and tests them for null; the scene leaves them empty.
        ui.mapRedCrossRectTransform = null;
        camera.GetComponent<CameraLookat>().player = null;

        // The score dialog's seven unit labels, which GameStateScore takes in order.
        for (int i = 1; i <= 7; i++)
        {
            ui.dialogScore.transform.Find("Unit/Unit" + i);
        }

        // A scene shows its windows only when a game state opens them.
        foreach (System.Reflection.FieldInfo field in typeof(UIManager).GetFields())
        {
            if (field.FieldType == typeof(GameObject) && (field.Name.StartsWith("dialog") || field.Name.StartsWith("window")))
            {
                ((GameObject)field.GetValue(ui)).SetActive(false);
            }
        }
    }
}

/// <summary>
/// The typed commands of the start, one a line: wait, mouse, hold, release, press, hover, leave,
/// click, slide, type and show.
/// </summary>
public class TypedCommands
{
    private readonly TextWriter output;

    public TypedCommands(TextWriter _output)
    {
        output = _output;
    }

    /// <summary>
    /// Runs each line until the end of the input or until the game quits.
    /// </summary>
    public void Run(TextReader input)
    {
        string line;
        while (!EngineLoop.quitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] words = line.Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            if (!Do(words[0], rest))
            {
                output.WriteLine("unknown: " + line);
            }
        }
        EngineLoop.Quit();
        if (EngineLoop.quitRequested)
        {
            output.WriteLine("the game quit");
        }
    }

    bool Do(string command, string rest)
    {
        CultureInfo ci = CultureInfo.InvariantCulture;
        string[] args = rest.Split(' ');
        switch (command)
        {
            case "wait":
                EngineLoop.Run(float.Parse(rest, ci));
                return true;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(args[0], ci), float.Parse(args[1], ci), 0);
                return true;
            case "hold":
            case "release":
            case "press":
                KeyCode key;
                if (!Enum.TryParse(rest, out key))
                {
                    return false;
                }
                Input.SetKey(key, command != "release");
                if (command == "press")
                {
                    EngineLoop.RunFrame();
                    Input.SetKey(key, false);
                    EngineLoop.RunFrame();
                }
                return true;
            case "type":
                // The selected field takes the keys in a frame, as the event system answers.
                EngineLoop.RunFrame();
                GameObject selected = EventSystem.current.currentSelectedGameObject;
                InputField field = selected != null ? Existing<InputField>(selected) : null;
                if (field == null)
                {
                    return false;
                }
                field.text += rest;
                return true;
            case "show":
                Show();
                return true;
            case "hover":
            case "leave":
            case "click":
            case "slide":
                // The event system answers in a frame, after the Start of what the last command opened.
                EngineLoop.RunFrame();
                string name = command == "slide" ? rest.Substring(0, rest.LastIndexOf(' ')) : rest;
                GameObject target = FindActive(name);
                if (target == null)
                {
                    return false;
                }
                // An exception in a handler is logged and the run goes on, as in the frame loop.
                try
                {
                    Pointer(command, target, command == "slide" ? float.Parse(args.Last(), ci) : 0f);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                return true;
        }
        return false;
    }

    /// <summary>
    /// Sends the pointer events in the event system's order: enter, down (which selects), up, then
    /// the Button's onClick or the Toggle's flip.
    /// </summary>
    void Pointer(string command, GameObject target, float value)
    {
        PointerEventData data = new PointerEventData();
        MonoBehaviour[] handlers = target.GetComponents<MonoBehaviour>();
        if (command == "leave")
        {
            foreach (IPointerExitHandler h in handlers.OfType<IPointerExitHandler>()) h.OnPointerExit(data);
            return;
        }
        if (command == "slide")
        {
            Existing<Slider>(target).value = value;
            foreach (IPointerUpHandler h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
            return;
        }
        foreach (IPointerEnterHandler h in handlers.OfType<IPointerEnterHandler>()) h.OnPointerEnter(data);
        if (command == "hover")
        {
            return;
        }
        Selectable selectable = Existing<Selectable>(target);
        if (selectable != null)
        {
            selectable.Select();
        }
        foreach (IPointerUpHandler h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(data);
        Button button = Existing<Button>(target);
        if (button != null && button.enabled && button.interactable)
        {
            button.onClick.Invoke();
        }
        Toggle toggle = Existing<Toggle>(target);
        if (toggle != null && toggle.enabled && toggle.interactable)
        {
            toggle.isOn = !toggle.isOn;
        }
    }

    /// <summary>
    /// An object's path from its root; a name that its siblings share gets its place among them,
    /// as in Content/Row[2].
    /// </summary>
    static string PathOf(Transform t)
    {
        string name = t.name;
        if (t.parent != null)
        {
            Transform[] same = t.parent.Cast<Transform>().Where(s => s.name == t.name && s.gameObject.activeSelf).ToArray();
            if (same.Length > 1)
            {
                name += "[" + (Array.IndexOf(same, t) + 1) + "]";
            }
            return PathOf(t.parent) + "/" + name;
        }
        return name;
    }

    /// <summary>
    /// The component the object has, without the one a scene placeholder would be given.
    /// </summary>
    static T Existing<T>(GameObject target)
    {
        return target.GetComponents<T>().FirstOrDefault();
    }

    static Transform[] ActiveObjects()
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>();
    }

    static GameObject FindActive(string name)
    {
        Transform[] all = ActiveObjects();
        Transform found = name.Contains("/") ? all.FirstOrDefault(t => PathOf(t) == name) : all.FirstOrDefault(t => t.name == name);
        return found != null ? found.gameObject : null;
    }

    /// <summary>
    /// Prints the game state, then each active object's shown text, slider value and toggle state.
    /// </summary>
    void Show()
    {
        StateManager stateManager = UnityEngine.Object.FindObjectOfType<StateManager>();
        FSMGameStateSystem system = stateManager != null ? stateManager.GetGameStateSystem() : null;
        output.WriteLine("state: " + (system != null ? system.CurrentStateType.ToString() : ("loading " + SceneManager.GetActiveScene().name).Trim()));
        foreach (Transform t in ActiveObjects())
        {
            string shown = null;
            Text text = Existing<Text>(t.gameObject);
            TextMeshProUGUI tmp = Existing<TextMeshProUGUI>(t.gameObject);
            InputField input = Existing<InputField>(t.gameObject);
            Slider slider = Existing<Slider>(t.gameObject);
            Toggle toggle = Existing<Toggle>(t.gameObject);
            if (text != null && text.enabled) shown = text.text;
            else if (tmp != null && tmp.enabled) shown = tmp.text;
            else if (input != null) shown = "[" + input.text + "]";
            else if (slider != null) shown = slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            else if (toggle != null) shown = toggle.isOn ? "on" : "off";
            if (!string.IsNullOrEmpty(shown))
            {
                output.WriteLine(PathOf(t) + ": " + shown.Replace("\r", "").Replace("\n", " | "));
            }
        }
    }
}
