/*
 * Makes a zero-range skill that reads the detection range from the StealthEffect on a configured
 * prefab, both for its description and for castability. It cannot be cast while a character owned
 * by another player is within that straight-line distance of the caster. Performing it also needs
 * a target field that holds a character. On clients, an RPC queues an animation that spawns smoke
 * at a given field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class StealthSkill : Skill {
	[SerializeField]
	private GameObject stealthEffectPrefab;
	public override string Name {
		get {
			return "Stealth";
		}
	}
	public override string Description {
		get {
			return "Become invisible to " + TextConstants.ENEMY + 
				", unless you step within " + stealthEffectPrefab.GetComponent<StealthEffect>().DetectionRange +
				" fields from " + TextConstants.ENEMY + " character.";
                    }
	}
	protected override int Range {
		get {
			return 0;
		}
	}
	protected override bool IsCastableImplementation {
		get {
			int detectionRange = stealthEffectPrefab.GetComponent<StealthEffect>().DetectionRange;
			HashSet<Field> fields = Caster.Field.BFS.FieldsWithinDistance(detectionRange, DistanceMeasureMethod.STRAIGHT_LINE);
			// Returns false at the first character owned by another player, so a single one in
			// range blocks the cast.
			foreach (Field field in fields) {
				if (field.Character != null && field.Character.OwnerPlayer != Caster.OwnerPlayer)
					return false;
			}
			// The base castability rules are checked only after no such character has been found.
			return base.IsCastableImplementation;
		}
	}
	protected override bool CanPerformImplementation(Field target, Field casterField) {
		return base.CanPerformImplementation(target, casterField) && target.Character != null;
	}

	[ClientRpc]
	private void RpcUpdateClientSide(GameObject field) {
		ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(field), Name);
	}
	[Client]
	private IEnumerator UpdateClientSide(GameObject field) {
		Instantiate(PrefabContainer.Instance.smokePrefab, field.transform.position, Quaternion.identity);
		// Yielding null makes this animation last a single frame after the smoke is spawned.
		yield return null;
	}
}
