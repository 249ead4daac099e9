/*
 * Shows a consecutive-hit bonus equal to the configured per-hit damage times Hits, so 5 per hit
 * after 3 hits shows 15. Its duration is -1 and it has no decrement events.
 */
using DamageInfo;
using System.Collections.Generic;
using TurnBased;
using UnityEngine;

public class HunterEffect : ConsecutiveHitEffect {
	[SerializeField]
	private int damage;
	[SerializeField]
	private DamageType damageType;
	public override string Name {
		get {
			return "Hunter";
		}
	}
	public override string Description {
		get {
			return "Every consecutive attack against a target increases your damage by " +
				TextConstants.Damage(damage + "", damageType) + ". Current bonus: " +
				TextConstants.Damage(damage * Hits, damageType) + ".";
		}
	}
	public override HashSet<DurationType> DurationDecrementEvents {
		get {
			return new HashSet<DurationType> { };
		}
	}
	public override int GetDuration() {
		return -1;
	}
}
