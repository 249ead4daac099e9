/*
 * A skill whose only valid target is the caster's own summoned guardian, found through the
 * caster's SummonGuardianEffect. Its description says nearby enemies are stunned. On clients, an
 * RPC queues a skill animation on ClientAnimator that spawns the particle prefab at the target
 * object's position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class GolemShockwaveSkill : Skill
{
	[SerializeField]
	private GameObject particles;

	public override string Name { get { return "Golem Surprise"; } }
	public override string Description { get { return "Creates a shockwave comming out of the Golem, that causes all nearby " +
			TextConstants.ENEMY + " characters to become " + TextConstants.STUNNED; } }
	/// <summary>
	/// The huge range means distance rarely matters; the guardian check below decides whether a
	/// target is valid.
	/// </summary>
	protected override int Range { get { return 9999; } }

	protected override bool CanPerformImplementation(Field target, Field casterField) {
		var golemEffect = Effect.GetEffect<SummonGuardianEffect>(Caster);
		// Fails when the caster has no guardian effect, or the effect's guardian object is unset
		// or destroyed.
		if (golemEffect == null || golemEffect.Guardian == null)
			return false;
		return base.CanPerformImplementation(target, casterField) && target.Character == golemEffect.Guardian;
	}

	[ClientRpc]
	private void RpcUpdateClientSide(GameObject target)
	{
		ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(target), Name);
	}
	[Client]
	private IEnumerator UpdateClientSide(GameObject target)
	{
		GameObject.Instantiate(particles, target.transform.position, Quaternion.identity);
		yield return null;
	}

}
