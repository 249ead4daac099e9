/*
 * Marks a character as a negative, hunted target. Its duration is -1 and its decrement set is
 * empty, so no duration event counts it down.
 */
using DamageInfo;
using System.Collections.Generic;
using TurnBased;
using UnityEngine;

public sealed class HuntedEffect : Effect {

	private bool hitAlready;
	public override string Name {
		get {
			return "Hunted!";
		}
	}
	public override string Description {
		get {
			// Without a caster, the description falls back to generic text instead of naming the
			// hunter.
			if (Caster == null)
				return "Hunter can hit target character twice during one turn.";
			return "You are hunted! " + Caster.Name + " can hit you twice during one turn.";
		}
	}
	public override HashSet<DurationType> DurationDecrementEvents {
		get {
			return new HashSet<DurationType> { };
		}
	}
	public override bool IsPositive {
		get {
			return false;
		}
	}
	public override int GetDuration() {
		return -1;
	}
}
