// The match scene, built in code as the Unity scene held it, and the prefabs the match server
// spawns: the board with its fields, the players and bots, and the tutorial's mode controller.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// Holds the built prefabs in static properties, which stay null until Build has run.
/// </summary>
public static class MatchScene
{
    public static Board BoardPrefab { get; private set; }
    public static Field FieldPrefab { get; private set; }
    public static PlayerOnline PlayerPrefab { get; private set; }
    public static PlayerOnline BotPrefab { get; private set; }

    public static void Build()
    {
        // Given the EventSystem type, for the pointer events the tap and drag commands build on
        // EventSystem.current.
        Wiring.Child(null, "EventSystem", typeof(EventSystem));
        Wiring.Add<LoginStatusController>(new GameObject("LoginStatusController"));
        Characters.Build();
        Prefabs.Container();
        Wiring.Add<Controller>(new GameObject("Controller"));
        Wiring.Add<ClientAnimator>(new GameObject("ClientAnimator"));
        var camera = Wiring.Add<Camera>(new GameObject("Main Camera"));
        // The MainCamera tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);

        // The loading screen carries a label, so the show command prints Loading... while it is
        // visible.
        var loading = Wiring.Child(null, "LoadingScreen");
        Prefabs.Label(loading.transform, "Loading...");
        Wiring.Add<LoadingScreenController>(loading);
        Wiring.Add<EndTurnButtonController>(Wiring.Child(null, "EndTurnButton"));
        Wiring.Add<TimerController>(Wiring.Child(null, "Timer"));
        Wiring.Add<ResourcesController>(Wiring.Child(null, "Resources"));
        Wiring.Add<SurrenderButtonController>(Wiring.Child(null, "SurrenderButton"));
        // The two name labels differ only in their side field.
        Wiring.Add<NameLabelController>(Wiring.Child(null, "WestName"), ("side", NameLabelController.Side.WEST));
        Wiring.Add<NameLabelController>(Wiring.Child(null, "EastName"), ("side", NameLabelController.Side.EAST));
        Wiring.Add<TipTextController>(Wiring.Child(null, "TipText", typeof(Text)));
        Wiring.Add<TipDialogController>(Wiring.Child(null, "TipDialog"));
        Wiring.Add<MordaController>(Wiring.Child(null, "Morda"));
        Prefabs.Description(null, "DescriptionDialog");
        EndGameDialog();
        PickBan();

        // Fields get a grass sprite for enterable ground and a rock sprite for ground that cannot
        // be entered; the renderer and the two targeting behaviours are added to the prefab
        // afterwards.
        FieldPrefab = Wiring.Prefab<Field>("Field",
            ("enterableTextures", new[] { Sprite.Blank("grass") }), ("nonEnterableTextures", new[] { Sprite.Blank("rock") }));
        FieldPrefab.gameObject.AddComponent<SpriteRenderer>();
        FieldPrefab.gameObject.AddComponent<MouseOverTargetableBehaviour>();
        FieldPrefab.gameObject.AddComponent<OnClickTargetableBehaviour>();
        // One range indicator per direction: i from 0 to 5 is cast to Direction, and the result's
        // name is appended to range to name each child.
        Inspector.Set(FieldPrefab, "rangeIndicators", Enumerable.Range(0, 6).Select(i => Wiring.Child(FieldPrefab.transform, "range" + (Direction)i, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray());

        PlayerPrefab = Wiring.Prefab<PlayerOnline>("Player");
        // The bot prefab's PlayerOnline component is what is kept, and it serves as both botPrefab
        // and idlePlayerPrefab on the board.
        BotPrefab = Wiring.Prefab<IdleBot>("Bot").GetComponent<PlayerOnline>();
        var board = Engine.Prefab("Board");
        board.AddComponent<InheritedVisibilityHandler>();
        // The board generator receives the field prefab's GameObject, not its Field component.
        Wiring.Fill(board.AddComponent<BoardGenerator>(), ("fieldPrefab", FieldPrefab.gameObject));
        // The one Board prefab carries the generator, the visibility handler and the Board script,
        // whose fields name the skeleton, the bot prefabs and a skeletons mode controller holding
        // four named sprites.
        BoardPrefab = Wiring.Fill(board.AddComponent<Board>(),
            ("boardBackgrounds", new[] { Sprite.Blank("random board"), Sprite.Blank("board v1") }),
            ("skeletonPrefab", Characters.Skeleton()), ("skeletonBotPrefab", Wiring.Prefab<IdleBot>("SkeletonBot").GetComponent<PlayerOnline>()), ("botPrefab", BotPrefab), ("idlePlayerPrefab", BotPrefab),
            ("skeletonModeController", Wiring.Prefab<SkeletonsModeController>("SkeletonsModeController",
                ("nyx", Sprite.Blank("nyx")), ("chase", Sprite.Blank("chase")), ("fia", Sprite.Blank("fia")), ("galen", Sprite.Blank("galen")))));
    }

    private static void EndGameDialog()
    {
        var dialog = Wiring.Child(null, "EndGameDialog", typeof(Canvas));
        var victory = new AudioClip { name = "victory", length = 2 };
        var defeat = new AudioClip { name = "defeat", length = 2 };
        // Six badge sprites, badge0 to badge5, the same set the menu's rank descriptor gets.
        Wiring.Add<EndGameDialogController>(dialog, ("badges", Enumerable.Range(0, 6).Select(i => Sprite.Blank("badge" + i)).ToArray()),
            ("victorySound", victory), ("defeatSound", defeat),
            ("victoryText", Sprite.Blank("VICTORY")), ("defeatText", Sprite.Blank("DEFEAT")),
            ("chestSprite", Sprite.Blank("chest")), ("skullSprite", Sprite.Blank("skull")));
    }

    /// <summary>The ranked draft: two ban slots and four pick slots a side, and the grid of characters.</summary>
    private static void PickBan()
    {
        var pickBan = Wiring.Child(null, "PickBan");
        var fields = new System.Collections.Generic.List<(string, object)>();
        // Each side has four pick slots and two ban slots; a group's root gets children named by
        // group and index, such as westBans0 and westBans1, and is passed to PickBanController
        // under the group's own name.
        foreach (var (slots, count) in new[] { ("westPicks", 4), ("westBans", 2), ("eastPicks", 4), ("eastBans", 2) })
        {
            var root = Wiring.Child(pickBan.transform, slots);
            for (int i = 0; i < count; i++) Prefabs.CharacterCell<PickBanCharacterButton>(Wiring.Child(root.transform, slots + i, typeof(Button)));
            fields.Add((slots, root.transform));
        }
        // A single grid cell prefab with a Button, which PickBanController receives as
        // characterButtonPrefab.
        var cell = Engine.Prefab("PickBanCell");
        cell.AddComponent<Button>();
        fields.Add(("characterButtonPrefab", Prefabs.CharacterCell<PickBanCharacterButton>(cell).gameObject));
        Wiring.Add<PickBanController>(pickBan, fields.ToArray());
    }
}
