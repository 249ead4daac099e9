/*
 * Positive effect that changes how the character's movement distance is measured, chosen by an
 * inspector-set method; it lists no decrement events and reports a duration of -1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class MovementUpgradeEffect : Effect
{
    [SerializeField] private DistanceMeasureMethod method;

    public override string Name
    {
        get
        {
            // Only IGNORE_OBSTACLES and STRAIGHT_LINE map to a name; any other method gives an
            // empty name.
            switch (method)
            {
                case DistanceMeasureMethod.IGNORE_OBSTACLES:
                    return "Agility";
                case DistanceMeasureMethod.STRAIGHT_LINE:
                    return "Flying";
                default:
                    return string.Empty;
            }
        }
    }

    public override string Description
    {
        get
        {
            // Uses the same two-way mapping as Name, so an unlisted method also gives an empty
            // description.
            switch (method)
            {
                case DistanceMeasureMethod.IGNORE_OBSTACLES:
                    return "Allows the character to jump over obstacles placed between the fields.";
                case DistanceMeasureMethod.STRAIGHT_LINE:
                    return "Allows the character to fly over any obstacle on the board.";

                default:
                    return string.Empty;
            }
        }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        // An empty set: no event is listed to count this effect down.
        get{return new HashSet<DurationType>();}
    }

    public override bool IsPositive
    {
        get { return true; }
    }

    public override int GetDuration()
    {
        // Returns -1 rather than a positive count.
        return -1;
    }
}
