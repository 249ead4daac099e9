/*
 * Positive effect whose description says the character cannot get any of the listed statuses; its
 * duration of 1 is counted down on START_CASTER, and Statuses exposes the array, which subclasses
 * may replace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class StatusImmunityEffect : Effect
{
    [SerializeField] private CharacterStatus[] statuses;

    public override string Name
    {
        get{return "Status Protection";}
        
    }

    public override string Description
    {
        // Builds text like "A, B or C": every entry unequal to the last is joined with commas,
        // then " or " and the last. E.g. [CHILLED, WET, FROZEN] gives "chilled, wet or frozen" in
        // TextConstants wording; [WET] gives just "wet". Copies of the last status are dropped
        // from the leading list, and an empty array makes Last() throw.
        get{return String.Format("This character cannot become {0}.", string.Join(", ", statuses.Where(s => s != statuses[statuses.Length - 1]).Select(TextConstants.Status).ToArray()) 
            + (statuses.Length > 1 ? " or " : string.Empty) + TextConstants.Status(statuses.Last()));}
    }

    public override bool IsPositive
    {
        get{return true;}
    }

    public CharacterStatus[] Statuses
    {
        get { return statuses; }
        protected set { statuses = value; }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get{return new HashSet<DurationType>{DurationType.START_CASTER};}
        
    }

    public override int GetDuration()
    {
        return 1;
    }
}
