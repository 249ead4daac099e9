/*
 * Tests built on this base run the menu against a backend and matchmaker started in-process on a
 * fresh port, with the per-test preferences folder SceneTest chose. The constructor configures the
 * program, starts the servers and loads the menu, in that order. UI actions go through the same
 * Commands text interface the start uses, and Shows and Until poll frames with a limit of 10.
 * Dispose stops both servers and clears the static unlimited-mode flag that one test toggles.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu scene as the start builds it, with the backend and matchmaker stand-ins running, driven
/// by the start's own commands.
/// </summary>
public abstract class MenuTest : SceneTest
{
    protected readonly int apiPort;
    protected readonly (Servers.Backend backend, Servers.Matchmaker matchmaker) servers;

    protected MenuTest(params string[] args)
    {
        var port = apiPort = FreePort();
        // The port and prefs arguments come first, followed by the caller's arguments.
        Program.Configure(new Settings(Append(args, "--api-port=" + port, "--prefs=" + PlayerPrefs.Folder)));
        // The servers get the caller's arguments plus only the port.
        var serverArgs = new string[args.Length + 1];
        args.CopyTo(serverArgs, 0);
        serverArgs[args.Length] = "--api-port=" + port;
        servers = Program.StartServers(new Settings(serverArgs));
        Program.LoadMenu(new Settings(args));
    }

    public override void Dispose()
    {
        servers.matchmaker.Stop();
        servers.backend.Stop();
        // This static flag would otherwise stay on for the next test.
        DebugUtils.unlimitedMode = false;
        base.Dispose();
    }

    /// <summary>
    /// Puts the extra arguments before the originals: args ["a"] with more ["x", "y"] gives ["x",
    /// "y", "a"].
    /// </summary>
    private static string[] Append(string[] args, params string[] more)
    {
        var all = new string[args.Length + more.Length];
        more.CopyTo(all, 0);
        args.CopyTo(all, more.Length);
        return all;
    }

    internal static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>Carries out a line as the start does, giving back what it printed.</summary>
    protected string Do(string line)
    {
        // Each call collects its own output, so the result holds only this command's text.
        var output = new StringWriter();
        new Commands(output).Run(line);
        return output.ToString();
    }

    protected string Screen { get { return Do("show"); } }

    /// <summary>Runs frames until the screen shows the text.</summary>
    protected void Shows(string text)
    {
        string screen = null;
        // The assignment inside the condition keeps the last screen read for the failure message.
        Assert.True(Engine.RunUntil(() => (screen = Screen).Contains(text), 10), "not on screen: " + text + "\n" + screen);
    }

    protected void CreateAccount(string email, string password, string name)
    {
        Shows("Login/label: Welcome!");
        Do("open CreateAccount");
        Do("type CreateAccount/emailText " + email);
        Do("type CreateAccount/passwordText " + password);
        Do("type CreateAccount/nameText " + name);
        // Doesn't wait for the reply; callers wait for what they expect next.
        Do("call CreateAccount SendRequest");
    }

    protected void LogOut()
    {
        Do("call Tabs set_SelectedTab 4");
        Do("call Help Logout");
        Shows("Login/label: Welcome!");
    }

    protected void LogIn(string email, string password)
    {
        Do("open EmailLogin");
        Do("type EmailLogin/emailText " + email);
        Do("type EmailLogin/passwordText " + password);
        Do("call EmailLogin SendRequest");
    }

    /// <summary>A new account, logged in to the menu and to the matchmaker, with the first-login window closed.</summary>
    protected void SignUp(string name)
    {
        CreateAccount(name.ToLower() + "@example.org", "secret", name);
        // The first-login window is awaited only after the matchmaker login has finished.
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        Shows("FirstLoginWindow/label");
        Do("call FirstLoginWindow Hide");
    }

    protected void Until(Func<bool> condition)
    {
        Assert.True(Engine.RunUntil(condition, 10));
    }
}
