/*
 * A skill that moves its caster next to an isolated enemy and strikes it. A target is valid only
 * if it holds an enemy with no ally within isolationDistance. At least one neighbouring field must
 * also be empty or already hold the caster, be unblocked, and let the caster's attack skill reach
 * the target. On clients, smoke appears at the old position, the avatar jumps to the chosen field,
 * and one frame later the smoke stops and the attack sound plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class FromTheShadowsSkill : Skill
{
    [Space]
    [SerializeField]
    private int damage;

    [SerializeField]
    private DamageType damageType;

    [SerializeField]
    private int isolationDistance;

    [SerializeField]
    private GameObject smokePrefab;

    [SerializeField]
    private AudioClip attackSound;

    public override string Description => string.Format("Teleport towards an {0} that has no {1} within {2} fields dealing {3} damage.", 
        TextConstants.ENEMY, 
        TextConstants.ALLY, 
        this.isolationDistance, 
        TextConstants.Damage(this.damage, this.damageType));

    public override string Name => "From the Shadows";

    protected override int Range => 4;

    protected override bool ShouldWaitForCastAnimation => false;

    protected override bool CanPerformImplementation(Field target, Field casterField)
    {
        if (target.Character == null || target.Character.OwnerPlayer == this.Owner)
        {
            return false;
        }

        if (!CombatUtils.IsIsolated(target.Character, this.isolationDistance))
        {
            return false;
        }

        // If no neighbour passes CheckField, there is no field to land on, so the target is
        // rejected.
        if (!target.Neighbours.Any(f => this.CheckField(f, target)))
        {
            return false;
        }

        return base.CanPerformImplementation(target, casterField);
    }

    private bool CheckField(Field field, Field target)
    {
        // Cooldown and cost checks are skipped, so the attack test only asks whether the target is
        // reachable from this landing field.
        var validationToSkip = new Validation[] { Validation.COOLDOWN, Validation.COST };
        
        return (field.Character == null || field.Character == this.Caster) &&
            !field.IsBlocked &&
            this.Caster.AttackSkill.CanPerform(target, field, validationToSkip);
    }

    [ClientRpc]
    private void RpcUpdateClientSide(GameObject field)
    {
        ClientAnimator.Instance.EnqueueSkillAnimation(this.UpdateClientSide(this.Caster.Avatar, field), this.Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(CharacterAvatar avatar, GameObject field)
    {
        var smoke = GameObject.Instantiate(this.smokePrefab, avatar.transform.position, Quaternion.identity).GetComponent<ParticleSystem>();

        avatar.transform.position = field.transform.position;

        // Yielding one frame lets the smoke start emitting before Stop halts it.
        yield return null;

        smoke.Stop();
        MusicController.Instance.PlayClipNow(this.attackSound, 1);
    }
}
