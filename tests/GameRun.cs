using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the game as the README does (dotnet Game.dll in its build folder) on a fresh config folder,
/// feeding typed commands and returning what it printed.
/// </summary>
public class GameRun
{
    public readonly string dataFolder = Path.Combine(Path.GetTempPath(), "snake-test-" + Guid.NewGuid().ToString("N"));

    public static string GameFolder
    {
        get
        {
            // tests/bin/<Configuration>/net10.0 -> src/bin/<Configuration>/net10.0
            DirectoryInfo own = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar));
            return Path.Combine(own.Parent.Parent.Parent.Parent.FullName, "src", "bin", own.Parent.Name, own.Name);
        }
    }

    /// <summary>What the runs logged (standard error).</summary>
    public readonly System.Text.StringBuilder log = new System.Text.StringBuilder();

    public GameRun()
    {
        Directory.CreateDirectory(dataFolder);
    }

    /// <summary>Writes a file into the config folder before a run (a player's saved progress, say).</summary>
    public void Save(string name, string text)
    {
        File.WriteAllText(Path.Combine(dataFolder, name), text);
    }

    /// <summary>
    /// Makes NAME the current player, as the game saves one: config.txt from the shipped defaults
    /// naming the player, and user_NAME.txt (Unicode) with the given keys over a fresh player's.
    /// </summary>
    public void Player(string name, params string[] keys)
    {
        string config = File.ReadAllText(Path.Combine(GameFolder, "Config", "config.txt"));
        Save("config.txt", config.Replace("PlayerName=", "user=" + name + "\nPlayerName=" + name));
        string user = "currentLevelID=1\nsingleLevelID=1\nteamLevelID=41\ntotalCoins=0\nteamModeUnlock=False\n"
            + "eggLevelUnlock=False\neggLevelPlayed=False\nshowMarketVideo=False\n" + string.Join("\n", keys);
        File.WriteAllText(Path.Combine(dataFolder, "user_" + name + ".txt"), user, System.Text.Encoding.Unicode);
    }

    public string Read(string name)
    {
        return File.ReadAllText(Path.Combine(dataFolder, name));
    }

    public string Play(params string[] commands)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "Game.dll")
        {
            WorkingDirectory = GameFolder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_DATA_DIR"] = dataFolder;
        using (Process game = Process.Start(info))
        {
            game.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            game.BeginErrorReadLine();
            game.StandardInput.Write(string.Join("\n", commands) + "\n");
            game.StandardInput.Close();
            string output = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            return output;
        }
    }

    /// <summary>Each show in the output, in order.</summary>
    public static string[] Shows(string output)
    {
        return output.Split("state: ").Skip(1).Select(s => "state: " + s).ToArray();
    }

    /// <summary>The lines of the last show in the output.</summary>
    public static string LastShow(string output)
    {
        return output.Substring(output.LastIndexOf("state: ", StringComparison.Ordinal));
    }
}
