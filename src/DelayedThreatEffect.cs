/*
 * Permanent positive effect whose description says a percentage of incoming damage is held back
 * for two turns. It declares a record type for held-back hits and an array of lists of them, plus
 * a flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class DelayedThreatEffect : Effect {

    /// <summary>
    /// One held-back hit: who dealt it, how much, and of which damage type.
    /// </summary>
    private struct DelayedDamage {
        public CharacterData source;
        public float amount;
        public DamageType type;

        public DelayedDamage(CharacterData source, float amount, DamageType type) {
            this.source = source;
            this.amount = amount;
            this.type = type;
        }
    }

    [SerializeField]
    float delayedPercentage;

    List<DelayedDamage>[] delayedDamage;
    bool shouldDelay = false;

    public override string Name {
        get {
            return "Delayed Threat";
        }
    }

    public override string Description {
        get {
            return string.Format("Thanks to her ability to travel in time, Amara can delay {0} of the incoming damage by 2 turns.", TextConstants.Percent(delayedPercentage));
        }
    }

    /// <summary>
    /// No turn boundary counts this effect down.
    /// </summary>
    public override HashSet<DurationType> DurationDecrementEvents {
        get {
            return new HashSet<DurationType> { };
        }
    }

    public override bool IsPositive {
        get {
            return true;
        }
    }

    public override int GetDuration() {
        // A negative duration is never decremented, and no events are listed above, so the effect
        // never expires by turn count.
        return -1;
    }
}
