/*
 * Checks when Battle Rage may be cast and where it may land, using the Ogg that the constructor
 * places on field 0. The first test steps through the failure reasons in the order they are
 * reported and passes Validation values to skip checks. The second test shows that unlimited mode
 * zeroes the cost but keeps the target rule.
 */
using UnityEngine;
using Xunit;

public class SkillTests : MatchTest
{
    private readonly Skill rage;

    /// <summary>Ogg on the first field of the line, for the player, before the match starts: his
    /// Skill1 is Battle Rage (cost 20, cooldown 4), cast on himself.</summary>
    public SkillTests()
    {
        board.SetupMatch("normal", player, bot);
        rage = Spawn("Ogg", player, 0).Skill1;
        Engine.Frame();
    }

    [Fact]
    public void CastabilityChecksCostThenCooldownThenTurn()
    {
        Assert.Same(player, PlayerOnline.Instance);
        player.Resources = 10;
        Assert.Equal(Skill.NotCastableReason.COST, rage.GetNotCastableReason());
        rage.CooldownLeft = 9;
        // Setting 9 reads back 4, so CooldownLeft is capped at the skill's cooldown.
        Assert.Equal(4, rage.CooldownLeft);
        Assert.Equal(Skill.NotCastableReason.COOLDOWN, rage.GetNotCastableReason(new[] { Skill.Validation.COST }));

        player.Resources = 20;
        rage.CooldownLeft = 0;
        // Cost and cooldown now pass, but IsMyTurn is still false, so the reason is OTHER.
        Assert.Equal(Skill.NotCastableReason.OTHER, rage.GetNotCastableReason());
        Assert.True(rage.IsCastable(new[] { Skill.Validation.TURN }));
        player.IsMyTurn = true;
        Assert.True(rage.IsCastable());

        rage.GetComponent<SkillSyncVarContainer>().Disabled = true;
        Assert.Equal(Skill.NotCastableReason.OTHER, rage.GetNotCastableReason());
    }

    [Fact]
    public void ASelfBuffReachesOnlyTheCastersOwnField()
    {
        player.IsMyTurn = true;
        player.Resources = 100;
        Assert.True(rage.CanPerform(line[0]));
        Assert.False(rage.CanPerform(line[1]));

        DebugUtils.unlimitedMode = true;
        try
        {
            Assert.Equal(0, rage.Cost);
            Assert.False(rage.CanPerform(line[1]));
        }
        finally
        {
            // unlimitedMode is static, so it is reset even when an assert fails.
            DebugUtils.unlimitedMode = false;
        }
    }
}
