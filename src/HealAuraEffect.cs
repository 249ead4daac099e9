/*
 * Describes a positive healing aura with a duration of 1. It lists no duration-decrement events.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealAuraEffect : Effect {

    /// <summary>
    /// Set in the inspector, and shown in the description through TextConstants.Heal.
    /// </summary>
    [SerializeField]
    private float healAmount;

	public override string Name {
		get {
			return "Healing Aura";
		}
	}

	public override string Description {
		get {
            return string.Format("At the start of <b>your</b> turn, heal each {0} on neighbour fields for {1}.", TextConstants.ALLY, TextConstants.Heal(healAmount));
        }
	}

	public override bool IsPositive {
		get {
			return true;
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

	public override int GetDuration()
	{
		return 1;
	}
}
