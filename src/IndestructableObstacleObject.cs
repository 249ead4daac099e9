/*
 * Defines the "Rock" field object. It is placed only on free fields, and its duration of 1 is
 * decremented at the START_CASTER event.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class IndestructableObstacleObject : FieldObject
{
    public override string Description
    {
        get { return "Makes the field not enterable by non-flying characters."; }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get
        {
            HashSet<DurationType> durationTypes = new HashSet<DurationType>();
            // START_CASTER is the only event that decrements this object's duration.
            durationTypes.Add(DurationType.START_CASTER);
            return durationTypes;
        }
    }

    public override string Name
    {
        get { return "Rock"; }
    }

    public override int GetDuration()
    {
        return 1;
    }

    /// <summary>
    /// Rejects a blocked or occupied field before the base placement checks run, so the base rules
    /// only ever see free fields.
    /// </summary>
    public override bool CanBePlaced(Field field)
    {
        if (field.IsBlocked)
        {
            return false;
        }
        if (field.Character != null)
        {
            return false;
        }
        return base.CanBePlaced(field);
    }
}
