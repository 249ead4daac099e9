// Stand-in for the game's match server, which is not rebuilt: in the game's own process (UNet is
// in-process here), listening on the port the matchmaker hands out. When the local client connects
// it sets up the match the matchmaker asked for (the match id's last digit tells its type) through
// the game's own Board: a hex grid of fields from BoardGenerator's field prefab, the player and a
// bot opponent standing in for the other side, and each side's characters; then the match starts,
// after the pick/ban draft for a ranked match. It is compiled into the start, whose match scene
// holds the prefabs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

public static class MatchServer
{
    public const int Columns = 8, Rows = 7;
    private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

    public static void Listen(int port)
    {
        NetworkServer.Listen(port);
        NetworkServer.RegisterHandler(MsgType.Connect, message => SetUp(message.conn));
        NetworkServer.RegisterHandler(MsgType.Disconnect, message => TearDown());
    }

    private static void SetUp(NetworkConnection connection)
    {
        var type = Servers.Matchmaker.MatchType(PlayerInfo.Instance.MatchId);
        var board = Object.Instantiate(MatchScene.BoardPrefab);
        NetworkServer.Spawn(board.gameObject);
        var fields = Grid(board);

        var player = Object.Instantiate(MatchScene.PlayerPrefab);
        player.Name = PlayerName(PlayerInfo.Instance.SessionToken);
        player.SessionToken = PlayerInfo.Instance.SessionToken;
        NetworkServer.AddPlayerForConnection(connection, player.gameObject, 0);
        board.SetupMatch(type, player, null);
        board.EastPlayer.Name = type == MatchTypes.SOLO_SKELETONS ? "Skeletons" : "Bot";

        if (type == MatchTypes.RANKED)
        {
            var all = Enumerable.Range(0, CharacterContainer.Instance.characters.Length).ToList();
            board.StartDraft(PlayerInfo.Instance.AvailableCharacters, all, Column(fields, 1, 4), Column(fields, Columns - 2, 4));
            return;
        }
        if (type == MatchTypes.SOLO_SKELETONS)
        {
            var tutorial = new[] { "Nyx", "Chase", "Fia", "Galen" }
                .Select(name => Array.FindIndex(CharacterContainer.Instance.characters, c => c.Name == name)).ToList();
            board.SpawnTeam(player, tutorial, Column(fields, 2, tutorial.Count));
            board.SpawnSkeletons(Column(fields, Columns - 3, 5));
        }
        else
        {
            board.SpawnTeam(player, PlayerInfo.Instance.SelectedTeam, Column(fields, 1, PlayerInfo.Instance.SelectedTeam.Count));
            var bot = BotTeam(PlayerInfo.Instance.SelectedTeam);
            board.SpawnTeam(board.EastPlayer, bot, Column(fields, Columns - 2, bot.Count));
        }
        board.StartMatch();
    }

    /// <summary>The bot's team: the first characters of the container, as many as the player's.</summary>
    private static List<int> BotTeam(IList<int> playerTeam)
    {
        return Enumerable.Range(0, CharacterContainer.Instance.characters.Length).Take(playerTeam.Count).ToList();
    }

    /// <summary>Fields of one column from the middle row out, one for each character.</summary>
    private static List<Field> Column(Field[,] fields, int column, int count)
    {
        return Enumerable.Range(0, Rows).OrderBy(r => Math.Abs(r - Rows / 2)).Take(count).OrderBy(r => r).Select(r => fields[r, column]).ToList();
    }

    /// <summary>
    /// Rows of fields, odd rows set half a field to the right; each field learns its east, north-west
    /// and north-east neighbours through its indexer, which links the opposite sides too.
    /// </summary>
    private static Field[,] Grid(Board board)
    {
        var fields = new Field[Rows, Columns];
        var prefab = MatchScene.FieldPrefab;
        for (int r = 0; r < Rows; r++)
            for (int c = 0; c < Columns; c++)
            {
                var field = Object.Instantiate(prefab, new Vector3(c + (r % 2) * 0.5f - Columns / 2f, (Rows / 2 - r) * 0.866f, 0), Quaternion.identity);
                field.transform.SetParent(board.transform, true);
                fields[r, c] = field;
                if (c > 0) fields[r, c - 1][Direction.E] = field;
                if (r == 0) continue;
                var west = r % 2 == 1 ? c : c - 1;
                if (west >= 0) field[Direction.NW] = fields[r - 1, west];
                if (west + 1 < Columns) field[Direction.NE] = fields[r - 1, west + 1];
            }
        foreach (var field in fields) NetworkServer.Spawn(field.gameObject);
        return fields;
    }

    /// <summary>The player's name, as the backend knows it for the session.</summary>
    private static string PlayerName(string sessionToken)
    {
        try
        {
            var body = new JSONClass();
            body["session_token"] = sessionToken;
            var reply = http.PostAsync(DebugUtils.offlineApiAddress + "account/loginWithToken",
                new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result;
            var name = (string)JSON.Parse(reply.Content.ReadAsStringAsync().Result)["n"];
            return string.IsNullOrEmpty(name) ? "Player" : name;
        }
        catch (Exception)
        {
            return "Player";
        }
    }

    private static void TearDown()
    {
        foreach (var identity in NetworkServer.objects.ToList()) NetworkServer.Destroy(identity.gameObject);
    }
}
