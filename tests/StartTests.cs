/*
 * An xUnit test drives one GameRun through scripted wait and show commands, expecting the loading
 * state first and then the main menu with zero coins.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMainMenuAfterTheLogosAndLoadingBar()
    {
        GameRun run = new GameRun();
        string early = GameRun.LastShow(run.Play("wait 2", "show"));
        Assert.StartsWith("state: loading", early);

        // This reuses the same run instead of starting a new one.
        string menu = GameRun.LastShow(run.Play("wait 15", "show"));
        Assert.StartsWith("state: GameStateMainMenu", menu);
        Assert.Contains("MainMenu_BtnPlayAdventure/Text: Adventure", menu);
        Assert.Contains("dialogMainMenu/CoinText: 0", menu);
    }
}
