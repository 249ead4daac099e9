/*
 * Positive effect that lasts one turn. Its description promises to heal the target, at the end of
 * that turn or when it is about to die, for a percentage of the damage it took while the effect
 * was active.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class BuyingTimeEffect : Effect {

    [SerializeField]
    float healPercentage;
    float damageTaken = 0;

    public override string Name {
        get {
            return "Bought Time";
        }
    }

    public override string Description {
        get {
            // The fraction is shown as a whole percent: a healPercentage of 0.25 becomes 25, then
            // "25%".
            return string.Format("At the end of duration, " +
                "or when {0} is about to die, " +
                "it will be healed for {1} of damage taken while " +
                "this effect was active.",
                    TextConstants.Target(Target),
                    TextConstants.Heal(((int)(healPercentage * 100)) + "%"));
        }
    }

    public override HashSet<DurationType> DurationDecrementEvents {
        // The single duration of 1 counts down only when the caster's turn starts. The effect
        // therefore lasts until the caster's next turn begins.
        get { return new HashSet<DurationType> { DurationType.START_CASTER }; }
    }

    public override bool IsPositive {
        get {
            return true;
        }
    }

    public override int GetDuration() {
        return 1;
    }
}
