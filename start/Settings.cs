// The start's settings, read once: command-line arguments (--name=value) first, then environment
// variables (GAME_NAME, upper case, dashes as underscores), then the defaults.
using System;
using System.Collections.Generic;
using System.IO;

public class Settings
{
    private readonly Dictionary<string, string> values = new Dictionary<string, string>();

    public Settings(string[] args)
    {
        foreach (var arg in args)
        {
            if (!arg.StartsWith("--")) continue;
            var eq = arg.IndexOf('=');
            values[eq < 0 ? arg.Substring(2) : arg.Substring(2, eq - 2)] = eq < 0 ? "true" : arg.Substring(eq + 1);
        }
    }

    public string Get(string name, string fallback)
    {
        if (values.TryGetValue(name, out var value)) return value;
        return Environment.GetEnvironmentVariable("GAME_" + name.ToUpperInvariant().Replace('-', '_')) ?? fallback;
    }

    /// <summary>OFFLINE points the API and the matchmaker at this machine.</summary>
    public DebugUtils.BuildType BuildType { get { return (DebugUtils.BuildType)Enum.Parse(typeof(DebugUtils.BuildType), Get("build", "OFFLINE"), true); } }
    public int ApiPort { get { return int.Parse(Get("api-port", "8080")); } }
    /// <summary>The port the matchmaker hands out for matches.</summary>
    public int MatchPort { get { return int.Parse(Get("match-port", "7777")); } }
    public string Version { get { return Get("version", "1.0"); } }
    /// <summary>The version the backend stand-in reports as current.</summary>
    public string ServerVersion { get { return Get("server-version", Version); } }
    public string PrefsFolder { get { return Get("prefs", Path.Combine(Environment.CurrentDirectory, "playerprefs")); } }
    public string FacebookToken { get { return Get("facebook-token", null); } }
    /// <summary>"start" runs the backend and matchmaker stand-ins here; "external" uses ones already running.</summary>
    public bool StartServers { get { return Get("servers", "start") == "start"; } }
    public bool Wiki { get { return Get("wiki", "false") == "true"; } }
}
