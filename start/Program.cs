// The start: does the Unity player's part for the game's scripts. It reads the settings, starts
// the backend and matchmaker stand-ins (unless they already run), builds the menu scene, calls
// MenuController.CheckVersionCode as the scene did, then runs frames and takes typed commands.
// When it ends, it stops the servers it started.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var settings = new Settings(args);
        Configure(settings);
        var servers = settings.StartServers && !settings.Wiki ? StartServers(settings) : default;
        Engine.RealTime = true;
        if (settings.Wiki)
        {
            MenuScene.Build();
            MenuScene.RunWikiGenerator();
            return 0;
        }
        LoadMenu(settings);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var commands = new Commands(Console.Out);
        Console.WriteLine("Ready. Type help for the commands.");
        while (!Engine.QuitRequested)
        {
            if (lines.TryTake(out var line))
            {
                if (!commands.Run(line)) break;
            }
            else if (lines.IsCompleted) break;
            else Engine.Frame();
        }
        // Stopping the servers closes their links, so the games connected to them see it.
        servers.matchmaker?.Stop();
        servers.backend?.Stop();
        return 0;
    }

    /// <summary>Opens the match server's port, registers the scenes and builds the menu, as the
    /// player opens the game.</summary>
    public static void LoadMenu(Settings settings)
    {
        MatchServer.Listen(settings.MatchPort);
        Engine.Scenes["Menu"] = () =>
        {
            MenuScene.Build();
            MenuScene.Start();
        };
        Engine.Scenes["Match"] = MatchScene.Build;
        Engine.Scenes["Menu"]();
    }

    /// <summary>The backend API and matchmaker stand-ins, on this machine's loopback.</summary>
    public static (Servers.Backend backend, Servers.Matchmaker matchmaker) StartServers(Settings settings)
    {
        var backend = new Servers.Backend(settings.ApiPort) { VersionCode = settings.ServerVersion };
        backend.Start();
        var matchmaker = new Servers.Matchmaker(MatchmakerPort, backend.NameForSession, "127.0.0.1", settings.MatchPort);
        matchmaker.Start();
        return (backend, matchmaker);
    }

    /// <summary>The port MatchmakerClient connects to.</summary>
    public const int MatchmakerPort = 8888;

    /// <summary>The settings the game's scripts and the stand-ins read.</summary>
    public static void Configure(Settings settings)
    {
        DebugUtils.buildType = settings.BuildType;
        DebugUtils.offlineApiAddress = "http://127.0.0.1:" + settings.ApiPort + "/";
        Application.version = settings.Version;
        PlayerPrefs.Folder = settings.PrefsFolder;
        Facebook.Unity.FB.TestUserToken = settings.FacebookToken;
    }
}
