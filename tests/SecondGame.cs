/*
 * Runs start.dll under dotnet as a child process, with its own preferences folder and the given
 * servers mode and API port. Its standard output is gathered under a lock into a buffer by the
 * process's output event. Expect consumes the buffer up to each match, so the next expectation
 * only sees newer output. Shows clears the buffer and asks for the screen repeatedly. The
 * constructor blocks until "Ready." appears, and Dispose asks the game to quit before killing it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

/// <summary>
/// A second running game: the start in its own process, against the stand-ins this test runs (or
/// running them itself, with servers "start"),
/// driven through its standard input as a person types.
/// </summary>
public sealed class SecondGame : IDisposable
{
    private readonly Process process;
    private readonly StringBuilder output = new StringBuilder();

    public SecondGame(int apiPort, string servers = "external")
    {
        var start = Path.Combine(AppContext.BaseDirectory, "start.dll");
        var info = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        foreach (var arg in new[] { start, "--servers=" + servers, "--api-port=" + apiPort, "--prefs=" + Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N")) })
            info.ArgumentList.Add(arg);
        process = Process.Start(info);
        // The handler runs on another thread and Expect reads the same buffer, so both sides lock
        // it.
        process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        // If "Ready." doesn't show within 20 seconds, the constructor fails the test.
        Expect("Ready.");
    }

    public void Do(string line)
    {
        process.StandardInput.WriteLine(line);
        // Flushing delivers the line to the child now rather than when the buffer fills.
        process.StandardInput.Flush();
    }

    /// <summary>Waits until the game has printed the text since the last expectation.</summary>
    public void Expect(string text)
    {
        var end = DateTime.UtcNow.AddSeconds(20);
        while (DateTime.UtcNow < end)
        {
            lock (output)
            {
                var index = output.ToString().IndexOf(text, StringComparison.Ordinal);
                if (index >= 0)
                {
                    // Drops the text up to and including the match: "abcReady.xyz" with "Ready."
                    // leaves "xyz".
                    output.Remove(0, index + text.Length);
                    return;
                }
            }
            Thread.Sleep(20);
        }
        lock (output) Assert.Fail("the second game never printed: " + text + "\n" + output);
    }

    /// <summary>Asks the game what is on screen until the text is there.</summary>
    public void Shows(string text)
    {
        var end = DateTime.UtcNow.AddSeconds(20);
        while (DateTime.UtcNow < end)
        {
            // Clearing first keeps an older screen from matching.
            lock (output) output.Clear();
            Do("show");
            Do("wait 5");
            Thread.Sleep(200);
            lock (output)
                if (output.ToString().Contains(text)) return;
        }
        lock (output) Assert.Fail("the second game never showed: " + text + "\n" + output);
    }

    public void SignUp(string name)
    {
        Shows("Login/label: Welcome!");
        Do("open CreateAccount");
        Do("type CreateAccount/emailText " + name.ToLower() + "@example.org");
        Do("type CreateAccount/passwordText secret");
        Do("type CreateAccount/nameText " + name);
        Do("call CreateAccount SendRequest");
        // Waits for the game's own output instead of polling the matchmaker as MenuTest.SignUp
        // does.
        Expect("login_ok");
        Do("call FirstLoginWindow Hide");
    }

    public void Dispose()
    {
        try
        {
            Do("quit");
            // The game gets 5 seconds to exit after "quit" before it is killed.
            if (!process.WaitForExit(5000)) process.Kill();
        }
        catch (Exception)
        {
            // The process is also killed if sending "quit" fails.
            process.Kill();
        }
    }
}
