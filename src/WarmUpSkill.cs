/*
 * Defines the zero-range "Warm Up" skill. Its client RPC queues a coroutine on the shared
 * ClientAnimator that spawns particlesPrefab at the caster avatar's position.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class WarmUpSkill : Skill
{
    [SerializeField]
    private GameObject particlesPrefab;

    public override string Name
    {
        get { return "Warm Up"; }
    }

    public override string Description
    {
        get { return "Warm your body temperature up, changing its structure and available skills."; }
    }

    protected override int Range
    {
        get { return 0; }
    }

    [ClientRpc]
    private void RpcUpdateClientSide()
    {
        // Caster.Avatar is evaluated when the RPC runs. The coroutine body runs later, when the
        // animator reaches this entry in its queue.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar), Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(CharacterAvatar casterAvatar)
    {
        GameObject particles = Instantiate(particlesPrefab, casterAvatar.transform.position, Quaternion.identity);

        // Ends after one frame, so the animation queue moves on without waiting for the particles.
        yield return null;
    }
}
