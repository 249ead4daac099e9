/*
 * Abstract base for field objects whose subclasses supply a CharacterStatus. Durations tick down
 * only on START_CASTER events, and the description text is chosen from the status.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public abstract class StatusFieldObject : FieldObject {

    public override HashSet<TurnBasedObject.DurationType> DurationDecrementEvents {
        get {
            // A new set is built on every access, so callers that modify the returned set don't
            // alter later results.
            HashSet<TurnBasedObject.DurationType> DefaultDurationDecrementEvents = new HashSet<TurnBasedObject.DurationType>();
            DefaultDurationDecrementEvents.Add(TurnBasedObject.DurationType.START_CASTER);
            return DefaultDurationDecrementEvents;
        }
    }

    public override string Description {
        get {
            // These six statuses share one sentence. FROZEN has its own sliding text, and any
            // other status yields an empty description.
            if (this.Status == CharacterStatus.BURNING ||
                this.Status == CharacterStatus.CHILLED ||
                this.Status == CharacterStatus.ELECTRIFIED ||
                this.Status == CharacterStatus.SNARED ||
                this.Status == CharacterStatus.STUNNED ||
                this.Status == CharacterStatus.WET) {

                return string.Format("When character enters the field with this object, it becomes {0}.", TextConstants.Status(Status));
            } else if (this.Status == CharacterStatus.FROZEN) {
                return "When character enters the field with this object, it slides to the next field.";
            } else {
                return string.Empty;
            }
        }
    }

    public abstract CharacterStatus Status {
        get;
    }
}
