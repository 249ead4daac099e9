/*
 * Negative effect with an inspector-set name, damage amount, damage type and duration; by its
 * description it damages its character every turn, and its duration counts down on START_TARGET
 * events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class DoTEffect : Effect
{
    [SerializeField] private string effectName;
    [SerializeField] private int damage;
    [SerializeField] private DamageType damageType;
    [SerializeField] private int duration;

    public override string Name
    {
        get{return effectName;}
    }

    public override string Description
    {
        get
        {
            // Target stays null until the synced target object is set, so an effect not yet on a
            // character describes a generic enemy instead of naming one.
            if (Target != null)
                return String.Format("{0} takes {1} damage every turn.", Target.Name, TextConstants.Damage(damage.ToString(), damageType));
            else return String.Format("Causes {0} to take {1} damage every turn.", TextConstants.ENEMY, TextConstants.Damage(damage.ToString(), damageType));
        }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get{return new HashSet<DurationType>{DurationType.START_TARGET};}
        
    }

    public override bool IsPositive
    {
        get{return false;}
    }

    public override int GetDuration()
    {
        return duration;
    }
}
