using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// A match's scene as the match server stand-in would hand it to the local client: the scene's
/// singletons, a board with a line of spawned fields (field i at x = i), the local player (west)
/// and an IdleBot (east), not yet set up. What the frames print is kept, to catch exceptions.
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
        new GameObject("Camera", typeof(Camera)).tag = "MainCamera";
        Wiring.Add<ClientAnimator>(new GameObject("ClientAnimator"));
        // The skill menu starts hidden, as in the game; the avatar Wiring gives it must not wake.
        var characterUI = Wiring.Prefab<CharacterUI>("CharacterUI");
        characterUI.SkillUI.gameObject.SetActive(false);
        Wiring.Add<PrefabContainer>(new GameObject("PrefabContainer"), ("characterUI", characterUI.gameObject), ("healthText", HealthText()),
            ("stunEffectPrefab", Wiring.Prefab<CustomStatusEffect>("stunned", ("status", CharacterStatus.STUNNED)).gameObject));
        var music = new GameObject("MusicController", typeof(AudioSource));
        Wiring.Add<MusicController>(music, ("music", new[] { new AudioClip(), new AudioClip(), new AudioClip() }), ("soundSource", music.GetComponent<AudioSource>()));
        Wiring.Add<LoadingScreenController>(new GameObject("LoadingScreen"));
        Wiring.Add<EndGameDialogController>(new GameObject("EndGameDialog"), ("badges", Enumerable.Range(0, 6).Select(i => Sprite.Blank("badge" + i)).ToArray()));
        Wiring.Add<PickBanController>(new GameObject("PickBan"), ("westPicks", Slots("westPicks", 4)), ("eastPicks", Slots("eastPicks", 4)),
            ("westBans", Slots("westBans", 2)), ("eastBans", Slots("eastBans", 2)), ("characterButtonPrefab", Wiring.Prefab<PickBanCharacterButton>("button", ("imagePrefab", Image)).gameObject));
        Wiring.Add<TipTextController>(new GameObject("TipText", typeof(Text)));
        Wiring.Add<TipDialogController>(new GameObject("TipDialog"));
        Wiring.Add<MordaController>(new GameObject("Morda"));
        Wiring.Add<Controller>(new GameObject("Controller"));
        Wiring.Add<EndTurnButtonController>(new GameObject("EndTurnButton"));
        var info = Wiring.Add<PlayerInfo>(new GameObject("PlayerInfo"));
        info.FreeCharacters = new HashSet<int>(Enumerable.Range(0, 12));
        info.DisabledCharacters = new HashSet<int>();
        Characters.Build();

        var go = new GameObject("Board");
        go.AddComponent<InheritedVisibilityHandler>();
        board = Wiring.Add<Board>(go, ("boardBackgrounds", new[] { Sprite.Blank("random"), Sprite.Blank("v1") }), ("skeletonPrefab", Characters.Skeleton()),
            ("skeletonBotPrefab", Wiring.Prefab<IdleBot>("SkeletonBot").GetComponent<PlayerOnline>()),
            ("skeletonModeController", Wiring.Prefab<SkeletonsModeController>("SkeletonsModeController")));
        Inspector.Set(board.TurnHandler, "turnLength", 5f);
        NetworkServer.Spawn(board.gameObject);
        manager.StartClient();

        for (int i = 0; i < line.Length; i++)
        {
            line[i] = new GameObject("Field" + i, typeof(SpriteRenderer)).AddComponent<Field>();
            line[i].transform.position = new Vector3(i, 0, 0);
            Inspector.Set(line[i], "enterableTextures", new[] { Sprite.Blank("grass") });
            Inspector.Set(line[i], "rangeIndicators", new SpriteRenderer[0]);
            if (i > 0) line[i][Direction.W] = line[i - 1];
        }
        foreach (var field in line) NetworkServer.Spawn(field.gameObject);

        player = Make<PlayerOnline>("Player");
        player.Name = "Player";
        NetworkServer.AddPlayerForConnection(NetworkServer.LocalConnection, player.gameObject, 0);
        bot = Make<IdleBot>("Bot").GetComponent<PlayerOnline>();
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

    private static readonly GameObject Image = Wiring.Prefab<Image>("Image").gameObject;

    /// <summary>A UI text prefab: a RectTransform in place of its Transform, as Unity gives a Graphic.</summary>
    private static GameObject HealthText()
    {
        var text = Engine.Prefab("HealthText");
        text.AddComponent<RectTransform>();
        text.AddComponent<Text>();
        return text;
    }

    private static Transform Slots(string name, int count)
    {
        var root = new GameObject(name).transform;
        for (int i = 0; i < count; i++)
            Wiring.Add<PickBanCharacterButton>(Wiring.Child(root, name + i, typeof(Image)), ("imagePrefab", Image));
        return root;
    }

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
