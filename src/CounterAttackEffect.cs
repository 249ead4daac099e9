/*
 * A passive effect whose description promises a counter-attack dealing a percentage of the regular
 * attack. It counts as positive and reports a duration of -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class CounterAttackEffect : Effect {
    [SerializeField]
    float damagePercentage;

    bool isCounterAttack = false;
    bool dontCounterAttack = false;

    public override string Name {
        get { return "Swift Reflexes"; }
    }

    public override string Description {
        get { return string.Format("Thanks to incredible reflexes, {0} hits back every attacking {1} within reach, dealing damage equal to {2} of regular attack.", TextConstants.Target(Target), TextConstants.ENEMY, TextConstants.Percent(damagePercentage)); }
    }

    public override HashSet<TurnBasedObject.DurationType> DurationDecrementEvents {
        // The set is empty, so no event decrements this effect's duration.
        get { return new HashSet<DurationType> { }; }
    }

    public override bool IsPositive {
        get { return true; }
    }

    public override int GetDuration() {
        return -1;
    }
}
