using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Scene 0 loaded as the player loads it, from its own save folder, with the IsKey object removed
/// right after loading; commands go through the player's own command runner.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly string Folder;

    public Game(string folder = null, bool licence = false)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("flowershop").FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Folder);
        Environment.SetEnvironmentVariable("http_proxy", Environment.GetEnvironmentVariable("TEST_VERSION_PROXY") ?? "http://127.0.0.1:9");
        EventCenter.RemoveAllListener();
        GameConfig.SpawnScale = 1;
        // The same random rolls in every run, whatever ran before.
        UnityEngine.Random.InitState(1);
        Engine.Errors.Clear();
        Scene.Register();
        Engine.LoadScene(0);
        if (!licence) UnityEngine.Object.Destroy(GameObject.Find("IsKey"));
    }

    public string Run(params string[] commands)
    {
        var output = "";
        foreach (var c in commands) output += Program.Run(c);
        return output;
    }

    public GameObject Find(string name) { return Program.Find(name, false); }

    public T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }

    public string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

    public void Dispose()
    {
        Engine.Shutdown();
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Starts a game and plays past the loading screen and the tutorial.</summary>
    public static Game Started(string folder = null)
    {
        var game = new Game(folder);
        game.Run("wait 3", "call TutorialPanel OnComplete", "wait 0.5");
        return game;
    }

    /// <summary>A started game whose first plot is bought on the greenhouse screen.</summary>
    public static Game WithOpenPlot(string folder = null)
    {
        var game = Started(folder);
        game.Run("call UIManager SHowGroundPanel", "tap ground0", "call BuyGround OnBuy", "wait 0.5");
        return game;
    }

    /// <summary>The app goes to the background and comes back the given seconds later.</summary>
    public void Away(int seconds)
    {
        Run("pause");
        PlayerData.lastOnLineTime = DateTime.UtcNow.AddSeconds(-seconds).ToString("yyyy-MM-dd HH:mm:ss");
        Run("resume");
    }

    /// <summary>
    /// Runs the body under a system language (LANG), chosen again with its culture as at a start
    /// of the process.
    /// </summary>
    public static void InLanguage(string lang, Action body)
    {
        var before = Environment.GetEnvironmentVariable("LANG");
        var culture = CultureInfo.CurrentCulture;
        try
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            CultureInfo.CurrentCulture = new CultureInfo(lang.Split('.')[0].Replace('_', '-'));
            ResetLanguage();
            body();
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", before);
            CultureInfo.CurrentCulture = culture;
            ResetLanguage();
        }
    }

    static void ResetLanguage()
    {
        LocalizationManager.language = LocalizationManager.GetLanguage();
        typeof(LocalizationManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
}
