/*
 * Binds an avatar's two skill icons and its trait controller to that avatar on start, and rebuilds
 * the row of effect buttons each time the panel is enabled. SelectedSkillIcon reports whichever
 * skill icon is clicked, checking the first before the second. DescriptionDialog delegates to the
 * avatar's CharacterUI, which picks the screen side.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CharacterSkillsController : BaseBehaviour
{
    public CharacterAvatar characterAvatar;
    [SerializeField] private SkillControllableBehaviour skillController1;
    [SerializeField] private SkillControllableBehaviour skillController2;
    [SerializeField] private TraitController traitController;

    [Space] [SerializeField] private Transform effectsGrid;
    [SerializeField] private GameObject effectButtonPrefab;

    public TraitController TraitController
    {
        get { return traitController; }
    }

    public SkillControllableBehaviour SelectedSkillIcon
    {
        get
        {
            if (skillController1.IsClicked)
                return skillController1;
            if (skillController2.IsClicked)
                return skillController2;
            return null;
        }
    }

    public SkillControllableBehaviour Skill1Icon
    {
        get { return skillController1; }
    }

    public SkillControllableBehaviour Skill2Icon
    {
        get { return skillController2; }
    }

    public DescriptionDialogController DescriptionDialog
    {
        get { return characterAvatar.CharacterUI.DescriptionDialog; }
    }

    protected override void OnStart()
    {
        base.OnStart();
        skillController1.Avatar = characterAvatar;
        skillController1.SkillID = 1;
        skillController2.Avatar = characterAvatar;
        skillController2.SkillID = 2;
        traitController.Avatar = characterAvatar;
    }

    protected override void OnEnabled()
    {
        base.OnEnabled();

        // Clears the buttons left from the previous enable so effects are not listed twice.
        foreach (Transform ch in effectsGrid)
            Destroy(ch.gameObject);
        // Effects are collected fresh on each enable, so the grid reflects the avatar's state when
        // the panel opens.
        var effects = Effect.GetEffects<Effect>(characterAvatar);
        for (int i = 0; i < effects.Length; i++)
        {
            // When the character's trait is an ApplyEffectTrait, the first effect in the list is
            // skipped and gets no button; every other effect gets one.
            if (characterAvatar.Character != null && characterAvatar.Character.Trait is ApplyEffectTrait && i == 0)
                continue;
            Instantiate(effectButtonPrefab, effectsGrid).GetComponent<EffectButtonController>().Effect =
                effects[i];
        }
    }
}
