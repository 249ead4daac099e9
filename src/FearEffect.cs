/*
 * Negative one-turn effect whose description says the target flees in fear from the caster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class FearEffect : Effect
{
    public override string Name
    {
        get
        {
            return "Terrified";
        }
    }

    public override string Description
    {
        get
        {
            // TextConstants turns the Target and Caster characters into display text.
            return String.Format("{0} is terrified of {1} and runs away in fear.", TextConstants.Target(Target), TextConstants.Caster(Caster));
        }
    }

    /// <summary>
    /// Decremented on both END_CASTER and END_TARGET events, so the end of either character's turn
    /// counts toward its duration of 1.
    /// </summary>
    public override HashSet<DurationType> DurationDecrementEvents
    {
        get {return new HashSet<DurationType>{DurationType.END_CASTER, DurationType.END_TARGET};}
    }

    public override bool IsPositive
    {
        get{return false;}
    }

    public override int GetDuration()
    {
        return 1;
    }
}
