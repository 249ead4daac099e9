/*
 * Field object lasting three caster turns whose description says it stuns an enemy entering its
 * field. It may share a field only with a burning status object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrapObject : FieldObject {

    /// <summary>
    /// Static so the length can be read without an instance.
    /// </summary>
    public static int Duration { get { return 3; } }

    public override HashSet<DurationType> DurationDecrementEvents {
        get { return new HashSet<DurationType> { DurationType.START_CASTER }; }
    }

    public override string Name {
        get {
            return "Trap";
        }
    }

    public override string Description {
        get {
            return string.Format("When {0} enters the field with this object, it becomes {1}.", TextConstants.ENEMY, TextConstants.STUNNED);
        }
    }

    public override bool CanBePlaced(Field field) {
        // An empty field defers to the base placement rule.
        if (field.FieldObject == null) 
            return base.CanBePlaced(field);

        FieldObject fObj = field.FieldObject;
        // An occupied field is allowed only when its object is a StatusFieldObject with BURNING,
        // such as a flame. Any other object blocks placement.
        return fObj is StatusFieldObject && ((StatusFieldObject)fObj).Status == CharacterStatus.BURNING;
    }

    public override int GetDuration() {
        return Duration;
    }
}
