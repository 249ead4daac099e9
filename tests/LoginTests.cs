/*
 * Covers the start of the game up to the menu. It checks the version check passing or failing, an
 * API port of 1, account creation with its warnings, email login, and a later start that logs in
 * alone. The smaller classes each pass one start argument to MenuTest.
 */
using UnityEngine;
using Xunit;

public class StartTests : MenuTest
{
    [Fact]
    public void TheVersionCheckShowsTheLoginUI()
    {
        Shows("Login/label: Welcome!");
        Assert.DoesNotContain("NewVersionWindow", Screen);
    }
}

public class NewVersionTests : MenuTest
{
    public NewVersionTests() : base("--server-version=2.0") { }

    [Fact]
    public void AnotherVersionShowsTheNewVersionWindow()
    {
        Shows("NewVersionWindow/label");
        Assert.DoesNotContain("Welcome!", Screen);
    }
}

public class NoBackendTests : MenuTest
{
    public NoBackendTests() : base("--api-port=1") { }

    [Fact]
    public void NoBackendShowsTheNoInternetWindow()
    {
        Shows("NoInternetWindow/label");
    }
}

public class LoginTests : MenuTest
{
    [Fact]
    public void ANewAccountLogsInToTheMenuAndOffersTheTutorial()
    {
        CreateAccount("ann@example.org", "secret", "Ann");
        // A new account gets the first-login window offering the tutorial, along with 400 gold.
        Shows("FirstLoginWindow/label");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        Assert.Contains("Gold/text: 400", Screen);
        Assert.DoesNotContain("Login/label: Welcome!", Screen);
    }

    [Fact]
    public void ATakenEmailOrAnEmptyFieldShowsTheServersWarning()
    {
        CreateAccount("ann@example.org", "secret", "Ann");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        LogOut();

        // Reusing the email shows the server's warning. An empty name with a fresh email then
        // gives a warning that mentions the name, and no login.
        CreateAccount("ann@example.org", "other", "Annie");
        Shows("CreateAccount/warningRoot");
        Assert.Contains("already exists", Screen);
        Do("type CreateAccount/nameText \"\"");
        Do("type CreateAccount/emailText bob@example.org");
        Do("call CreateAccount SendRequest");
        Shows("name");
        Assert.False(MatchmakerClient.Instance.IsLoggedIn);
    }

    [Fact]
    public void EmailLoginAndAWrongPassword()
    {
        CreateAccount("ann@example.org", "secret", "Ann");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        LogOut();

        // A wrong password shows the login warning. The right one logs in, and this time there is
        // no first-login window.
        LogIn("ann@example.org", "wrong");
        Shows("EmailLogin/warningRoot");
        LogIn("ann@example.org", "secret");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        Shows("Gold/text: 400");
        Assert.DoesNotContain("FirstLoginWindow", Screen);
    }

    [Fact]
    public void TheNextStartLogsInWithTheSavedToken()
    {
        CreateAccount("ann@example.org", "secret", "Ann");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);

        // Disconnecting and resetting the engine clears the scene, and the menu loaded again with
        // no arguments logs in by itself. Instance is checked for null first, because it can be
        // null until the new menu creates its client.
        MatchmakerClient.Instance.Disconnect();
        Engine.Reset();
        Program.LoadMenu(new Settings(new string[0]));
        Until(() => MatchmakerClient.Instance != null && MatchmakerClient.Instance.IsLoggedIn);
        Shows("Gold/text: 400");
    }
}
