/*
 * Negative effect with an inspector-set duration that is decremented only on END_TARGET events;
 * its description warns the target it will die when the effect runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DieInXTurnsEffect : Effect
{
    [SerializeField] private int duration;

    public override string Description
    {
        get { return "You are dying! You will die when this effect runs out."; }
    }

    /// <summary>
    /// A new set is built on each read; END_TARGET is its only member.
    /// </summary>
    public override HashSet<DurationType> DurationDecrementEvents
    {
        get{return new HashSet<DurationType>{DurationType.END_TARGET};}
        
    }

    public override bool IsPositive
    {
        get { return false; }
    }

    public override string Name
    {
        get { return "Death is near..."; }
    }

    public override int GetDuration()
    {
        return duration;
    }
}
