/*
 * Base for effects bound to one CharacterStatus supplied by a subclass: the status chooses the
 * display name and description, every status counts as negative, and the duration is 1, counted
 * down on END_TARGET. On the client, FROZEN tints the target's sprites, and FROZEN or STUNNED set
 * the second HSBC shader component of its materials to 0 and disable its animator. On removal
 * these visuals are undone only when no other effect of the same status remains, and for STUNNED
 * or FROZEN only when no other stun or freeze is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public abstract class StatusEffect : Effect
{
    public abstract CharacterStatus Status { get; }

    public override string Name
    {
        get
        {
            // Statuses outside the seven listed give an empty name.
            switch (Status)
            {
                case CharacterStatus.BURNING: return "Burning";
                case CharacterStatus.CHILLED: return "Chilled";
                case CharacterStatus.ELECTRIFIED: return "Electrified";
                case CharacterStatus.FROZEN: return "Frozen";
                case CharacterStatus.SNARED: return "Snared";
                case CharacterStatus.STUNNED: return "Stunned";
                case CharacterStatus.WET: return "Wet";
                default: return string.Empty;
            }
        }
    }

    public override string Description
    {
        get
        {
            // BURNING has no case here, so its description is the empty string even though it has
            // a name.
            switch (Status)
            {
                // The texts describe combinations, e.g. CHILLED plus WET becomes FROZEN; this
                // getter only formats the words from TextConstants.
                case CharacterStatus.CHILLED: return String.Format("This character is {0}, if it also gets {1}, it will become {2}.", TextConstants.CHILLED, TextConstants.WET, TextConstants.FROZEN);
                case CharacterStatus.ELECTRIFIED: return String.Format("This character is {0}, if it also gets {1}, it will become {2}.", TextConstants.ELECTRIFIED, TextConstants.WET, TextConstants.STUNNED);
                case CharacterStatus.FROZEN: return String.Format("This character is {0}, it cannot act for one turn unless it starts {1}.", TextConstants.FROZEN, TextConstants.BURNING);
                case CharacterStatus.SNARED: return String.Format("This character is {0}, it cannot move for one turn.", TextConstants.SNARED);
                case CharacterStatus.STUNNED: return String.Format("This character is {0}, it cannot act for one turn.", TextConstants.STUNNED);
                case CharacterStatus.WET: return String.Format("This character is {0}, if it also gets {1}, it will become {2}. If it also gets {3}, it will become {4}. It is protected from {5}.", 
                    TextConstants.WET, TextConstants.CHILLED, TextConstants.FROZEN, TextConstants.ELECTRIFIED, TextConstants.STUNNED, TextConstants.BURNING);
                default: return string.Empty;
            }
        }
    }

    public override bool IsPositive
    {
        get
        {
            // Every branch returns false, so any status, listed or not, counts as negative.
            switch (Status)
            {
                case CharacterStatus.BURNING:
                case CharacterStatus.CHILLED:
                case CharacterStatus.ELECTRIFIED:
                case CharacterStatus.FROZEN:
                case CharacterStatus.SNARED:
                case CharacterStatus.STUNNED:
                case CharacterStatus.WET: return false;
                default: return false;
            }
        }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get{return new HashSet<DurationType>{DurationType.END_TARGET};}
        
    }

    public override int GetDuration()
    {
        return 1;
    }

    /// <summary>
    /// Called by the base class's target-sync coroutine once TargetAvatar is set.
    /// </summary>
    protected override void OnStartEffectAnimation()
    {
        base.OnStartEffectAnimation();
        if (Status == CharacterStatus.FROZEN)
        {
            foreach (var sprite in TargetAvatar.Sprites)
            {
                // Tints every sprite light blue (RGB 0.2, 0.6, 1); removal sets them back to
                // white.
                sprite.color = new Color(0.2f, 0.6f, 1);
            }
        }
        switch (Status)
        {
            case CharacterStatus.FROZEN:
            case CharacterStatus.STUNNED:
                if (TargetAvatar == null)
                {
                    Debug.LogWarning(this);
                }
                foreach (var mat in TargetAvatar.Materials)
                {
                    // Keeps x, z and w of each material's HSBC vector and sets y to 0; removal
                    // sets y back to 0.5.
                    mat.SetVector(ShaderFields.HSBC, new Vector4(mat.GetVector(ShaderFields.HSBC).x, 0, mat.GetVector(ShaderFields.HSBC).z, mat.GetVector(ShaderFields.HSBC).w));
                }
                // Disabling the animator halts the avatar's animation until removal re-enables it.
                TargetAvatar.Animator.enabled = false;
                break;
        }
    }

    /// <summary>
    /// The base class calls this only when TargetAvatar is set.
    /// </summary>
    protected override void OnDestroyEffectAnimation()
    {
        base.OnDestroyEffectAnimation();
        // GetEffects searches the avatar's children, where OnTargetChange parents effects; another
        // effect with the same status keeps all visuals in place and nothing is reset.
        foreach (var effect in GetEffects<StatusEffect>(TargetAvatar))
        {
            if (effect != this && effect.Status == Status)
            {
                return;    
            }
        }
        // This runs before the stun check below, so removing FROZEN while a STUNNED effect remains
        // whitens the sprites but leaves materials and animator as they are.
        if (Status == CharacterStatus.FROZEN)
        {
            foreach (var sprite in TargetAvatar.Sprites)
            {
                sprite.color = Color.white;
            }
        }
        switch (Status)
        {
            case CharacterStatus.STUNNED: 
            case CharacterStatus.FROZEN:
                // do not enable the avatar if any stun or freeze effects are currently online
                foreach (var effect in GetEffects<StatusEffect>(TargetAvatar))
                {
                    if (effect != this)
                    {
                        if (effect.Status == CharacterStatus.STUNNED || effect.Status == CharacterStatus.FROZEN) return;
                    }
                }
                // Reached only when this is the last stun or freeze: y goes back to 0.5 and the
                // animator is re-enabled.
                foreach (var mat in TargetAvatar.Materials)
                {
                    mat.SetVector(ShaderFields.HSBC, new Vector4(mat.GetVector(ShaderFields.HSBC).x, 0.5f, mat.GetVector(ShaderFields.HSBC).z, mat.GetVector(ShaderFields.HSBC).w));
                }
                TargetAvatar.Animator.enabled = true;
                break;
        }
        return;
    }
}
