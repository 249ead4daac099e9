/*
 * A skill that targets a field next to the caster and widens it into a wave: the target plus any
 * of its neighbours that are the same straight-line distance from the caster. The description
 * reads the turn count and damage from the wave prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class WaveSkill : Skill {
	[SerializeField]
	private WaveObject wavePrefab;

	public override string Name { get { return "Tsunami"; } }
	public override string Description { get { return "Summon 3 waves, that will move forward for " + wavePrefab.GetDuration () +
			" turns. Waves destroy every object that they hit and make " + TextConstants.ENEMY + " characters " +
			TextConstants.WET + " and " + TextConstants.STUNNED + " also dealing " +
			TextConstants.Damage(wavePrefab.Damage, DamageType.MAGICAL) + " damage. After a wave hits anything, it disappears."; } }
	protected override int Range { get { return 1; } }

	// AoE is the target field, plus its neighbours at the same distance from the caster - a 3 field wave
	protected override HashSet<Field> AreaOfEffect (Field target) {
		// A HashSet keeps each field once, even if a neighbour is reached twice.
		HashSet<Field> result = new HashSet<Field>() { target };
		// Example: for a target at distance 1, only neighbours also at distance 1 join, so fields
		// nearer to or farther from the caster are left out.
		int distance = Caster.Field.Distance (target, DistanceMeasureMethod.STRAIGHT_LINE);
		foreach (var neighbour in target.Neighbours) {
			if (distance == Caster.Field.Distance (neighbour, DistanceMeasureMethod.STRAIGHT_LINE))
				result.Add (neighbour);
		}
		return result;
	}

	protected override bool CanPerformImplementation (Field target, Field casterField) {
		// The caster's own field is rejected, so the wave always starts on a field other than the
		// caster's.
		return base.CanPerformImplementation (target, casterField) && target != casterField;
	}
}
