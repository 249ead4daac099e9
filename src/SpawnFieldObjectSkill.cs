/*
 * Makes a custom-range skill whose name and description come from the FieldObject component on the
 * configured prefab. It is performable only where that object can be placed and the base range
 * rules allow. On clients, an RPC queues an animation that flies an optional projectile from the
 * caster to the target field and destroys it on arrival. Without a projectile prefab, that
 * animation ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A skill that spawns a field object prefab on the selected field
/// </summary>
public class SpawnFieldObjectSkill : CustomRangeSkill {
	[SerializeField]
	private GameObject trapPrefab;
	[SerializeField]
	private GameObject projectilePrefab;

	public override string Name {
		get {
			return trapPrefab.GetComponent<FieldObject>().Name;
		}
	}
	public override string Description {
		get {
			return "Place " + trapPrefab.GetComponent<FieldObject>().Name + " on a nearby field. " 
				+ trapPrefab.GetComponent<FieldObject>().Description;
		}
	}
	protected override bool CanPerformImplementation(Field target, Field casterField) {
		// The placement check runs first, and && skips the base check whenever placement fails.
		return trapPrefab.GetComponent<FieldObject>().CanBePlaced(target) 
			&& base.CanPerformImplementation(target, casterField);
	}

	[ClientRpc]
	private void RpcUpdateClientSide(GameObject target) {
		ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar, target), Name);
	}
	[Client]
	private IEnumerator UpdateClientSide(CharacterAvatar avatar,GameObject target) {
		Vector2 moveVec = (target.transform.position - avatar.transform.position).normalized;
		if (projectilePrefab != null) {
			GameObject projObj = Instantiate(projectilePrefab, avatar.transform.position,
						Quaternion.Euler(Vector3.forward * Mathf.Atan2(-moveVec.x, moveVec.y) * Mathf.Rad2Deg));
			// The flight runs on the avatar's coroutine, and yielding on it delays Destroy until
			// the projectile arrives.
			yield return avatar.StartCoroutine(MovementUtils.Move(projObj, target.transform.position, true));
			Destroy(projObj);
		}
	}
}
