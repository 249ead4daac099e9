/*
 * Makes a negative effect whose length is the serialized duration. It is counted down only on
 * END_TARGET events, and its description states damage on each move.
 */
using DamageInfo;
using System.Collections.Generic;
using TurnBased;
using UnityEngine;

public class RuptureEffect : Effect {
	[SerializeField]
	private int damage;
	[SerializeField]
	private DamageType damageType;
	[SerializeField]
	private int duration;
	public override string Name {
		get {
			return "Ruptured Artery";
		}
	}
	public override string Description {
		get {
			return "Every time you move, you take " + TextConstants.Damage(damage + "", damageType) + " damage.";
		}
	}
	public override HashSet<DurationType> DurationDecrementEvents {
		get {
			// A new set is built on every call, so callers cannot change the effect's own
			// decrement events.
			HashSet<DurationType> set = new HashSet<DurationType>();
			set.Add(DurationType.END_TARGET);
			return set;
		}
	}
	public override bool IsPositive {
		get {
			return false;
		}
	}
	public override int GetDuration() {
		return duration;
	}
}
