/*
 * Defines a positive passive effect with no listed duration events, whose tooltip shows a damage
 * bonus that applies while the character is wet.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterMageEffect : Effect {

    [SerializeField] private float percentageBonus;

    public override string Name {
        get {
            return "Water Mage";
        }
    }

    public override string Description {
        get {
            // percentageBonus is a fraction and is truncated to a whole percent: 0.25 shows "25%"
            // and 0.155 shows "15%".
            return string.Format("While Fisk is {0} his damage is increased by {1}.", TextConstants.WET, (int)(percentageBonus * 100) + "%");
        }
    }

    public override HashSet<DurationType> DurationDecrementEvents {
        get {
            // An empty set means no event is listed to decrement this effect's duration.
            return new HashSet<DurationType>();
        }
    }

    public override bool IsPositive {
        get {
            return true;
        }
    }

    public override int GetDuration() {
        // Returns -1 instead of a positive turn count.
        return -1;
    }
}
