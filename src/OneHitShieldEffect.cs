/*
 * Defines the positive "One Hit Shield" effect. It has a duration of 1, and its set of decrement
 * events is empty, built fresh on each read.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class OneHitShieldEffect : Effect
{
    public override string Description
    {
        get { return "Blocks one incoming hit."; }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get { return new HashSet<DurationType>(); }
    }

    public override bool IsPositive
    {
        get { return true; }
    }

    public override string Name
    {
        get { return "One Hit Shield"; }
    }

    public override int GetDuration()
    {
        return 1;
    }
}
