/*
 * Two end-to-end tests of the built game. One starts the separate analytics receiver on a free
 * local port, points the config at it and counts the records each scripted run sends. The other
 * seeds trial.txt and reads the time left that the game writes back after each run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

/// <summary>
/// The level upload and the trial, played from the start as the README runs it.
/// </summary>
public class ManagerTests
{
    /// <summary>A level won, one lost and retried, then given up from the pop menu, in god mode.</summary>
    static readonly string[] wonLostGivenUp =
    {
        "wait 15", "hold LeftControl", "hold LeftAlt", "press J", "release LeftControl", "release LeftAlt",
        "click MainMenu_BtnPlayAdventure", "wait 1", "click LevelMessage_BtnOk", "press RightArrow", "wait 8", "click Score_BtnNext",
        "wait 1", "click LevelMessage_BtnOk", "press LeftArrow", "wait 8", "click Retry_BtnRetry",
        "wait 1", "click LevelMessage_BtnOk", "press Escape", "click PopMenu_BtnMainMenu", "click Confirm_BtnYes", "wait 1",
    };

    [Fact]
    public void EachLevelResultReachesTheReceiverWhenSelfAnalyticsIsOnAndNoneWhenOff()
    {
        // Binding port 0 makes the system choose a free port, and stopping the listener frees that
        // port for the receiver.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        List<string> records = new List<string>();
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "AnalyticsReceiver.dll " + url)
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
        };
        GameRun run = new GameRun();
        run.Player("Anna");
        string config = run.Read("config.txt").Replace("http://127.0.0.1:8765/", url), coins = null;
        using (Process receiver = Process.Start(info))
        {
            receiver.OutputDataReceived += (s, e) => { lock (records) if (e.Data != null) records.Add(e.Data); };
            receiver.BeginOutputReadLine();
            try
            {
                // The receiver's first output line arrives before any result, so the results are
                // records[1] to records[3]; the 20-second limit allows for its start.
                Assert.True(SpinWait.SpinUntil(() => { lock (records) return records.Count == 1; }, 20000));
                run.Save("config.txt", config.Replace("selfAnalytics=False", "selfAnalytics=True"));
                run.Play(wonLostGivenUp);
                // The won, lost and given-up levels add one record each, bringing the count to 4.
                Assert.True(SpinWait.SpinUntil(() => { lock (records) return records.Count == 4; }, 10000));
                // The total is read after the first run, and the Fail and Cancel records must
                // carry this total; 11 is the length of "totalCoins=".
                coins = run.Read("user_Anna.txt").Split('\n').First(l => l.StartsWith("totalCoins=")).Substring(11).Trim();
                run.Save("config.txt", config);
                run.Play(wonLostGivenUp);
                // With selfAnalytics back off, the same run must add nothing; the pause gives any
                // late record time to arrive before the count is checked.
                Thread.Sleep(1000);
            }
            finally
            {
                receiver.Kill();
            }
        }
        Assert.Equal(4, records.Count);
        Assert.Matches(@"^levelID=1 time=\S+ result=Success coins=0$", records[1]);
        Assert.Matches(@"^levelID=2 time=\S+ result=Fail coins=" + coins + "$", records[2]);
        Assert.Matches(@"^levelID=2 time=\S+ result=Cancel coins=" + coins + "$", records[3]);
    }

    [Fact]
    public void TheTrialsTimeLeftIsKeptWhenTheGameIsQuitAndWhenItRunsOutInPlayTheLauncherStartsAndTheGameQuits()
    {
        GameRun run = new GameRun();
        run.Player("Anna");
        run.Save("trial.txt", "expiredTime=20\n");
        // The loading scene takes about 11 s; the trial counts from then on, here for about 12 s.
        string output = run.Play("wait 12", "click MainMenu_BtnPlayAdventure", "wait 1", "click LevelMessage_BtnOk", "wait 9",
            "press Escape", "click PopMenu_BtnMainMenu", "click Confirm_BtnYes", "wait 1", "click MainMenu_BtnExit", "click Confirm_BtnYes");
        Assert.Contains("the game quit", output);
        Assert.DoesNotContain("launcher started", output);
        // Roughly 12 seconds of play after loading count against the 20 saved, which leaves
        // between 7 and 9.
        Assert.InRange(TrialLeft(run), 7f, 9f);

        output = run.Play("wait 12", "click MainMenu_BtnPlayAdventure", "wait 1", "click LevelMessage_BtnOk", "wait 3", "show", "wait 5", "show");
        Assert.StartsWith("state: GameStatePlayLevel", output);
        // With about 8 seconds left, the first show comes about 5 seconds into the trial and the
        // second would come about 10 seconds in. The trial runs out between them, so the game
        // quits with one show printed.
        Assert.Single(output.Split("state: ").Skip(1));
        Assert.Contains("the game quit", output);
        Assert.Contains("launcher started", output);
        Assert.InRange(TrialLeft(run), 0f, 0.017f);
    }

    static float TrialLeft(GameRun run)
    {
        return float.Parse(run.Read("trial.txt").Trim().Substring("expiredTime=".Length), CultureInfo.InvariantCulture);
    }
}
