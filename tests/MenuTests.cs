/*
 * These tests start a GameRun and drive it with typed commands the way a player would: clicks,
 * typing, key presses, hovers and slider moves. They then check the printed "show" snapshots and
 * the files written to the run's data folder. Menu waits 15 seconds so every command list begins
 * at the main menu. It then splits the output into one entry per show. WithPlayer builds on Menu
 * to create a first player through the enter-name dialog. Each Menu call starts the game again on
 * the same folder, so later calls can check what was kept from the last start.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The menus and dialogs, used from the start with the typed commands as a player does.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Path prefix of one row in the create-player list. When there are several rows, each gets a
    /// "[n]" index, counted from 1. A lone row has no index, as the one-player checks below show.
    /// </summary>
    const string Row = "dialogCreatePlayer/CreatePlayer_ScrollView/Viewport/Content/PreFabUIPlayerName(Clone)";

    /// <summary>Runs the start to the main menu, then the commands; returns what each show printed.</summary>
    static string[] Menu(GameRun run, params string[] commands)
    {
        // Before the "wait 15", a show reports loading (see the start-up test). So the commands
        // only begin once the main menu is up.
        string output = run.Play(new[] { "wait 15" }.Concat(commands).ToArray());
        // Splitting on "state: " and skipping the first piece leaves one entry per show, without
        // its prefix. That is why the tests match "GameStateEnterName" rather than "state: ...".
        // The whole output is appended last, so shows.Last() can find log lines. With two shows
        // the array has three entries, and index 2 holds everything.
        return output.Split(new[] { "state: " }, StringSplitOptions.None).Skip(1).Append(output).ToArray();
    }

    /// <summary>A config folder with one player, named on the enter name dialog that Play opens.</summary>
    static GameRun WithPlayer(string name)
    {
        GameRun run = new GameRun();
        // With no player, Play opens the enter-name dialog, and Return confirms the typed name.
        Menu(run, "click MainMenu_BtnPlayAdventure", "type " + name, "press Return");
        return run;
    }

    [Fact]
    public void StartUpShowsTheMainMenuWithThePlayersNameAndCoins()
    {
        GameRun run = new GameRun();
        run.Player("Anna", "totalCoins=700");
        // The first show comes 2 seconds in, while still loading. The second comes at 15 seconds,
        // on the main menu.
        string output = run.Play("wait 2", "show", "wait 13", "show");
        Assert.StartsWith("state: loading", output);
        string menu = GameRun.LastShow(output);
        Assert.StartsWith("state: GameStateMainMenu", menu);
        Assert.Contains("dialogMainMenu/MainMenu_BtnChangePlayer/Text: Welcome, Anna | Change player", menu);
        Assert.Contains("dialogMainMenu/CoinText: 700", menu);
    }

    [Fact]
    public void PlayWithNoPlayerAsksTheNameThenCreatesThePlayerAndGoesOn()
    {
        GameRun run = new GameRun();
        // shows[0] is the enter-name dialog, shows[1] has the typed text in the field, and
        // shows[2] is the level after Return.
        string[] shows = Menu(run, "click MainMenu_BtnPlayAdventure", "show", "type Anna", "show", "press Return", "show");
        Assert.StartsWith("GameStateEnterName", shows[0]);
        Assert.Contains("dialogEnterName/enterName_Input: [Anna]", shows[1]);
        Assert.Contains("Analytics showVideo", shows.Last());
        Assert.StartsWith("GameStatePlayLevel", shows[2]);
        Assert.Contains("PlayerName=Anna", run.Read("config.txt"));
        Assert.Contains("showMarketVideo=True", run.Read("user_Anna.txt"));
    }

    [Fact]
    public void PlayerListCreatesPicksDeletesAndIsKeptForTheNextStart()
    {
        GameRun run = WithPlayer("Anna");
        // The new name is confirmed in the enter-name dialog, which returns to the list shown in
        // shows[0]. OK on the list then makes the new player current.
        string[] shows = Menu(run, "click MainMenu_BtnChangePlayer", "click CreatePlayer_BtnCreate", "type Bob",
            "click EnterName_BtnOk", "show", "click CreatePlayer_BtnOk", "show");
        Assert.Contains(Row + "[1]/Text: Anna", shows[0]);
        Assert.Contains(Row + "[2]/Text: Bob", shows[0]);
        Assert.Contains("Welcome, Bob", shows[1]);

        // The opening "show" checks that Bob is still current after a fresh start. Picking Anna
        // and then cancelling keeps Bob, and only OK switches to her.
        shows = Menu(run, "show", "click MainMenu_BtnChangePlayer", "click " + Row + "[1]", "click CreatePlayer_BtnCancel", "show",
            "click MainMenu_BtnChangePlayer", "click " + Row + "[1]", "click CreatePlayer_BtnOk", "show");
        Assert.Contains("Welcome, Bob", shows[0]);
        Assert.Contains("Welcome, Bob", shows[1]);
        Assert.Contains("Welcome, Anna", shows[2]);

        // Row 2 is Bob. Deleting him leaves one row, so Anna's row loses its index. His entry in
        // config.txt and his user file are both removed.
        shows = Menu(run, "click MainMenu_BtnChangePlayer", "click " + Row + "[2]", "click CreatePlayer_BtnDelete", "show", "click CreatePlayer_BtnOk", "show");
        Assert.Contains(Row + "/Text: Anna", shows[0]);
        Assert.DoesNotContain("Bob", shows[0]);
        Assert.Contains("Welcome, Anna", shows[1]);
        Assert.DoesNotContain("Bob", run.Read("config.txt"));
        Assert.False(File.Exists(Path.Combine(run.dataFolder, "user_Bob.txt")));
    }

    [Fact]
    public void AnEmptyNameIsRefusedEscapeCancelsAndANameThatCannotBeSavedLeavesTheDialogOpen()
    {
        GameRun run = new GameRun();
        // OK with an empty field leaves the dialog open, so "type Anna" still lands in it. Escape
        // then returns to the menu without saving a user.
        string[] shows = Menu(run, "click MainMenu_BtnPlayAdventure", "click EnterName_BtnOk", "type Anna", "show", "press Escape", "show");
        Assert.StartsWith("GameStateEnterName", shows[0]);
        Assert.Contains("dialogEnterName/enterName_Input: [Anna]", shows[0]);
        Assert.StartsWith("GameStateMainMenu", shows[1]);
        Assert.DoesNotContain("user=", run.Read("config.txt"));

        // The player's file can't be written: the click's exception is logged and the game goes on.
        shows = Menu(run, "click MainMenu_BtnPlayAdventure", "type a/b", "click EnterName_BtnOk", "show");
        // The dialog stays open with the rejected name still in the field.
        Assert.Contains("dialogEnterName/enterName_Input: [a/b]", shows[0]);
        Assert.Contains("DirectoryNotFoundException", run.log.ToString());
    }

    [Fact]
    public void ATakenNameMakesNoNewPlayerAndKeepsTheProgress()
    {
        GameRun run = new GameRun();
        run.Player("Anna", "totalCoins=700");
        // The name typed here matches the existing player, so the list still has a single
        // unindexed row. The existing 700 coins survive both on screen and in the file.
        string[] shows = Menu(run, "click MainMenu_BtnChangePlayer", "click CreatePlayer_BtnCreate", "type Anna",
            "press Return", "show", "click CreatePlayer_BtnOk", "show");
        Assert.Contains(Row + "/Text: Anna", shows[0]);
        Assert.Contains("dialogMainMenu/CoinText: 700", shows[1]);
        Assert.Contains("totalCoins=700", run.Read("user_Anna.txt"));
    }

    [Fact]
    public void HoveringTheMainMenuShowsEachToolTip()
    {
        // Each pair is a hover target and a piece of the text its tooltip must contain.
        string[][] tips =
        {
            new[] { "CoinText", "Your coins." }, new[] { "MainMenu_BtnChangePlayer", "Switch to another player" },
            new[] { "MainMenu_BtnPlayAdventure", "Play the adventure" }, new[] { "MainMenu_BtnTeamMode", "coins to unlock Team Mode." },
            new[] { "MainMenu_BtnMiniGame", "Finish the adventure" }, new[] { "MainMenu_BtnOption", "Music, sound" },
            new[] { "MainMenu_BtnHelp", "Learn how to play." }, new[] { "MainMenu_BtnExit", "Leave the game." },
        };
        // Each target is hovered, shown and left in turn, so shows[i] belongs to tips[i]. The
        // final extra show, after every leave, is shows[tips.Length].
        string[] shows = Menu(WithPlayer("Anna"), tips.SelectMany(t => new[] { "hover " + t[0], "show", "leave " + t[0] }).Append("show").ToArray());
        for (int i = 0; i < tips.Length; i++)
        {
            Assert.Contains("dialogMainMenuToolTip/ToolTipText: ", shows[i]);
            Assert.Contains(tips[i][1], shows[i]);
        }
        Assert.DoesNotContain("ToolTipText", shows[tips.Length]);
    }

    [Fact]
    public void OptionsSetTheVolumesAndFullScreenAndKeepThemForTheNextStart()
    {
        GameRun run = new GameRun();
        // shows[0] is taken before any change, so it shows the defaults: music at 0.8 and full
        // screen off.
        string[] shows = Menu(run, "click MainMenu_BtnOption", "show", "slide Option_SliderMusic 0.3", "slide Option_SliderSound 0.55",
            "click Option_ToggleIsFullScreen", "click Option_BtnOK", "show");
        Assert.Contains("dialogOption/Option_SliderMusic: 0.8", shows[0]);
        Assert.Contains("dialogOption/Option_ToggleIsFullScreen: off", shows[0]);
        Assert.StartsWith("GameStateMainMenu", shows[1]);
        Assert.Contains("isFullScreen=True", run.Read("config.txt"));

        // A new start must read the saved volumes and full-screen setting back into the dialog.
        string options = Menu(run, "click MainMenu_BtnOption", "show")[0];
        Assert.Contains("dialogOption/Option_SliderMusic: 0.3", options);
        Assert.Contains("dialogOption/Option_SliderSound: 0.55", options);
        Assert.Contains("dialogOption/Option_ToggleIsFullScreen: on", options);
    }

    [Fact]
    public void HelpTurnsThePagesAndCloses()
    {
        // Each page turn is followed by a one-second wait and then a show. shows[0] to shows[3]
        // are help pages, and shows[4] comes after closing.
        string[] shows = Menu(new GameRun(), "click MainMenu_BtnHelp", "show", "click Help_BtnNext", "wait 1", "show", "click Help_BtnNext", "wait 1", "show",
            "click Help_BtnPrev", "wait 1", "show", "click Help_BtnClose", "show");
        // Buttons expected on each page. The first page has only Next, the middle page both, and
        // the last page only Back. Going back from the last page gives both again.
        string[] buttons = { "Next", "Back Next", "Back", "Back Next" };
        for (int i = 0; i < buttons.Length; i++)
        {
            Assert.StartsWith("GameStateHelp", shows[i]);
            // A button counts as present when its labelled text appears in the show.
            Assert.Equal(buttons[i].Contains("Back"), shows[i].Contains("Help_BtnPrev/Text: Back"));
            Assert.Equal(buttons[i].Contains("Next"), shows[i].Contains("Help_BtnNext/Text: Next"));
        }
        Assert.StartsWith("GameStateMainMenu", shows[4]);
    }

    [Fact]
    public void ExitAsksToConfirmNoGoesBackYesEndsTheRun()
    {
        // After Yes, shows[2] runs to the end of the output, which ends with the quit message.
        string[] shows = Menu(new GameRun(), "click MainMenu_BtnExit", "show", "click Confirm_BtnNo", "show", "click MainMenu_BtnExit", "click Confirm_BtnYes", "show");
        Assert.Contains("dialogConfirm/BackgroundMiddle/Comfirm_Text: Do you want to exit the game?", shows[0]);
        Assert.StartsWith("GameStateMainMenu", shows[1]);
        Assert.EndsWith("the game quit", shows[2].TrimEnd());
    }

    [Fact]
    public void CtrlAltJTurnsGodModeOnAndOff()
    {
        // Control and Alt stay held, so the second J turns god mode off again. While it is on,
        // Team Mode (normally unlocked by coins) goes on to the enter-name dialog. Once it is off,
        // Mini Game leaves the main menu where it is.
        string[] shows = Menu(new GameRun(), "hold LeftControl", "hold LeftAlt", "press J", "show", "click MainMenu_BtnTeamMode", "show",
            "press Escape", "press J", "show", "click MainMenu_BtnMiniGame", "show");
        Assert.Contains("godModeText: God Mode", shows[0]);
        Assert.StartsWith("GameStateEnterName", shows[1]);
        Assert.DoesNotContain("God Mode", shows[2]);
        Assert.StartsWith("GameStateMainMenu", shows[3]);
    }
}
