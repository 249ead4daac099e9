/*
 * Base for field objects whose duration is set in the inspector and is counted down only on
 * START_CASTER events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public abstract class CustomDurationFieldObject : FieldObject
{
    [SerializeField] private int duration;

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get { return new HashSet<DurationType> { DurationType.START_CASTER }; }
    }

    public override int GetDuration()
    {
        return duration;
    }
}
