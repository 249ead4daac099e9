/*
 * Positive effect whose description says its character is healed by regenRate at the start of each
 * turn; it lists no decrement events and reports duration 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class RegenEffect : Effect
{
    [SerializeField] private float regenRate;

    public override string Name
    {
        get{return "Regeneration";}
        
    }

    public override string Description
    {
        get
        {
            // The int cast truncates toward zero for display, e.g. a rate of 7.9 is shown as 7.
            return String.Format("This character is healed for {0} at the start of its turn.", (int) (regenRate));
        }
        
    }

    public override bool IsPositive
    {
        get{return true;}
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get{return new HashSet<DurationType>();}
    }

    public override int GetDuration()
    {
        return 1;
    }
}
