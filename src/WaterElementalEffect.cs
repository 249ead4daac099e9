/*
 * Tracks a character's elemental form (water, ice or steam) as a synced state, and switches its
 * name and description on that state. Every state change, plus the initial state on start, queues
 * a texture and trait-icon swap on the shared animator once the target avatar exists. It also
 * holds prefabs and synced object references for ice and air skills, which are read back through
 * component properties.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class WaterElementalEffect : StatusImmunityEffect
{
    [SerializeField]
    private GameObject iceSkillPrefab;

    [SerializeField]
    private GameObject airSkillPrefab;

    [SerializeField]
    private GameObject iceAttackSkillPrefab;

    [SerializeField]
    private GameObject airAttackSkillPrefab;

    [SerializeField]
    private Sprite iceIcon;

    [SerializeField]
    private Sprite waterIcon;

    [SerializeField]
    private Sprite airIcon;

    /// <summary>
    /// Kept as synced GameObject references. The properties below call GetComponent on each read
    /// and get null if the component is missing.
    /// </summary>
    [SyncVar]
    private GameObject iceSkillGO;

    [SyncVar]
    private GameObject airSkillGO;

    [SyncVar]
    private GameObject iceAttackSkillGO;

    [SyncVar]
    private GameObject airAttackSkillGO;

    private const int ICE_MOVEMENT_BONUS = 20;
    private const float ICE_HEALTH_BONUS = 0.5f;

    private const float AIR_HEALTH_BONUS = 0.25f;

    /// <summary>
    /// Because a hook is set, the network update calls OnStateChanged with the new value instead of
    /// assigning the field directly. SerializeField lets an initial state be set in the inspector.
    /// </summary>
    [SerializeField, SyncVar(hook = "OnStateChanged")]
    private WaterElementalState state;

    private Skill IceSkill
    {
        get
        {
            return iceSkillGO.GetComponent<Skill>();
        }
    }

    private Skill AirSkill
    {
        get
        {
            return airSkillGO.GetComponent<Skill>();
        }
    }

    private AttackSkill IceAttackSkill
    {
        get
        {
            return iceAttackSkillGO.GetComponent<AttackSkill>();
        }
    }

    private AttackSkill AirAttackSkill
    {
        get
        {
            return airAttackSkillGO.GetComponent<AttackSkill>();
        }
    }

    public override string Name
    {
        get 
        {
            // Any state other than ICE or STEAM, which means WATER, falls through to the water
            // text. The STEAM state is labelled "Air Elemental".
            switch (state)
            {
                case WaterElementalState.ICE:
                    return "Ice Elemental";
                case WaterElementalState.STEAM:
                    return "Air Elemental";
            }
            return "Water Elemental";
        }
    }

    public override string Description
    {
        get 
        {
            switch (state)
            {
                case WaterElementalState.ICE:
                    return "Gain bonus health at the cost of movement speed. Freeze any water you step on.";
                case WaterElementalState.STEAM:
                    return "At the cost of health, you gain an ability to fly.";
            }
            return "Leave water behind you when walking.";
        }
    }

    public WaterElementalState State
    {
        get { return state; }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get 
        {
            return new HashSet<DurationType>();
        }
    }

    public override int GetDuration()
    {
        return 1;
    }
        
    protected override void OnStart()
    {
        // The hook only fires on changes, so the current state is applied once here to show the
        // starting form.
        base.OnStart();

        OnStateChanged(state);
    }

    /// <summary>
    /// Polls once per frame until TargetAvatar is set, then queues the swap. This means a change
    /// that arrives before the avatar exists is not lost.
    /// </summary>
    private IEnumerator ChangeTextureOnceAvatarIsAvailable(WaterElementalState state)
    {
        //Wait for avatar
        while (TargetAvatar == null)
        {
            yield return null;
        }

        ClientAnimator.Instance.EnqueueSkillAnimation(ChangeTexture(TargetAvatar, state), Name);
    }

    private IEnumerator ChangeTexture(CharacterAvatar avatar, WaterElementalState state)
    {
        // The field is assigned here, when the queued animation runs. Until then, Name and
        // Description still report the previous state.
        this.state = state;
        // Passes the enum's numeric value as the texture index, so reordering the enum values
        // changes which texture is chosen.
        avatar.ChangeTexture((int)state);

        // A state with no case here leaves the trait icon unchanged.
        switch (state)
        {
            case WaterElementalState.ICE:
                avatar.CharacterUI.SkillUI.TraitController.Icon = iceIcon;
                break;
            case WaterElementalState.WATER:
                avatar.CharacterUI.SkillUI.TraitController.Icon = waterIcon;
                break;
            case WaterElementalState.STEAM:
                avatar.CharacterUI.SkillUI.TraitController.Icon = airIcon;
                break;
        }

        yield return null;
    }

    private void OnStateChanged(WaterElementalState state)
    {
        StartCoroutine(ChangeTextureOnceAvatarIsAvailable(state));
    }
}
