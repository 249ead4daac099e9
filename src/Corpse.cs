/*
 * Field object left where a character fell; it can be placed on any field and reports a fixed
 * duration of 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Corpse : FieldObject
{
    /// <summary>
    /// A new empty set, so no turn event is listed to decrement the corpse's duration.
    /// </summary>
    public override HashSet<DurationType> DurationDecrementEvents
    {
        get { return new HashSet<DurationType>(); }
    }

    public override string Name
    {
        get { return "Corpse"; }
    }

    public override string Description
    {
        get { return "Here lies a fallen hero.";}
    }

    public override int GetDuration()
    {
        return 1;
    }

    public override bool CanBePlaced(Field field)
    {
        return true;
    }
}
