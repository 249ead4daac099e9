/*
 * Drives the test's game and a SecondGame per friend against one backend through the friend list:
 * invites, accepting and declining, status updates, sorting, challenges and unfriending.
 * ConnectionTests and QuitTests check what a logged-in player sees when the matchmaker stops or
 * the game running the servers quits. FacebookTests covers a Facebook sign-up and a later log-in.
 * Actions are Do strings such as 'call Object Method' or 'type Object/field value', and checks
 * read the Screen text.
 */
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class FriendTests : MenuTest
{
    [Fact]
    public void FriendsInviteAcceptSeeEachOthersStatusAndUnfriend()
    {
        using (var bob = new SecondGame(apiPort))
        {
            SignUp("Ann");
            bob.SignUp("Bob");
            bob.Do("call FriendList Show");
            Do("call FriendList Show");
            // Before any invite, the list shows its empty label.
            Shows("itsEmptyHere/label");
            Do("type InviteFriendsWindow/playerName Bob");
            Do("call InviteFriendsWindow InvitePlayer");
            Shows("TipText: Invite sent!");

            bob.Shows("RequestRow(Clone)/requestorName: Ann");
            bob.Do("call RequestRow(Clone) Accept");
            bob.Shows("FriendRow(Clone)/friendName: Ann");
            // Once the invite is accepted, each side sees the other as a friend, and Ann sees
            // Bob's status as In menu.
            Shows("FriendRow(Clone)/statusText: In menu");
            Assert.Contains("FriendRow(Clone)/friendName: Bob", Screen);
            Assert.Contains("friendCount: 1", Screen);

            // Queueing from Play changes the status Ann sees to In queue, and leaving the queue
            // through QueueWindow returns it to In menu.
            bob.Do("call Play OnClick");
            bob.Do("call NormalSetup OnConfirm");
            Shows("FriendRow(Clone)/statusText: In queue");
            bob.Do("call QueueWindow OnClick");
            Shows("FriendRow(Clone)/statusText: In menu");

            // Unfriending on Ann's side removes her row and leaves Bob's list empty.
            Do("call FriendRow(Clone) Unfriend");
            Until(() => Wiring.Find("FriendRow(Clone)") == null);
            bob.Shows("itsEmptyHere/label");

            Do("call InviteFriendsWindow InvitePlayer");
            Do("type InviteFriendsWindow/playerName Bob");
            Do("call InviteFriendsWindow InvitePlayer");
            bob.Shows("RequestRow(Clone)/requestorName: Ann");
            // After a decline, a second of waiting still brings no friend row.
            bob.Do("call RequestRow(Clone) Decline");
            Do("wait 1s");
            Assert.Null(Wiring.Find("FriendRow(Clone)"));
        }
    }

    [Fact]
    public void FriendRowsAreSortedByName()
    {
        using (var bob = new SecondGame(apiPort))
        using (var abe = new SecondGame(apiPort))
        {
            SignUp("Ann");
            Do("call FriendList Show");
            // Bob is befriended before Abe, so the Abe-then-Bob order checked below comes from
            // sorting by name, not from the order of acceptance.
            foreach (var (friend, name) in new[] { (bob, "Bob"), (abe, "Abe") })
            {
                friend.SignUp(name);
                friend.Do("call FriendList Show");
                Do("type InviteFriendsWindow/playerName " + name);
                Do("call InviteFriendsWindow InvitePlayer");
                friend.Shows("RequestRow(Clone)/requestorName: Ann");
                friend.Do("call RequestRow(Clone) Accept");
                Shows("FriendRow(Clone)/friendName: " + name);
            }
            // Only children of listRoot that carry a FriendRow are kept.
            var rows = Wiring.Find("FriendList/listRoot").transform.Cast<Transform>().Select(t => t.GetComponent<FriendRow>()).Where(r => r != null);
            Assert.Equal(new[] { "Abe", "Bob" }, rows.Select(r => r.Name));
        }
    }

    [Fact]
    public void AChallengeIsAcceptedReadiedAndCancelledOrDeclined()
    {
        using (var bob = new SecondGame(apiPort))
        {
            SignUp("Ann");
            bob.SignUp("Bob");
            bob.Do("call FriendList Show");
            Do("call FriendList Show");
            Do("type InviteFriendsWindow/playerName Bob");
            Do("call InviteFriendsWindow InvitePlayer");
            bob.Shows("RequestRow(Clone)");
            bob.Do("call RequestRow(Clone) Accept");
            Shows("FriendRow(Clone)/statusText: In menu");

            // A challenge puts Ann in a waiting window and shows Bob the challenge window. After
            // Bob accepts, both reach team selection.
            Do("call FriendRow(Clone) Challenge");
            Shows("WaitingForChallengeResponseWindow/label");
            bob.Shows("ChallengeWindow/title: Ann has challenged you!");
            bob.Do("call ChallengeWindow Accept");
            Shows("ChallengeTeamSelection/label");
            bob.Shows("ChallengeTeamSelection/label");
            Do("call ChallengeTeamSelection OnConfirm");
            Shows("WaitingForFriendWindow/label");
            // Confirming without changes selects the team 0, 1, 2, 5.
            Assert.Equal(new[] { 0, 1, 2, 5 }, PlayerInfo.Instance.SelectedTeam);
            // Cancelling while waiting for the friend closes both the waiting window and the team
            // selection.
            Do("call WaitingForFriendWindow Cancel");
            Until(() => !Screen.Contains("WaitingForFriendWindow/label") && !Screen.Contains("ChallengeTeamSelection/label"));

            Do("call FriendRow(Clone) Challenge");
            bob.Shows("ChallengeWindow/title: Ann has challenged you!");
            // A declined challenge closes Ann's waiting window.
            bob.Do("call ChallengeWindow Decline");
            Until(() => !Screen.Contains("WaitingForChallengeResponseWindow/label"));
        }
    }
}

public class ConnectionTests : MenuTest
{
    [Fact]
    public void LosingTheMatchmakerWarnsRetriesThenLogsOut()
    {
        // A 0.3 s connect timeout makes reconnect attempts fail quickly. This is a static value,
        // so the finally block sets it back to 3 for later tests.
        NetworkTransport.ConnectTimeout = 0.3f;
        try
        {
            SignUp("Ann");
            // The UDP listeners are counted before the matchmaker stops, for the check below.
            int sockets = IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Length;
            servers.matchmaker.Stop();
            // Stopping the matchmaker first shows the reconnect warning, then the disconnect
            // notice with the login screen behind it.
            Shows("warningRoot/label: Connection lost, reconnecting...");
            Shows("warningText: You were disconnected from the server");
            Assert.Contains("Login/label: Welcome!", Screen);
            // The matchmaker's socket and the game's are closed, and no attempt leaves one open.
            Assert.True(IPGlobalProperties.GetIPGlobalProperties().GetActiveUdpListeners().Length <= sockets - 2);
        }
        finally
        {
            NetworkTransport.ConnectTimeout = 3;
        }
    }
}

public class QuitTests
{
    [Fact]
    public void QuittingTheGameThatRunsTheServersLogsOutTheOther()
    {
        // This class builds its own pair of games on a free port rather than deriving from
        // MenuTest, and the first game is started with the start argument.
        var port = MenuTest.FreePort();
        using (var first = new SecondGame(port, "start"))
        using (var second = new SecondGame(port))
        {
            second.SignUp("Ann");
            // Quitting the first game ends the second game's connection, with the same warnings as
            // a lost matchmaker.
            first.Do("quit");
            second.Shows("warningRoot/label: Connection lost, reconnecting...");
            second.Shows("warningText: You were disconnected from the server");
        }
    }
}

public class FacebookTests : MenuTest
{
    public FacebookTests() : base("--facebook-token=fb-cid") { }

    [Fact]
    public void ANewFacebookUserNamesItselfAndAKnownOneLogsIn()
    {
        Shows("Login/label: Welcome!");
        Do("call Login FacebookLogin");
        // A token the backend does not yet know asks for a name before logging in, and the new
        // account starts with 400 gold.
        Shows("FacebookName/label");
        Do("type FacebookName/nameText Cid");
        Do("call FacebookName SendRequest");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        Assert.Equal(400, PlayerInfo.Instance.Gold);

        // Tab 4 holds Help, whose Logout returns to the login screen.
        Do("call Tabs set_SelectedTab 4");
        Do("call Help Logout");
        Shows("Login/label: Welcome!");
        // With the token now known, the second Facebook login goes straight in without the name
        // window.
        Do("close FacebookName");
        Do("call Login FacebookLogin");
        Until(() => MatchmakerClient.Instance.IsLoggedIn);
        Assert.DoesNotContain("FacebookName/label", Screen);
    }
}
