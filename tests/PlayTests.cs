/*
 * Plays levels from the start through typed commands and reads the shows back with GameRun.Shows.
 */
using Xunit;

public class PlayTests
{
    [Fact]
    public void AdventureLevelPlaysTheSnakeEatsAPowerUpAndTheClockRunsAndItDiesAtTheWall()
    {
        GameRun run = new GameRun();
        // Starts the player on level 3.
        run.Player("Anna", "currentLevelID=3", "singleLevelID=3");
        // The mouse sets the heading and Space is held to speed. The first show is taken on the
        // level's message, the second after a burst of speed, and the third after eight more
        // seconds at speed.
        string output = run.Play("wait 15", "click MainMenu_BtnPlayAdventure", "wait 2", "show",
            "click LevelMessage_BtnOk", "mouse 1000 384", "hold Space", "wait 1.5", "release Space", "wait 1", "show",
            "hold Space", "wait 8", "show", "wait 4");
        string[] states = GameRun.Shows(output);
        // Indexing from the end picks the three shows in order. This first one is the level's
        // starting length and clock.
        Assert.Contains("toolBarLength/Text: 10/40", states[^3]);
        Assert.Contains("toolBarClock/Text: 2:30", states[^3]);
        string play = states[^2];
        Assert.StartsWith("state: GameStatePlayLevel", play);
        // Speeding right takes the head over the level's grow-up power-up, worth 13 segments here.
        Assert.Matches(@"toolBarLength/Text: 2\d/40", play);
        Assert.Matches(@"toolBarClock/Text: 2:2\d", play);
        // On at full speed, it dies at the wall and comes back short; its red cross on the map is
        // pooled again five seconds later.
        Assert.Matches(@"toolBarLength/Text: 1\d/40", states[^1]);
        Assert.DoesNotContain("Exception", run.log.ToString());
    }

    [Fact]
    public void PopMenuPausesResumesAndLeadsBackToTheMainMenu()
    {
        GameRun run = new GameRun();
        run.Player("Anna");
        // The pop menu is reached both with Escape and with the toolbar's menu button. Its
        // Continue, Option, Help and Main Menu entries are each checked by the state the next show
        // reports.
        string output = run.Play("wait 15", "click MainMenu_BtnPlayAdventure", "wait 2", "click LevelMessage_BtnOk",
            "press Escape", "show", "click PopMenu_BtnContinue", "show", "press Mouse1", "click PopMenu_BtnOption", "show",
            "click Option_BtnOK", "click PopMenu_BtnHelp", "show", "click Help_BtnClose", "click PopMenu_BtnContinue",
            "click PlayLevelToolBar_BtnMenu", "click PopMenu_BtnMainMenu", "show", "click Confirm_BtnYes", "wait 1", "show");
        string[] states = GameRun.Shows(output);
        Assert.StartsWith("state: GameStatePopMenu", states[0]);
        Assert.Contains("PopMenu_BtnContinue/Text: Continue", states[0]);
        Assert.StartsWith("state: GameStatePlayLevel", states[1]);
        Assert.StartsWith("state: GameStateOption", states[2]);
        Assert.StartsWith("state: GameStateHelp", states[3]);
        Assert.StartsWith("state: GameStateConfirm", states[4]);
        Assert.StartsWith("state: GameStateMainMenu", states[5]);
    }
}
