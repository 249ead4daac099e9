/*
 * Positive one-turn effect whose description makes its character immune to all damage; its
 * duration is counted down on START_CASTER events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ImmunityEffect : Effect
{
    public override string Name
    {
        get{return "Immunity";}
        
    }

    public override string Description
    {
        get{return "This character is <b>immune</b> to all damage.";}
    }

    public override bool IsPositive
    {
        get{return true;}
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
