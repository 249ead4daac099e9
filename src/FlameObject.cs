/*
 * Field object that applies BURNING to characters. It exposes its damage and burning length so
 * skills can describe it, and the object itself lasts one caster turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlameObject : StatusFieldObject {

    [SerializeField]
    private float effectDamage;

    /// <summary>
    /// Read by FlameArrowsSkill's description through the prefab.
    /// </summary>
    public float Damage { get { return effectDamage; } }

    [SerializeField]
    int effectDuration;
    /// <summary>
    /// Length of the burning status in turns. It is separate from the object's own lifetime set by
    /// GetDuration.
    /// </summary>
    public int EffectDuration { get { return effectDuration; } }

    public override CharacterStatus Status {
        // TrapObject checks for this status to allow stacking a trap on top.
        get { return CharacterStatus.BURNING; }
    }

    public override HashSet<DurationType> DurationDecrementEvents {
        get { return new HashSet<DurationType> { DurationType.START_CASTER }; }
    }

    public override string Name {
        get {
            return "Flame";
        }
    }

    public override string Description {
        get {
            return string.Format("When a character enters field with this object, it takes starts {0} for <b>{1}</b> turns, taking {2} damage each turn", TextConstants.BURNING, effectDuration.ToString(), TextConstants.Damage(effectDamage.ToString(), DamageType.MAGICAL));
        }
    }

    public override int GetDuration() {
        // With decrement at the caster's turn start, the flame lasts until the caster's next turn
        // begins.
        return 1;
    }
}
