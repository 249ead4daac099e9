/*
 * A skill aimed at an enemy character. It is allowed only when some field next to the target is
 * free, or holds the caster, is not blocked, and would let the caster's attack reach the target,
 * with the attack's cooldown and cost ignored for that check. It cannot be cast while the caster
 * is snared.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class JumpStrikeSkill : CustomRangeSkill {
    [SerializeField]
    int damage;

    public override string Name {
        get { return "Jump Strike"; }
    }

    public override string Description {
        get { return string.Format("Jump towards target {0} and deal {1} damage to them.", TextConstants.ENEMY, TextConstants.Damage(this.damage, DamageType.PHYSICAL)); }
    }

    protected override bool ShouldWaitForCastAnimation {
        get { return false; }
    }

    protected override bool CanPerformImplementation(Field target, Field casterField) {
        return base.CanPerformImplementation(target, casterField) && target.Character != null && target.Character.OwnerPlayer != Caster.OwnerPlayer &&
            target.Neighbours.Any(f => CheckField(f, target));
    }

    protected override bool IsCastableImplementation {
        get { return base.IsCastableImplementation && !Caster.IsUnderStatus(CharacterStatus.SNARED); }
    }

    /// <summary>
    /// A neighbouring field qualifies if it is empty or holds the caster, is not blocked, and the
    /// attack can reach the target from it.
    /// </summary>
    bool CheckField(Field field, Field target) {
        return (field.Character == null || field.Character == Caster) && !field.IsBlocked && Caster.AttackSkill.CanPerform(target, field, ignore: new Skill.Validation[] { Validation.COOLDOWN, Validation.COST });
    }

    /// <summary>
    /// Runs on the clients and queues the avatar's move to the field as a skill animation under
    /// this skill's name.
    /// </summary>
    [ClientRpc]
    void RpcUpdateClientSide(GameObject field) {
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar, field), Name);
    }

    [Client]
    IEnumerator UpdateClientSide(CharacterAvatar avatar, GameObject field) {
        yield return MovementUtils.Move(avatar.gameObject, (Vector2)field.transform.position);
    }
}
