// The PrefabContainer both scenes hold: the prefabs the scripts look up there, built in code.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs
{
    public static PrefabContainer Container()
    {
        return Wiring.Add<PrefabContainer>(new GameObject("PrefabContainer"),
            ("textNewsRowPrefab", Wiring.Prefab<TextNewsRowController>("TextNewsRow")),
            ("characterNewsRowPrefab", Wiring.Prefab<CharacterNewsRowController>("CharacterNewsRow", ("icon", CharacterCell<NewsCharacterIcon>(Engine.Prefab("icon"))))),
            ("skillNewsRowPrefab", Wiring.Prefab<SkillNewsRowController>("SkillNewsRow")),
            ("characterListNewsRowPrefab", Wiring.Prefab<CharacterListNewsRowController>("CharacterListNewsRow", ("iconPrefab", CharacterCell<NewsCharacterIcon>(Engine.Prefab("NewsCharacterIcon"))))),
            ("characterUI", CharacterUI()),
            ("healthText", Wiring.Prefab<Text>("HealthText").gameObject),
            ("burningEffectPrefab", StatusEffect(CharacterStatus.BURNING)),
            ("chilledEffectPrefab", StatusEffect(CharacterStatus.CHILLED)),
            ("electrifiedEffectPrefab", StatusEffect(CharacterStatus.ELECTRIFIED)),
            ("frozenEffectPrefab", StatusEffect(CharacterStatus.FROZEN)),
            ("snareEffectPrefab", StatusEffect(CharacterStatus.SNARED)),
            ("stunEffectPrefab", StatusEffect(CharacterStatus.STUNNED)),
            ("wetEffectPrefab", StatusEffect(CharacterStatus.WET)),
            ("spawnDissolveGlow", Color.white),
            ("deathDissolveGlow", Color.red));
    }

    /// <summary>A cell showing a character: an Image, with the character's sprites under its icon root.</summary>
    public static T CharacterCell<T>(GameObject go) where T : Component
    {
        if (go.GetComponent<Image>() == null) go.AddComponent<Image>();
        return Wiring.Add<T>(go, ("imagePrefab", ImagePrefab()));
    }

    public static GameObject ImagePrefab()
    {
        return Wiring.Prefab<Image>("Image").gameObject;
    }

    private static GameObject StatusEffect(CharacterStatus status)
    {
        return Wiring.Prefab<CustomStatusEffect>(status.ToString().ToLower() + "Effect", ("status", status)).gameObject;
    }

    /// <summary>The UI over a character's avatar: health, damage and movement, the skill menu with
    /// two skills, the trait and the effects, and a description dialog on either side.</summary>
    private static GameObject CharacterUI()
    {
        var ui = Engine.Prefab("CharacterUI");
        var menu = Wiring.Child(ui.transform, "SkillMenu");
        Wiring.Add<CharacterSkillsController>(menu, ("characterAvatar", Wiring.None),
            ("skillController1", Wiring.Add<SkillControllableBehaviour>(Wiring.Child(menu.transform, "Skill1"))),
            ("skillController2", Wiring.Add<SkillControllableBehaviour>(Wiring.Child(menu.transform, "Skill2"))),
            ("traitController", Wiring.Add<TraitController>(Wiring.Child(menu.transform, "Trait"))),
            ("effectButtonPrefab", Wiring.Prefab<EffectButtonController>("EffectButton").gameObject));
        Wiring.Add<CharacterUI>(ui, ("skillUI", menu.GetComponent<CharacterSkillsController>()), ("separators", Wiring.Child(ui.transform, "separators", typeof(RectTransform)).GetComponent<RectTransform>()),
            ("left", Description(ui.transform, "LeftDescription")), ("right", Description(ui.transform, "RightDescription")));
        menu.SetActive(false);
        return ui;
    }

    /// <summary>A text that says what a window is, so that it can be read on screen.</summary>
    public static void Label(Transform parent, string text)
    {
        Wiring.Child(parent, "label", typeof(Text)).GetComponent<Text>().text = text;
    }

    public static DescriptionDialogController Description(Transform parent, string name)
    {
        return Wiring.Add<DescriptionDialogController>(Wiring.Child(parent, name));
    }
}
