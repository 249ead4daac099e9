using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// Matches played from the menu as a person would: queued through the matchmaker stand-in, set up
/// by the match server stand-in in this process, on the start's match scene.
/// </summary>
public abstract class MatchJobTest : MenuTest
{
    /// <summary>Signs up, queues from the play section and waits for the match to start.</summary>
    protected void Play(int queueId)
    {
        // A 100 ms LoneWait is set before signing up, and in these tests the lone player then
        // meets a bot.
        servers.matchmaker.LoneWait = TimeSpan.FromMilliseconds(100);
        SignUp("Ann");
        Do("call Play set_QueueId " + queueId);
        Do("call Play OnClick");
        // Queues 1 and 3 go through the normal setup window. Queue 2 goes to drafting, which is
        // why the wait below also ends on an active pick-ban screen.
        if (queueId == 1 || queueId == 3) Do("call NormalSetup OnConfirm");
        // && binds tighter than ||, so this waits for either a started board or an active
        // PickBanController.
        Until(() => Board.Instance != null && Board.Instance.Status == Board.MatchStatus.STARTED || PickBanController.Instance != null && PickBanController.Instance.gameObject.activeSelf);
    }

    /// <summary>The local player's character of that name.</summary>
    protected static CharacterData Mine(string name)
    {
        // First throws if no locally owned character has that name.
        return Engine.Objects().Select(g => g.GetComponent<CharacterData>()).First(c => c != null && c.IsOwnedByLocalPlayer && c.Name == name);
    }

    protected static CharacterData[] Enemies
    {
        // Dead characters that still exist are included, and callers filter them out with IsDead
        // where needed.
        get { return Engine.Objects().Select(g => g.GetComponent<CharacterData>()).Where(c => c != null && !c.IsOwnedByLocalPlayer).ToArray(); }
    }

    protected static Field Steps(Field from, Direction direction, int count)
    {
        // A missing link gives null, and the next step then throws, so count must stay within the
        // board.
        for (int i = 0; i < count; i++) from = from[direction];
        return from;
    }

    /// <summary>Runs frames until the game's animations have played out.</summary>
    protected void Settle()
    {
        Do("wait 2s");
    }
}

public class NormalMatchTests : MatchJobTest
{
    [Fact]
    public void QueueingNormalBringsTheBoardWithBothTeamsAndTheCameraOnOurSide()
    {
        Play(1);
        Assert.False(LoadingScreenController.Instance.gameObject.activeSelf);
        Shows("WestName/playerName: Ann");
        Assert.Contains("EastName/playerName: Bot", Screen);
        Assert.Equal(4, Enemies.Length);
        Assert.Equal(new[] { "Nyx", "Chase", "Fia", "Gunnar" }, new[] { 0, 1, 2, 5 }.Select(id => Mine(CharacterContainer.Instance.characters[id].Name).Name));
        // A negative x puts the camera west of the origin, on our side.
        Assert.True(Camera.main.transform.position.x < 0);
        Assert.Contains("[Nyx 25hp]", Do("board"));
    }

    [Fact]
    public void ADragMovesFieldByFieldPayingEachStepAndAnUnreachableFieldShowsRed()
    {
        Play(1);
        var nyx = Mine("Nyx");
        var first = nyx.Field[Direction.E];
        var second = first[Direction.E];
        // Two steps bring resources from 100 to 70, 15 per step.
        Do("drag Nyx " + first.name + " " + second.name);
        Until(() => nyx.Field == second);
        Shows("Resources/text: 70 / 100");

        // The target is three more steps east, then one north-east. Hovering it during a drag
        // paints it red, and releasing leaves Nyx and the resources where they were.
        var far = Steps(second, Direction.E, 3)[Direction.NE];
        var data = new PointerEventData(EventSystem.current);
        EventSystem.Execute<IPointerDownHandler>(nyx.Avatar.gameObject, data, (h, d) => h.OnPointerDown(d));
        EventSystem.Execute<IPointerEnterHandler>(far.gameObject, data, (h, d) => h.OnPointerEnter(d));
        Assert.Equal(Color.red, far.GetComponent<SpriteRenderer>().color);
        EventSystem.Execute<IPointerUpHandler>(nyx.Avatar.gameObject, data, (h, d) => h.OnPointerUp(d));
        Settle();
        Assert.Same(second, nyx.Field);
        Assert.Contains("Resources/text: 70 / 100", Screen);
    }

    [Fact]
    public void AnAttackInRangeShowsItsDamageAndTheEnemyDiesAtZero()
    {
        Play(1);
        var chase = Mine("Chase");
        Shows("ChaseAvatar(Clone)/CharacterUI(Clone)/damageText: 6");
        Do("drag Chase " + chase.Field[Direction.E].name + " " + Steps(chase.Field, Direction.E, 2).name);
        Settle();
        var enemy = Enemies.First(e => e.Name == "Chase");
        Do("drag Chase Chase#1");
        // The hit takes the enemy to 19, matching the shown damage of 6, and costs 40 resources,
        // 70 to 30.
        Until(() => enemy.Health.CurrentValue == 19);
        Shows("Resources/text: 30 / 100");

        // unlimitedMode is set before further attacks, which cost more than the 30 resources left.
        // At 6 per hit, 19 health falls to 13, 7, 1 and below zero on the fourth, and the loop
        // stops early once the destroyed enemy compares null.
        DebugUtils.unlimitedMode = true;
        for (int i = 0; i < 4 && enemy != null; i++)
        {
            Do("drag Chase Chase#1");
            Settle();
        }
        Assert.True(enemy == null || enemy.IsDead);
        Assert.Equal(3, Enemies.Count(e => !e.IsDead));
        Assert.DoesNotContain("enemy Chase", Do("board"));
    }

    [Fact]
    public void ASkillIsDescribedOnTheFirstClickAndCastOnTheSecondUnlessNotReady()
    {
        Play(1);
        var nyx = Mine("Nyx");
        Do("tap Nyx");
        Do("call Skill1 OnClick");
        // The first click only describes the skill. The second casts it, starting a cooldown of 3
        // and costing 20 resources.
        Shows("titleText: Stealth");
        Do("call Skill1 OnClick");
        Do("tap Nyx");
        Until(() => nyx.Skill1.CooldownLeft == 3);
        Shows("Resources/text: 80 / 100");

        Do("tap Nyx");
        Do("call Skill1 OnClick");
        // Casting again during the cooldown is refused with a tip.
        Do("call Skill1 OnClick");
        Shows("TipText: This ability isn't ready yet.");
        // Moving three fields east spends 45 of the remaining 80 resources before Skill2 is tried.
        Do("drag Nyx " + nyx.Field[Direction.E].name + " " + Steps(nyx.Field, Direction.E, 2).name + " " + Steps(nyx.Field, Direction.E, 3).name);
        Settle();
        // If the drag left no Skill2 button, tapping Nyx brings it back.
        if (Wiring.Find("Skill2") == null) Do("tap Nyx");
        Do("call Skill2 OnClick");
        Do("call Skill2 OnClick");
        Shows("TipText: You need more mana to use this ability.");
    }

    [Fact]
    public void EndingTheTurnGivesItToTheBotWhichGivesItBackRefilledAndTheClockPassesItToo()
    {
        Play(1);
        var nyx = Mine("Nyx");
        Do("tap Nyx");
        Do("call Skill1 OnClick");
        Do("call Skill1 OnClick");
        Do("tap Nyx");
        Until(() => nyx.Skill1.CooldownLeft == 3);

        // During the bot's turn the button reads Opponent Turn. Back on our turn, resources are
        // full again and the cooldown has dropped from 3 to 2.
        Do("call EndTurnButton OnClick");
        Shows("EndTurnButton/text: Opponent Turn");
        Shows("EndTurnButton/text: End Turn");
        Assert.Contains("Resources/text: 100 / 100", Screen);
        Assert.Equal(2, nyx.Skill1.CooldownLeft);

        var turn = TurnHandler.Instance.Turn;
        // With a 1 s turn length, turn+1 is the bot's and turn+2 returns to us. turn+3 then comes
        // from the clock alone, leaving it not our turn.
        Inspector.Set(TurnHandler.Instance, "turnLength", 1f);
        Do("call EndTurnButton OnClick");
        Until(() => TurnHandler.Instance.Turn == turn + 2);
        Until(() => TurnHandler.Instance.Turn == turn + 3);
        Assert.False(PlayerOnline.Instance.IsMyTurn);
    }

    [Fact]
    public void SurrenderingLosesAndBeatingEveryEnemyWinsGold()
    {
        DebugUtils.unlimitedMode = true;
        Play(1);
        MoveChase();
        // Console output is captured to check that nothing logs an exception through the defeat,
        // or the version-check text after the return to the menu.
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        for (int i = 0; i < 3; i++) AttackFirstEnemy();
        Do("call SurrenderButton OnClick");
        Do("wait 3s");
        Assert.Contains("EndGameDialog/topText [image]: DEFEAT", Screen);
        Assert.DoesNotContain("Exception", log.ToString());

        Do("call EndGameDialog Disconnect");
        // Defeat brings no gold, so the menu still shows 400.
        Shows("Gold/text: 400");
        Do("wait 1s");
        Console.SetOut(console);
        Assert.DoesNotContain("CHECK VERSION CODE", log.ToString());

        Do("call Play OnClick");
        Do("call NormalSetup OnConfirm");
        Until(() => Board.Instance != null && Board.Instance.Status == Board.MatchStatus.STARTED);
        MoveChase();
        // Up to 40 attacks, each settled, run until every enemy is dead, and victory then adds 10
        // gold, 400 to 410.
        for (int i = 0; i < 40 && Enemies.Any(e => !e.IsDead); i++)
        {
            AttackFirstEnemy();
            Settle();
        }
        Shows("EndGameDialog/topText [image]: VICTORY");
        Assert.Contains("coinText: +10", Screen);
        Until(() => PlayerInfo.Instance.Gold == 410);
    }

    private void MoveChase()
    {
        var chase = Mine("Chase");
        // One drag passes through the next three fields east.
        Do("drag Chase " + string.Join(" ", Enumerable.Range(1, 3).Select(i => Steps(chase.Field, Direction.E, i).name)));
        Settle();
    }

    private void AttackFirstEnemy()
    {
        var target = Enemies.First(e => !e.IsDead);
        // The target is named by its path plus its index among all objects of the same name, so an
        // enemy that shares a name with one of ours is picked out.
        Do("drag Chase " + Wiring.PathOf(target.transform) + "#" + Array.IndexOf(Engine.Objects().Where(g => g.name == target.name).ToArray(), target.gameObject));
    }
}

public class OtherMatchTests : MatchJobTest
{
    [Fact]
    public void RankedDraftsBansThenPicksWithTheBotAnsweringThenPlaysAndShowsTheRating()
    {
        Play(2);
        Shows("PickBan/infoText: BAN NOW");
        // Each of the six drafting turns waits for our turn and a cell to pick, then 1.5 s for the
        // bot's answer.
        for (int i = 0; i < 6; i++)
        {
            Until(() => PlayerOnline.Instance.IsMyTurn && Wiring.Find("PickBanCell(Clone)") != null);
            Do("call PickBanCell(Clone) OnClick");
            Do("wait 1.5s");
        }
        Until(() => Board.Instance.Status == Board.MatchStatus.STARTED);
        Assert.Equal(4, Enemies.Length);
        Do("call SurrenderButton OnClick");
        // Surrendering a ranked match shows the rating bar with a 25-point loss.
        Shows("barText: 0 / 200 <color=red>(-25)</color>");
    }

    [Fact]
    public void TheTutorialFollowsThePlayersStepsAndRefusesAWrongOne()
    {
        // The tutorial is launched from the first-login window rather than through Play, so
        // LoneWait is set here directly.
        servers.matchmaker.LoneWait = TimeSpan.FromMilliseconds(100);
        CreateAccount("ann@example.org", "secret", "Ann");
        Shows("FirstLoginWindow/label");
        Do("call FirstLoginWindow LaunchTutorial");
        Shows("Morda/text: I am surrounded! Good thing I can turn invisible!");
        Assert.Equal(5, Enemies.Length);
        Do("tap Nyx");
        Do("call Skill1 OnClick");
        Do("call Skill1 OnClick");
        Do("tap Nyx");
        Shows("Morda/text: Nyx is safe! Now let me deal with the ones attacking me!");

        var chase = Mine("Chase");
        var start = chase.Field;
        // The tutorial refuses a step east, so Chase stays put, and takes the north-west step it
        // expects.
        Do("drag Chase " + start[Direction.E].name);
        Settle();
        Assert.Same(start, chase.Field);
        Do("drag Chase " + start[Direction.NW].name);
        Until(() => chase.Field == start[Direction.NW]);
    }

    [Fact]
    public void SoloBotsAndAFriendsChallengeReachAMatch()
    {
        Play(3);
        // Queue 3 gives a solo_bots board, and after defeat and disconnect the gold is still 400.
        Assert.Equal("solo_bots", Board.Instance.Type);
        Do("call SurrenderButton OnClick");
        Shows("topText [image]: DEFEAT");
        Do("call EndGameDialog Disconnect");
        Shows("Gold/text: 400");

        using (var bob = new SecondGame(apiPort))
        {
            bob.SignUp("Bob");
            bob.Do("call FriendList Show");
            Do("type InviteFriendsWindow/playerName Bob");
            Do("call InviteFriendsWindow InvitePlayer");
            bob.Shows("RequestRow(Clone)");
            bob.Do("call RequestRow(Clone) Accept");
            Do("call FriendList Show");
            Shows("FriendRow(Clone)/statusText: In menu");
            Do("call FriendRow(Clone) Challenge");
            bob.Shows("ChallengeWindow/title: Ann has challenged you!");
            bob.Do("call ChallengeWindow Accept");
            Shows("ChallengeTeamSelection/label");
            Do("call ChallengeTeamSelection OnConfirm");
            bob.Do("call ChallengeTeamSelection OnConfirm");
            // Once both sides confirm their teams, a challenge board starts, and Bob sees himself
            // on the west side.
            Until(() => Board.Instance != null && Board.Instance.Status == Board.MatchStatus.STARTED);
            Assert.Equal("challenge", Board.Instance.Type);
            bob.Shows("WestName/playerName: Bob");
        }
    }
}
