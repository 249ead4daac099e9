/*
 * Describes a delayed meteor skill with three falloff damage tiers by supplying its name, tooltip
 * and range.
 */
using UnityEngine;

public class MeteorSkill : DelayedSkill {

    /// <summary>
    /// The three damage values match the impact field, fields one away and fields two away, as the
    /// tooltip states.
    /// </summary>
    [SerializeField] private int impactDamage;
    [SerializeField] private int neighbourDamage;
    [SerializeField] private int edgeDamage;
    [Space]
    [SerializeField] private int range;

    public override string Name {
        get {
            return "Meteor";
        }
    }

    public override string Description {
        get {
            // The enemy label {2} is reused four times, and Delay gets an "s" only when above one,
            // e.g. "2 turns".
            return string.Format("Fia summons a meteor that will land on target field after {0}. The meteor deals {1} damage to {2} at the field of impact, {3} to {2} characters one field away and {4} to {2} characters two fields away.\nThe target field is unknown to the {2}.\nAll characters hit start {5}.", Delay + " turn" + (Delay > 1 ? "s" : string.Empty), TextConstants.Damage(impactDamage, DamageType.MAGICAL), TextConstants.ENEMY, TextConstants.Damage(neighbourDamage, DamageType.MAGICAL), TextConstants.Damage(edgeDamage, DamageType.MAGICAL), TextConstants.BURNING);
        }
    }

    /// <summary>
    /// Returns the serialized range through the base class's Range override.
    /// </summary>
    protected override int Range {
        get {
            return range;
        }
    }
}
