/*
 * Ranged skill that targets an allied character and lowers its skill cooldowns.
 */
using UnityEngine;
using UnityEngine.Networking;

public class RewindSkill : CustomRangeSkill {

    public override string Name {
        get {
            return "Rewind";
        }
    }

    public override string Description {
        get {
            return string.Format("Reduce cooldown of all skills for " +
                "target {0} character.", TextConstants.ALLY);
        }
    }

    protected override bool CanPerformImplementation(Field target, Field casterField) {
        // All four must hold: the base range check passes, the field holds a character, that
        // character has the caster's owner, and its Skill1 is set.
        return base.CanPerformImplementation(target, casterField) &&
            target.Character != null &&
            target.Character.OwnerPlayer == Caster.OwnerPlayer &&
            target.Character.Skill1 != null;
    }
}
