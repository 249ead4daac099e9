using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

/// <summary>
/// The start's match scene with a board of one line of spawned fields (field i at x = i), the local
/// player (west) and an IdleBot (east), not yet set up. What the frames print is kept, to catch exceptions.
/// </summary>
public abstract class MatchTest : SceneTest
{
    protected readonly Board board;
    protected readonly Field[] line = new Field[10];
    protected readonly PlayerOnline player, bot;
    private readonly StringWriter log = new StringWriter();
    private readonly TextWriter console = Console.Out;

    protected MatchTest()
    {
        Console.SetOut(log);
        NetworkServer.Listen(7777);
        var manager = Make<ESNetworkManager>("NetworkManager");
        MenuScene.Music();
        var info = Wiring.Add<PlayerInfo>(new GameObject("PlayerInfo"));
        info.FreeCharacters = new HashSet<int>(Enumerable.Range(0, 12));
        info.DisabledCharacters = new HashSet<int>();
        MatchScene.Build();

        board = Object.Instantiate(MatchScene.BoardPrefab);
        Inspector.Set(board.TurnHandler, "turnLength", 5f);
        NetworkServer.Spawn(board.gameObject);
        manager.StartClient();

        for (int i = 0; i < line.Length; i++)
        {
            line[i] = Object.Instantiate(MatchScene.FieldPrefab, new Vector3(i, 0, 0), Quaternion.identity);
            if (i > 0) line[i][Direction.W] = line[i - 1];
        }
        foreach (var field in line) NetworkServer.Spawn(field.gameObject);

        player = Object.Instantiate(MatchScene.PlayerPrefab);
        player.Name = "Player";
        NetworkServer.AddPlayerForConnection(NetworkServer.LocalConnection, player.gameObject, 0);
        bot = Object.Instantiate(MatchScene.BotPrefab);
        bot.Name = "Bot";
        NetworkServer.Spawn(bot.gameObject);
        Engine.Frame();
    }

    public override void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
    }

    /// <summary>What was printed so far; a test fails on any exception in it.</summary>
    protected string Log { get { return log.ToString(); } }

    protected CharacterData Spawn(string name, PlayerOnline owner, int field)
    {
        var prefab = name == "Skeleton" ? Characters.Skeleton() : CharacterContainer.Instance.characters.First(c => c.Name == name);
        return board.SpawnCharacter(prefab, owner, line[field]);
    }

    /// <summary>A normal match of Galen and Ogg (fields 0, 1) against two skeletons (fields 3, 6), started.</summary>
    protected (CharacterData galen, CharacterData ogg, CharacterData skeleton, CharacterData skeleton2) StartNormal()
    {
        board.SetupMatch("normal", player, bot);
        var team = (Spawn("Galen", player, 0), Spawn("Ogg", player, 1), Spawn("Skeleton", bot, 3), Spawn("Skeleton", bot, 6));
        board.StartMatch();
        Engine.Frame();
        return team;
    }
}
