/*
 * Makes a gap-closing attack usable only against a field held by another player's character, and
 * only when at least one neighbour of that field is a spot the caster could attack from. A
 * neighbour qualifies when it is empty or holds the caster, and is not blocked. The caster's own
 * attack skill then accepts the target from that neighbour, with cooldown and cost checks handed
 * to it. A snared caster cannot cast. On clients, an RPC queues an animation that moves the
 * caster's avatar to a field and then plays its attack.
 */
using UnityEngine;
using System.Collections;
using DamageInfo;
using DamageInfo.DamageModifiers;
using System.Linq;
using UnityEngine.Networking;
using System.Collections.Generic;

public class AssassinateSkill : Skill {

	public override string Name {
		get {
			return "Assassinate";
		}
	}
	public override string Description {
		get {
			// With BaseDamage 20 and MissingHPPercentage 0.5 this reads as 20 + 50% of missing HP.
			return "Jump towards target " + TextConstants.ENEMY + " and deal " +
				TextConstants.Damage(BaseDamage + " + " + (MissingHPPercentage*100) + "%", DamageType) +" of their missing HP.";
		}
	}
	protected override int Range {
		get {
			return 3;
		}
	}
	private int BaseDamage {
		get {
			return 20;
		}
	}
	private float MissingHPPercentage {
		get {
			return 0.5f;
		}
	}
	private DamageType DamageType {
		get {
			return DamageType.PHYSICAL;
		}
	}
	protected override bool ShouldWaitForCastAnimation {
		get {
			return false;
		}
	}
	protected override bool CanPerformImplementation(Field target, Field casterField) {
		// Any returns false when the target has no neighbours, so such a target is never valid.
		return base.CanPerformImplementation(target, casterField) && 
			target.Character != null && target.Character.OwnerPlayer != Caster.OwnerPlayer
			&& target.Neighbours.Any((f) => CheckField(f, target));
	}
	protected override bool IsCastableImplementation {
		get {
			return base.IsCastableImplementation && !Caster.IsUnderStatus(CharacterStatus.SNARED);
		}
	}
	private bool CheckField(Field field, Field target) {
		Validation[] validations = { Validation.COOLDOWN, Validation.COST };
		// The caster's own field is accepted, so an already adjacent caster can use its current
		// position.
		return (field.Character == null || field.Character == Caster) && !field.IsBlocked && 
			Caster.AttackSkill.CanPerform(target, field, validations, false);
	}
	[ClientRpc]
	private void RpcUpdateClientSide(GameObject field) {
		ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar, field), Name);
	}
	[Client]
	private IEnumerator UpdateClientSide(CharacterAvatar avatar, GameObject field) {
		// The attack trigger fires only after the movement coroutine has finished.
		yield return MovementUtils.Move(avatar.gameObject, field.transform.position, false);
		avatar.Animator.SetTrigger("Attack");
	}
}
