using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The console player: loads scene 0, then reads one command a line from standard input and runs
/// one frame after each. At the end of the input the app quits as a phone app does.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // VERSION_SERVER_ROOT starts the update server's stand-in on this machine, at the port of
        // http_proxy, where the update check's fixed address is sent.
        string versions = Environment.GetEnvironmentVariable("VERSION_SERVER_ROOT");
        var proxy = Environment.GetEnvironmentVariable("http_proxy");
        using var server = string.IsNullOrEmpty(versions) || string.IsNullOrEmpty(proxy) ? null : new VersionServer.VersionServer(versions, new Uri(proxy).Port);
        Scene.Register();
        Engine.LoadScene(0);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (string.IsNullOrWhiteSpace(line) || line.TrimStart().StartsWith("#")) continue;
            try
            {
                Console.Out.Write(Run(line));
            }
            catch (Exception ex) when (ex is ArgumentException || ex is MissingMethodException || ex is IndexOutOfRangeException || ex is FormatException)
            {
                Console.WriteLine("error: " + ex.Message);
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("the app closed");
        Engine.Shutdown();
        return 0;
    }

    static int errorsShown;

    /// <summary>Runs one command and the frames it takes; returns what it prints.</summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var output = new System.Text.StringBuilder();
        switch (words[0])
        {
            case "tap":
                if (!Engine.Tap(Find(words[1], true))) output.AppendLine("cannot tap " + words[1]);
                Engine.Frame();
                break;
            case "call":
                // A method that throws is logged and play goes on, as in Unity.
                try
                {
                    Find(words[1], false).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    output.AppendLine("error: " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
                }
                Engine.Frame();
                break;
            case "drag":
                if (!Engine.Drag(Find(words[1], true), Find(words[2], false))) output.AppendLine("cannot drag " + words[1]);
                Engine.Frame();
                break;
            case "key":
                Input.PressKey(words[1] == "escape" ? KeyCode.Escape : (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                Engine.Broadcast("OnApplicationPause", words[0] == "pause");
                Engine.Frame();
                break;
            case "show":
                Show(Find(words[1], false), output);
                break;
            default:
                output.AppendLine("unknown command: " + words[0]);
                break;
        }
        foreach (var ex in Engine.Errors.Skip(errorsShown)) output.AppendLine("error: " + ex.GetType().Name + ": " + ex.Message);
        errorsShown = Engine.Errors.Count;
        return output.ToString();
    }

    /// <summary>
    /// An object by name (or path A/B); else the object holding a component of that class, or the
    /// panel registered under that panel name. Active objects come first.
    /// </summary>
    public static GameObject Find(string name, bool activeOnly)
    {
        var all = Engine.LiveObjects().ToList();
        var parts = name.Split('/');
        IEnumerable<GameObject> hits = all.Where(g => g.name == parts[parts.Length - 1] && PathMatches(g, parts));
        if (!hits.Any())
            hits = all.Where(g => g.GetComponents().Any(c => c.GetType().Name == name || c is BasePanel p && p.panelName.ToString() == name));
        var found = hits.OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault(g => !activeOnly || g.activeInHierarchy);
        if (found == null) throw new ArgumentException("no object " + name + (activeOnly ? " is active" : ""));
        return found;
    }

    static bool PathMatches(GameObject g, string[] parts)
    {
        var t = g.transform;
        for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            if (t == null || t.gameObject.name != parts[i]) return false;
        return true;
    }

    static void Show(GameObject go, System.Text.StringBuilder output)
    {
        output.AppendLine(string.Format("{0}: {1}", go.name, go.activeInHierarchy ? "active" : go.activeSelf ? "active, under an inactive parent" : "inactive"));
        var image = go.GetComponent<UnityEngine.UI.Image>();
        if (image != null && image.sprite != null) output.AppendLine("  sprite: " + image.sprite.name);
        foreach (var text in go.GetComponentsInChildren<UnityEngine.UI.Text>(true))
        {
            if (string.IsNullOrEmpty(text.text)) continue;
            output.AppendLine(string.Format("  {0}{1}: {2}", Path(text.transform, go.transform), text.gameObject.activeInHierarchy ? "" : " (hidden)", text.text));
        }
    }

    static string Path(Transform t, Transform root)
    {
        var names = new List<string>();
        for (; t != null && t != root; t = t.parent) names.Insert(0, t.gameObject.name);
        return names.Count == 0 ? root.gameObject.name : string.Join("/", names);
    }
}
