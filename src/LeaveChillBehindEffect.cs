/*
 * Describes a positive effect whose GetDuration returns -1 and that lists no duration-decrement
 * events. Its text is built from the chilled field object prefab.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaveChillBehindEffect : Effect {
    public override string Name {
        get {
            return "Chilling Presence";
        }
    }

    public override string Description {
        get {

            // Reads the FieldObject on the prefab each time the text is built, so its name and
            // description always match that prefab.
            return string.Format("Dreadus leaves {0} behind when walking.\n\n" +
                "{0} - {1}",
                PrefabContainer.Instance.chilledFieldObject.GetComponent<FieldObject>().Name, PrefabContainer.Instance.chilledFieldObject.GetComponent<FieldObject>().Description);
        }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get
        {
            return new HashSet<DurationType> {
            };
        }
    }

    public override bool IsPositive
    {
        get
        {
            return true;
        }
    }

    public override int GetDuration()
    {
        return -1;
    }
}
