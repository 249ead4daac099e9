/*
 * A skill with range zero for the fear shout. Its serialized fields hold a fear effect prefab,
 * cast particles, and a damage amount and type that also appear in the description text. On
 * clients, an RPC queues a parallel animation that spawns the particles at the caster avatar's
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class IntimidatingShoutSkill : Skill
{
    [SerializeField]
    private FearEffect effectPrefab;
    [SerializeField]
    private GameObject onCastParticles;
    [SerializeField]
    private int damage;
    [SerializeField]
    private DamageType damageType;

    public override string Name { get { return "Intimidating Shout"; } }
    public override string Description { get { return "Gunnar releases a loud battle cry that terrifies his enemies causing them to" +
     " run away in fear and take " + TextConstants.Damage(damage, damageType) + " damage."; } }
    /// <summary>
    /// Range zero keeps targeting on the caster's own field.
    /// </summary>
    protected override int Range { get { return 0; } }

    [ClientRpc]
    private void RpcUpdateClientSide()
    {
        ClientAnimator.Instance.EnqueueParallelAnimation(UpdateClientSide(Caster.Avatar), Name);
    }
    [Client]
    private IEnumerator UpdateClientSide(ClientAvatar casterAvatar)
    {
        GameObject.Instantiate(onCastParticles, casterAvatar.transform.position, Quaternion.identity);
        // Yielding once after the spawn ends the coroutine on the next frame, so the queued
        // animation finishes almost at once.
        yield return null;
    }
}
