using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class SkillTests : SceneTest
{
    private readonly PlayerOnline player;
    private readonly CharacterData caster;
    private readonly Skill rage;
    private readonly Field[] row = new Field[4];

    /// <summary>
    /// A board with a row of four spawned fields, a player's character on the first one and its
    /// Battle Rage as Skill1 (cooldown 2), as the match server would hand them to the local client.
    /// </summary>
    public SkillTests()
    {
        NetworkServer.Listen(7777);
        var manager = Make<ESNetworkManager>("NetworkManager");
        var board = new GameObject("Board");
        board.AddComponent<InheritedVisibilityHandler>();
        Inspector.Set(board.AddComponent<Board>(), "boardBackgrounds", new[] { Sprite.Blank("random"), Sprite.Blank("v1") });
        NetworkServer.Spawn(board);
        manager.StartClient();

        for (int i = 0; i < row.Length; i++)
        {
            row[i] = new GameObject("Field" + i, typeof(SpriteRenderer)).AddComponent<Field>();
            Inspector.Set(row[i], "enterableTextures", new[] { Sprite.Blank("grass") });
            Inspector.Set(row[i], "rangeIndicators", new SpriteRenderer[0]);
            if (i > 0) row[i][Direction.W] = row[i - 1];
        }
        foreach (var field in row) NetworkServer.Spawn(field.gameObject);

        player = Make<PlayerOnline>("Player");
        NetworkServer.AddPlayerForConnection(NetworkServer.LocalConnection, player.gameObject, 0);
        caster = Make<CharacterData>("Ogg");
        caster.GetComponent<OwnedNetworkBehaviour>().OwnerPlayer = player;
        row[0].Character = caster;
        rage = Inspector.Set(Make<BattleRageSkill>("Battle Rage"), "cooldown", 2);
        rage.GetComponent<SkillSyncVarContainer>().CasterGO = caster.gameObject;
        caster.Skill1GO = rage.gameObject;
        Engine.Frame();
    }

    [Fact]
    public void CastabilityChecksCostThenCooldownThenTurn()
    {
        Assert.Same(player, PlayerOnline.Instance);
        rage.Cost = 3;
        player.Resources = 2;
        Assert.Equal(Skill.NotCastableReason.COST, rage.GetNotCastableReason());
        rage.CooldownLeft = 5;
        Assert.Equal(2, rage.CooldownLeft);
        Assert.Equal(Skill.NotCastableReason.COOLDOWN, rage.GetNotCastableReason(new[] { Skill.Validation.COST }));

        player.Resources = 3;
        rage.CooldownLeft = 0;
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
        Assert.True(rage.CanPerform(row[0]));
        Assert.False(rage.CanPerform(row[1]));

        DebugUtils.unlimitedMode = true;
        try
        {
            rage.Cost = 10;
            Assert.Equal(0, rage.Cost);
            Assert.False(rage.CanPerform(row[1]));
        }
        finally
        {
            DebugUtils.unlimitedMode = false;
        }
    }
}
