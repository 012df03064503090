using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the key=value text resource for the device language once and serves lookups from it.
/// </summary>
public partial class LocalizationManager
{

    private const string zhCN = "zhCN";

    private const string zhHk = "zhHk";

    private const string en = "en";

    private const string ja = "ja";
    private const string ru = "ru";
    /// <summary>
    /// The language is fixed when the class is first used and stays the same for the rest of the
    /// session.
    /// </summary>
    public static string language = GetLanguage();
    private static LocalizationManager _instance;

    Dictionary<string, string> dic = new Dictionary<string, string>();

    public LocalizationManager()
    {
        // The resource name is the language code, so a file named after each code must exist under
        // Resources.
        TextAsset textAsset = Resources.Load<TextAsset>(language);
        // Split on '\n'; the '\r' of a CRLF file is trimmed from each value below.
        string[] lines = textAsset.text.Split('\n');
        foreach (string line in lines)
        {
            if (string.IsNullOrWhiteSpace(line))
            {
                continue;
            }
            // The key ends at the first '=', and the value keeps any later '='; a line with no '='
            // is skipped, and a repeated key throws in Add.
            string[] keys = line.Split(new[] { '=' }, 2);
            if (keys.Length < 2)
            {
                continue;
            }
            dic.Add(keys[0], keys[1].TrimEnd('\r'));
        }
    }

    /// <summary>
    /// Lazily built, with no locking; the first caller triggers the file load.
    /// </summary>
    public static LocalizationManager GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalizationManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Both Chinese and Simplified Chinese map to zhCN, Traditional Chinese maps to zhHk, and every
    /// other system language falls to ru.
    /// </summary>
    public static string GetLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.Chinese)
        {
            return zhCN;
        }
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            return zhCN;
        }
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            return zhHk;
        }
        if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            return ja;
        }

        return ru;
    }

}
