/*
 * Positive one-turn effect that, by its description, reduces damage the character takes by an
 * inspector-set percentage, which other code can read through ProtectionPercentage; it counts down
 * on START_CASTER events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ProtectionEffect : Effect
{
    /// <summary>
    /// Not range-checked here; TextConstants.Percent formats whatever value is set.
    /// </summary>
    [SerializeField] private float protectionPercentage;

    public float ProtectionPercentage
    {
        get { return protectionPercentage; }
    }

    public override string Name
    {
        get{return "Protection";}
    }

    public override string Description
    {
        get{return String.Format("Any damage this character receives is reduced by <b>{0}</b>.", TextConstants.Percent(protectionPercentage));}
    }

    public override bool IsPositive
    {
        get{return true;}
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get {return new HashSet<DurationType>{DurationType.START_CASTER};}
    }

    public override int GetDuration()
    {
        return 1;
    }
}
