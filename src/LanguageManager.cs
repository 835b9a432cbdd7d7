using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds the texts that the menus, dialogs, tool tips and help pages show, in the language chosen
/// in the settings.
/// </summary>
public class LanguageManager : UnitySingletonPersistent<LanguageManager>
{
    /// <summary>
    /// Text key to shown text. Keys that the file does not hold throw on lookup.
    /// </summary>
    public Dictionary<string, string> baseLanguageDict = new Dictionary<string, string>();

    /// <summary>
    /// Loads ./Config/Language_{Language}.txt for ConfigManager's Language, so ConfigManager must
    /// have loaded its settings first. Lines are key=value, and lines starting with # are comments.
    /// </summary>
    public void Init()
    {
        string filePath = Path.Combine("./Config", "Language_" + UnitySingletonPersistent<ConfigManager>.Instance.Language.ToString() + ".txt");

        string[] lines = File.ReadAllLines(filePath, System.Text.Encoding.UTF8);
        foreach (string line in lines)
        {
            if (line.Length == 0 || line[0] == '#')
                continue;

            string[] s = line.Split('=');
            baseLanguageDict[s[0].Trim()] = s[1].Trim();
        }
    }
}
