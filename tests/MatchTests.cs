/*
 * Each test starts from the scene MatchTest builds and begins a normal, ranked or tutorial match.
 * It then calls skills and the players' commands directly, advances the engine with Engine.Frame,
 * RunFrames or RunUntil, and checks the board, players and characters. The timing checks depend on
 * the 5-second turn length the base sets. Dispose also fails a test when the captured console
 * output mentions an exception, even if every assertion in the test passed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The match's server side as the local client sees it: turns, skills, characters, the board's
/// match and the ranked draft, the bot.
/// </summary>
public class MatchTests : MatchTest
{
    public override void Dispose()
    {
        // The finally makes the base teardown always run, even when the log check fails. That
        // teardown restores the console, shuts down the server and resets the engine, so a failing
        // test doesn't leave its state for the next one.
        try { Assert.DoesNotContain("Exception", Log); }
        finally { base.Dispose(); }
    }

    [Fact]
    public void TurnsCountUpRefillCountDownAndPassWhenTimeRunsOut()
    {
        var (galen, ogg, skeleton, _) = StartNormal();
        var turns = board.TurnHandler;
        Assert.Equal(0, turns.Turn);
        Assert.True(player.IsMyTurn);
        Assert.False(bot.IsMyTurn);
        Assert.Equal(100, player.Resources);
        // 5 is the turnLength the base constructor sets. One frame has run since the match
        // started, so the clock already shows one FrameStep less, checked to 3 decimals.
        Assert.Equal(5 - Engine.FrameStep, turns.TimeLeft, 3);

        // The bot isn't on turn, so its end-turn command is ignored and the turn stays 0.
        bot.CallCmdEndTurn();
        Assert.Equal(0, turns.Turn);
        // These values are set on the player's turn so the next checks can tell what changes at
        // each turn change.
        player.Resources = 10;
        ogg.Skill1.CooldownLeft = 3;
        skeleton.AttackSkill.CooldownLeft = 0;

        float start = Time.time;
        Assert.True(Engine.RunUntil(() => turns.Turn == 1));
        Assert.Equal(5, Time.time - start, 1);
        Assert.True(bot.IsMyTurn);
        Assert.False(player.IsMyTurn);
        // Only the player starting its turn gets refilled, so the player keeps 10 through the
        // bot's turn.
        Assert.Equal(100, bot.Resources);
        Assert.Equal(10, player.Resources);
        // Ogg's cooldown doesn't tick in the enemy's turn.
        Assert.Equal(3, ogg.Skill1.CooldownLeft);

        // The bot ends its turn a second in.
        start = Time.time;
        Assert.True(Engine.RunUntil(() => turns.Turn == 2));
        Assert.Equal(1, Time.time - start, 1);
        Assert.True(player.IsMyTurn);
        Assert.Equal(100, player.Resources);
        // Back on the player's turn, resources refill from 10 to 100 and Ogg's cooldown ticks
        // once, from 3 to 2; the skeleton's cooldown stays at 0.
        Assert.Equal(2, ogg.Skill1.CooldownLeft);
        Assert.Equal(0, skeleton.AttackSkill.CooldownLeft);
    }

    [Fact]
    public void SkillsAreSpawnedForTheirCasterWithTheOwnersAuthority()
    {
        // The characters are spawned without setting up or starting a match.
        var nyx = Spawn("Nyx", player, 5);
        var skeleton = Spawn("Skeleton", bot, 6);
        // The container's first character, used only to check that skills are new objects, not
        // that prefab's Skill1Prefab object.
        var prefab = CharacterContainer.Instance.characters[0];
        Assert.Equal(new[] { 15f, 30f, 20f, 40f }, new[] { nyx.MovementSkill, nyx.AttackSkill, nyx.Skill1, nyx.Skill2 }.Select(s => s.Cost));
        Assert.IsType<StealthSkill>(nyx.Skill1);
        Assert.IsType<FromTheShadowsSkill>(nyx.Skill2);
        Assert.IsType<ApplyEffectTrait>(nyx.Trait);
        Assert.All(nyx.Skills, s => Assert.Same(nyx, s.Caster));
        // The local host is both server and client, and the player's connection owns Nyx, so each
        // of its skills has authority.
        Assert.All(nyx.Skills, s => Assert.True(s.hasAuthority && s.isServer && s.gameObject != prefab.Skill1Prefab.gameObject));
        Assert.True(nyx.hasAuthority);
        Assert.Same(line[5], nyx.Field);

        Assert.Null(skeleton.Skill1);
        Assert.IsType<DeadlyTrait>(skeleton.Trait);
        // The bot was spawned without a connection, so its skeleton's skills have no authority
        // here.
        Assert.False(skeleton.AttackSkill.hasAuthority);
        Assert.Same(skeleton, skeleton.AttackSkill.Caster);
    }

    [Fact]
    public void AMovePaysMovesAndAnimatesOnlyWhenItMay()
    {
        var (galen, ogg, _, _) = StartNormal();
        var move = ogg.MovementSkill;
        // Moving from field 1 to field 2 costs 25, so resources go from 100 to 75.
        move.Perform(line[2]);
        Assert.True(move.PerformFinished);
        Assert.Same(line[2], ogg.Field);
        Assert.Same(ogg, line[2].Character);
        Assert.Null(line[1].Character);
        Assert.Equal(75, player.Resources);
        Engine.RunFrames(60);
        // Field i sits at x = i, so the avatar has finished sliding to x = 2 after 60 frames.
        Assert.Equal(2, ogg.Avatar.transform.position.x, 3);

        move.Perform(line[4]);                      // out of range
        move.Perform(line[0]);                      // taken
        // Rejected performs leave the skill finished rather than mid-perform.
        Assert.True(move.PerformFinished);
        player.Resources = 20;
        move.Perform(line[1]);                      // not enough resources
        Assert.Same(line[2], ogg.Field);
        // None of the three rejected moves charged anything.
        Assert.Equal(20, player.Resources);

        var rage = ogg.Skill1;                      // Battle Rage: cost 20, cooldown 4
        rage.Perform(ogg.Field);
        // 20 resources minus the cost of 20 leaves 0.
        Assert.Equal(0, player.Resources);
        Assert.Equal(4, rage.CooldownLeft);
        player.Resources = 100;
        rage.Perform(ogg.Field);                    // on cooldown
        Assert.Equal(100, player.Resources);

        player.CallCmdEndTurn();
        move.Perform(line[1]);                      // not its turn
        Assert.Same(line[2], ogg.Field);
    }

    [Fact]
    public void AnAttackDamagesStunsUntilTheTargetsTurnEndsAndKills()
    {
        var (galen, ogg, skeleton, skeleton2) = StartNormal();
        ogg.MovementSkill.Perform(line[2]);
        ogg.AttackSkill.Perform(line[3]);           // Smash: 8 physical, stuns
        Assert.Equal(7, skeleton.Health.CurrentValue);
        // 100 - 25 for the move - 30 for Smash = 45, and the skeleton drops to 7 after 8 damage.
        Assert.Equal(45, player.Resources);
        var stun = Effect.GetEffect<StatusEffect>(skeleton);
        Assert.Equal(CharacterStatus.STUNNED, stun.Status);
        Assert.Same(ogg, stun.Caster);
        // The health label only updates over later frames.
        Engine.RunFrames(120);
        Assert.Equal("7", skeleton.Avatar.CharacterUI.HealthText.text);

        player.CallCmdEndTurn();
        // The stunned skeleton can't attack during its own turn.
        Assert.False(skeleton.AttackSkill.CanPerform(line[2]));
        Assert.True(Engine.RunUntil(() => player.IsMyTurn));
        Engine.Frame();
        // Unity's overloaded == reports a destroyed effect as null; Assert.Null would check the
        // reference and fail.
        Assert.True(stun == null);

        skeleton.Health.CurrentValue = 5;
        // 8 damage on 5 health kills the skeleton, which frees its field.
        ogg.AttackSkill.Perform(line[3]);
        Assert.True(skeleton.IsDead);
        Assert.Null(line[3].Character);
        Assert.Null(skeleton.Field);
        Assert.False(skeleton.MovementSkill.CanPerform(line[4], new[] { Skill.Validation.TURN }));
        ogg.AttackSkill.Perform(line[3]);           // nobody there any more
        // The turn refilled 100, the kill cost 30, and the attack on the empty field was refused
        // without charge, so 70 is left.
        Assert.Equal(70, player.Resources);
        Engine.Frame();
        // The dead character's object is destroyed on the next frame.
        Assert.True(skeleton == null);
        // One skeleton is still alive, so the match goes on.
        Assert.Equal(Board.MatchStatus.STARTED, board.Status);

        skeleton2.Health.CurrentValue = 0.5f;
        // Placing the second skeleton on field 3 lets the same attack reach it.
        skeleton2.Field = line[3];
        ogg.AttackSkill.Perform(line[3]);
        Assert.Equal(Board.MatchStatus.FINISHED, board.Status);
        Assert.False(board.TurnHandler.enabled);
        Assert.False(player.IsMyTurn || bot.IsMyTurn);
        // The winner gets 10 gold; the surrender test shows the loser getting 0.
        Assert.Equal(10, PlayerInfo.Instance.Gold);
    }

    [Fact]
    public void TheDeadlyTraitAddsPartOfTheTargetsMissingHealth()
    {
        var (galen, ogg, skeleton, _) = StartNormal();
        ogg.Health.CurrentValue = 25;
        player.CallCmdEndTurn();
        // The commands take the target field's GameObject. The skeleton steps from field 3 to
        // field 2, next to Ogg on field 1.
        skeleton.MovementSkill.CallCmdPerform(line[2].gameObject);
        skeleton.AttackSkill.CallCmdPerform(line[1].gameObject);
        // 4 comes from the attack and 1 is added by the trait, leaving 20.
        Assert.Equal(25 - 4 - 1, ogg.Health.CurrentValue, 3);
    }

    [Fact]
    public void AMatchIsSetUpAndStartedAndASurrenderLosesIt()
    {
        Assert.True(LoadingScreenController.Instance.gameObject.activeSelf);
        StartNormal();
        Assert.Equal("normal", board.Type);
        Assert.Same(player, board.WestPlayer);
        Assert.Same(bot, board.EastPlayer);
        Assert.Equal(Board.MatchStatus.STARTED, board.Status);
        Assert.False(LoadingScreenController.Instance.gameObject.activeSelf);
        // The camera is placed once the match starts.
        Assert.Equal(new Vector3(0.5f, 1, -10), Camera.main.transform.position);

        player.CallCmdSurrender();
        Assert.Equal(Board.MatchStatus.FINISHED, board.Status);
        Assert.False(board.TurnHandler.enabled);
        // The surrendering player gets no gold.
        Assert.Equal(0, PlayerInfo.Instance.Gold);
        Engine.RunFrames(60);
        Assert.Contains("GAME FINISHED! False", Log);
    }

    [Fact]
    public void TheResultIsReportedToTheBackend()
    {
        // Port 0 makes the OS pick a free port, which is read and released for the backend.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var backend = new Servers.Backend(port);
        backend.Start();
        // These are static settings, saved here and restored in the finally so later tests see the
        // old values.
        var (buildType, address) = (DebugUtils.buildType, DebugUtils.offlineApiAddress);
        DebugUtils.buildType = DebugUtils.BuildType.OFFLINE;
        DebugUtils.offlineApiAddress = "http://127.0.0.1:" + port + "/";
        try
        {
            string token = null;
            Wiring.Add<LoginStatusController>(new GameObject("LoginStatusController"));
            // The request's callback reads the session token from the response field "s_t".
            new CreateAccountRequest("p@example.com", "secret1", "Reporter").Send(r => token = r["s_t"]);
            Assert.True(Engine.RunUntil(() => token != null));
            player.SessionToken = token;
            StartNormal();
            bot.CallCmdSurrender();
            int gold = 0;
            Assert.True(Engine.RunUntil(() =>
            {
                // Logging in again every tenth frame polls the backend's gold. 410 is the 400 a
                // new account shows in the shop tests plus the 10 for the win.
                if (Engine.FrameCount % 10 == 0) new LoginWithTokenRequest(token).Send(r => gold = r["g"].AsInt);
                return gold == 410;
            }));
            Assert.Equal(10, PlayerInfo.Instance.Gold);
        }
        finally
        {
            (DebugUtils.buildType, DebugUtils.offlineApiAddress) = (buildType, address);
            backend.Stop();
        }
    }

    [Fact]
    public void TheRankedDraftBansThenPicksInTurnAndStartsWithThePicks()
    {
        var container = CharacterContainer.Instance;
        // The draft takes twelve characters: the container's, repeated if it has fewer.
        container.characters = Enumerable.Repeat(container.characters, 3).SelectMany(c => c).Take(12).ToArray();
        // Maps draft ids to the names of the enlarged container.
        string[] Names(params int[] ids) => ids.Select(id => container.characters[id].Name).ToArray();
        board.SetupMatch("ranked", player, bot);
        // The west picks land on fields 0 to 3 and the east picks on fields 6 to 9.
        board.StartDraft(container.All, container.All, line.Take(4).ToList(), line.Skip(6).ToList());
        Assert.True(PickBanController.Instance.gameObject.activeSelf);
        Assert.True(player.IsMyTurn);

        bot.CallCmdBanCharacterRanked(0);           // not its turn
        player.CallCmdSelectCharacterRanked(0);     // bans come first
        player.CallCmdBanCharacterRanked(99);       // not one the enemy may pick
        // All three commands were refused, so the turn hasn't moved.
        Assert.True(player.IsMyTurn);
        PickBanController.Instance.BanCharacter(11);
        Assert.Contains("YOU BANNED 11 ENEMY TURN", Log);
        Engine.RunUntil(() => player.IsMyTurn);
        Assert.Contains("ENEMY BANNED 0 NOW ITS MY TURN", Log);
        PickBanController.Instance.BanCharacter(10);
        Engine.RunUntil(() => player.IsMyTurn);
        // After the player's second ban and the bot's reply, the ban phase is over.
        Assert.False(board.IsBanPhase);

        // Out of time, the player picks the first character left: 2; the bot picks 3.
        Engine.RunUntil(() => bot.IsMyTurn);
        Assert.Contains("YOU PICKED " + Names(2)[0], Log);
        // The player picks 4, 6 and 8 on its turns, and the bot's picks alternate in between,
        // giving 3, 5, 7 and 9.
        foreach (var id in new[] { 4, 6, 8 })
        {
            Engine.RunUntil(() => player.IsMyTurn);
            PickBanController.Instance.PickCharacter(id);
        }
        Assert.True(Engine.RunUntil(() => !board.IsDrafting));
        // Picks are placed on the side's fields in pick order.
        Assert.Equal(Names(2, 4, 6, 8), line.Take(4).Select(f => f.Character.Name));
        Assert.Equal(Names(3, 5, 7, 9), line.Skip(6).Select(f => f.Character.Name));
        Assert.All(line.Skip(6), f => Assert.Same(bot, f.Character.OwnerPlayer));

        Assert.True(Engine.RunUntil(() => board.Status == Board.MatchStatus.STARTED));
        // The draft window has been destroyed, which Unity's == reports as null.
        Assert.True(PickBanController.Instance == null);
        Assert.Equal(0, board.TurnHandler.Turn);
        bot.CallCmdSurrender();
        // Winning against a surrender gives the player a ranked rating of 25.
        Assert.True(Engine.RunUntil(() => PlayerInfo.Instance.RatingRanked == 25));
    }

    [Fact]
    public void TheTutorialPlaysAgainstTheSkeletonBot()
    {
        // With no east player passed in, the board supplies one that has an IdleBot component.
        board.SetupMatch("solo_skeletons", player, null);
        var skeletonBot = board.EastPlayer;
        Assert.NotNull(skeletonBot.GetComponent<IdleBot>());
        board.SpawnTeam(player, new[] { 0, 1, 2, 3 }, line);
        // Fields 5 to 9 are five fields, so five skeletons are spawned.
        board.SpawnSkeletons(line.Skip(5));
        Assert.Equal(5, board.CharactersOf(skeletonBot).Count);
        board.StartMatch();
        Engine.Frame();
        Assert.NotNull(Object.FindObjectOfType<SkeletonsModeController>());
        // The turn timer is off in this mode, so turns pass only when a player ends them.
        Assert.False(board.TurnHandler.enabled);
        Assert.True(MordaController.Instance.IsShown);

        player.CallCmdEndTurn();
        // After the player ends its turn, the skeleton bot's turn passes as well and play returns
        // to the player at turn 2.
        Assert.True(Engine.RunUntil(() => board.TurnHandler.Turn == 2));
        Assert.True(player.IsMyTurn);
    }
}
