/*
 * Describes a delayed geyser skill by supplying its name, tooltip and range from serialized
 * settings.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;

public class GeyserSkill : DelayedSkill {

    [SerializeField] private int damage;
    [SerializeField] private int range;
    [SerializeField] private GameObject geyserPrefab;

    public override string Name {
        get {
            return "Geyser";
        }
    }

    public override string Description {
        get {
            // The delay text pluralises by count: Delay 1 gives "1 turn", Delay 3 gives "3 turns".
            return string.Format("{0} summons a geyser, that errupts after {1} dealing {2} damage and making characters on surrounding fields {3}.", TextConstants.Caster(Caster), Delay + " turn" + (Delay > 1 ? "s" : string.Empty), TextConstants.Damage(damage, DamageType.MAGICAL), TextConstants.WET);
        }

    }

    /// <summary>
    /// Exposes the serialized range through the base class's Range override.
    /// </summary>
    protected override int Range {
        get {
            return range;
        }
    }
}
