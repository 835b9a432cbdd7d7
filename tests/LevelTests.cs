/*
 * Each test saves a player into a fresh config folder and plays a scripted run of the built game.
 * It then checks the printed shows by index and the saved user file. Every script waits 15 seconds
 * before its first click. GodPlay puts one show on the level message, so in its tests shows[0] is
 * that message and the level's outcome starts at shows[1]. The progress keys passed to Player
 * choose where a run starts, such as a level ID or an unlocked mode.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// A level's end as the player meets it from the start: won, lost, credits, team mode, the egg
/// level and the demo.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// The chord holds both modifiers while J is pressed, then releases them. It comes after the
    /// same 15-second wait the other scripts use before their first click.
    /// </summary>
    static readonly string[] God = { "wait 15", "hold LeftControl", "hold LeftAlt", "press J", "release LeftControl", "release LeftAlt" };

    /// <summary>God mode on, then the main menu button, the level's message and the arrow key.</summary>
    static string[] GodPlay(string button, string arrow, params string[] then)
    {
        return God.Concat(new[] { "click " + button, "wait 1", "show", "click LevelMessage_BtnOk", "wait 1", "press " + arrow }).Concat(then).ToArray();
    }

    [Fact]
    public void LevelWonByPlayingShowsTheCoinsAndSavesThem()
    {
        GameRun run = new GameRun();
        // Starting from 100 coins separates the level's coins from the saved total: a saved total
        // of 160 would mean the level gave 60.
        run.Player("Bob", "totalCoins=100");
        // Heading right, the snake eats its way from length 10 to level 1's 12 within a few runs to the wall.
        string[] shows = GameRun.Shows(run.Play("wait 15", "click MainMenu_BtnPlayAdventure", "wait 1", "click LevelMessage_BtnOk",
            "mouse 900 400", "wait 70", "show", "click Score_BtnMainMenu", "wait 1", "show"));
        string saved = run.Read("user_Bob.txt");
        int total = int.Parse(Regex.Match(saved, @"totalCoins=(\d+)").Groups[1].Value);
        Assert.Contains("currentLevelID=2", saved);
        Assert.True(total > 100);
        Assert.StartsWith("state: GameStateScore", shows[0]);
        Assert.Contains("ScoreText_LevelNumber: Level 1", shows[0]);
        // The expected text is formatted with N0 in the test process's culture, for example 1234
        // as 1,234 in English.
        Assert.Contains("LevelCoinsValue: " + (total - 100).ToString("N0"), shows[0]);
        Assert.Contains("TotalCoinsValue: " + total.ToString("N0"), shows[0]);
        Assert.StartsWith("state: GameStateMainMenu", shows[1]);
        Assert.Contains("CoinText: " + total.ToString("N0"), shows[1]);
    }

    [Fact]
    public void GodModeRightArrowWinsAndNextOpensTheNextLevel()
    {
        GameRun run = new GameRun();
        run.Player("Bob");
        // shows[0] is the level 1 message. One second after the arrow comes the success cut scene,
        // 14 seconds later the score screen, and after Next the level 2 message.
        string[] shows = GameRun.Shows(run.Play(GodPlay("MainMenu_BtnPlayAdventure", "RightArrow",
            "wait 1", "show", "wait 14", "show", "click Score_BtnNext", "wait 1", "show")));
        Assert.StartsWith("state: GameStateCutSceneSuccess", shows[1]);
        Assert.StartsWith("state: GameStateScore", shows[2]);
        Assert.Contains("Score_BtnNext/Text: Next", shows[2]);
        Assert.Contains("LevelText: Level 2", shows[3]);
        Assert.Contains("Grow to length 15", shows[3]);
        Assert.Contains("singleLevelID=2", run.Read("user_Bob.txt"));
    }

    [Fact]
    public void TimeRunningOutLeadsToRetryAndRetryPlaysTheLevelAgain()
    {
        GameRun run = new GameRun();
        run.Player("Bob");
        // Turning in a tight circle, the snake stays at length 10 of 12 until level 1's 2 minutes are up.
        string[] circle = Enumerable.Repeat(new[] { "mouse 712 384", "wait 0.2", "mouse 512 584", "wait 0.2",
            "mouse 312 384", "wait 0.2", "mouse 512 184", "wait 0.2" }, 150).SelectMany(c => c).ToArray();
        // The four mouse points lie 200 pixels to the right of, below, left of and above 512,384.
        // 150 laps of 4 × 0.2 s make 120 s, the level's two minutes; after that, 2 s bring the
        // retry cut scene and 6 more the retry screen.
        string[] shows = GameRun.Shows(run.Play(new[] { "wait 15", "click MainMenu_BtnPlayAdventure", "wait 1", "click LevelMessage_BtnOk" }
            .Concat(circle).Concat(new[] { "wait 2", "show", "wait 6", "show", "click Retry_BtnRetry", "wait 1", "show" }).ToArray()));
        Assert.StartsWith("state: GameStateCutSceneRetry", shows[0]);
        Assert.StartsWith("state: GameStateRetry", shows[1]);
        Assert.Contains("Retry_BtnRetry/Text: Retry", shows[1]);
        Assert.Contains("LevelText: Level 1", shows[2]);
        // After Retry the clock reads 2:0 again, so the level restarts with its full time.
        Assert.Contains("toolBarClock/Text: 2:0", shows[2]);
        Assert.Contains("singleLevelID=1", run.Read("user_Bob.txt"));
    }

    [Fact]
    public void GodModeLeftArrowLosesAndRetryPlaysTheLevelAgain()
    {
        GameRun run = new GameRun();
        // Saving both IDs as 5 makes the adventure button open level 5, whose goal is length 22.
        run.Player("Bob", "currentLevelID=5", "singleLevelID=5");
        string[] shows = GameRun.Shows(run.Play(GodPlay("MainMenu_BtnPlayAdventure", "LeftArrow",
            "wait 1", "show", "wait 6", "show", "click Retry_BtnRetry", "wait 1", "show")));
        Assert.StartsWith("state: GameStateCutSceneRetry", shows[1]);
        Assert.StartsWith("state: GameStateRetry", shows[2]);
        Assert.Contains("HeadLine_Text: Try again", shows[2]);
        Assert.StartsWith("state: GameStatePlayLevel", shows[3]);
        Assert.Contains("LevelText: Level 5", shows[3]);
        Assert.Contains("Grow to length 22", shows[3]);
    }

    [Fact]
    public void CreditsShowAfterLevel40AndOkGoesBack()
    {
        GameRun run = new GameRun();
        // Replaying the adventure: the egg level was unlocked the first time through.
        run.Player("Bob", "currentLevelID=40", "singleLevelID=40", "eggLevelUnlock=True", "eggLevelPlayed=True");
        // After level 40's win, Next leads to the credits. In shows[1], one second later, the OK
        // button is not there yet; it appears only in shows[2], 22 seconds on.
        string[] shows = GameRun.Shows(run.Play(GodPlay("MainMenu_BtnPlayAdventure", "RightArrow",
            "wait 15", "click Score_BtnNext", "wait 1", "show", "wait 22", "show", "click Credits_BtnOk", "wait 1", "show")));
        Assert.StartsWith("state: GameStateCredits", shows[1]);
        Assert.DoesNotContain("Credits_BtnOk", shows[1]);
        Assert.Contains("Credits_Text: Thank you for playing!", shows[2]);
        Assert.Contains("Credits_BtnOk/Text: OK", shows[2]);
        Assert.StartsWith("state: GameStateMainMenu", shows[3]);
        Assert.Contains("singleLevelID=0", run.Read("user_Bob.txt"));
    }

    [Fact]
    public void TeamModeUnlocksByCoinsPlaysTeamLevelsAndEndsWithItsMessage()
    {
        GameRun run = new GameRun();
        run.Player("Bob", "totalCoins=12499");
        // With 12,499 coins the player stays on the main menu, while the next run with 12,500
        // opens team mode, so the unlock threshold lies between the two.
        Assert.StartsWith("state: GameStateMainMenu", GameRun.LastShow(run.Play("wait 15", "click MainMenu_BtnTeamMode", "wait 1", "show")));

        run.Player("Bob", "totalCoins=12500");
        string team = GameRun.LastShow(run.Play("wait 15", "click MainMenu_BtnTeamMode", "wait 1", "show"));
        Assert.Contains("LevelText: Team Level 1", team);
        Assert.Matches(@"toolBarRank/Text: \d/3", team);
        Assert.Contains("teamModeUnlock=True", run.Read("user_Bob.txt"));

        // teamLevelID 41 is shown as Team Level 1, so ID 60 is Team Level 20, and its win leads to
        // the message that all team levels are finished.
        run.Player("Bob", "totalCoins=12501", "teamModeUnlock=True", "teamLevelID=60");
        string[] shows = GameRun.Shows(run.Play(GodPlay("MainMenu_BtnTeamMode", "RightArrow",
            "wait 15", "click Score_BtnNext", "wait 1", "show", "click LevelMessage_BtnOk", "wait 1", "show")));
        Assert.Contains("LevelText: Team Level 20", shows[0]);
        Assert.StartsWith("state: GameStateTeamModeEndMessage", shows[1]);
        Assert.Contains("You finished all Team Mode levels.", shows[1]);
        Assert.StartsWith("state: GameStateMainMenu", shows[2]);
        Assert.Contains("teamLevelID=0", run.Read("user_Bob.txt"));
    }

    [Fact]
    public void EggLevelPlaysFromMiniGameAndItsEndMessageShows()
    {
        GameRun run = new GameRun();
        run.Player("Bob", "singleLevelID=0", "eggLevelUnlock=True", "eggLevelPlayed=True");
        // With singleLevelID 0 and the egg level unlocked, the mini game button opens the egg
        // level, whose counter counts coins out of 100.
        string egg = GameRun.LastShow(run.Play("wait 15", "click MainMenu_BtnMiniGame", "wait 1", "click LevelMessage_BtnOk", "wait 2", "show"));
        Assert.StartsWith("state: GameStatePlayLevel", egg);
        Assert.Contains("LevelText: Egg Level", egg);
        Assert.Matches(@"toolBarCoin/Text: \d+/100", egg);

        // The first time through, after the credits, the egg level's end leads to its message.
        run.Player("Bob", "currentLevelID=61", "singleLevelID=61");
        // ID 61 is played from the adventure button. shows[0] is its message and shows[1] its
        // score screen, 15 seconds after the arrow; Next then leads to the egg level's end
        // message.
        string[] shows = GameRun.Shows(run.Play(GodPlay("MainMenu_BtnPlayAdventure", "RightArrow",
            "wait 15", "show", "click Score_BtnNext", "wait 1", "show", "click LevelMessage_BtnOk", "wait 2", "show")));
        Assert.Contains("Collect 100 coins", shows[0]);
        Assert.Contains("ScoreText_LevelNumber: Egg Level", shows[1]);
        Assert.StartsWith("state: GameStateEggLevelEndMessage", shows[2]);
        Assert.Contains("You finished the egg level.", shows[2]);
        Assert.StartsWith("state: GameStateMainMenu", shows[3]);
        Assert.Contains("eggLevelUnlock=True", run.Read("user_Bob.txt"));
    }

    [Fact]
    public void NewPlayersFirstPlayShowsTheDemoThenLevelOne()
    {
        GameRun run = new GameRun();
        // No Player call comes first, so no player is saved; the name Anna is typed and confirmed
        // with Return before the demo plays.
        string output = run.Play("wait 15", "click MainMenu_BtnPlayAdventure", "type Anna", "press Return",
            "wait 1", "show", "wait 17", "show");
        string[] shows = GameRun.Shows(output);
        Assert.Contains("Analytics showVideo", output);
        // The AI plays the demo levels without the tool bar or a goal message.
        Assert.StartsWith("state: GameStatePlayLevel", shows[0]);
        Assert.DoesNotContain("LevelText", shows[0]);
        Assert.Contains("LevelText: Level 1", shows[1]);
        Assert.Contains("Grow to length 12", shows[1]);
        // Anna's saved user file holds showMarketVideo False after the demo has played.
        Assert.Contains("showMarketVideo=False", run.Read("user_Anna.txt"));
    }
}
