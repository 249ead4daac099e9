/*
 * Defines the zero-range "Chill Down" skill. Its client RPC queues a coroutine on the shared
 * ClientAnimator that spawns particlesPrefab at the caster avatar's position.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ChillDownSkill : Skill
{
    [SerializeField]
    private GameObject particlesPrefab;

    public override string Name
    {
        get { return "Chill Down"; }
    }

    public override string Description
    {
        get { return "Chill your body temperature down, changing its structure and available skills."; }
    }

    protected override int Range
    {
        get { return 0; }
    }

    [ClientRpc]
    private void RpcUpdateClientSide()
    {
        // Caster.Avatar is evaluated now, when the RPC runs. The coroutine body only runs later,
        // when the animator reaches this entry in its queue.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar), Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(CharacterAvatar casterAvatar)
    {
        GameObject particles = Instantiate(particlesPrefab, casterAvatar.transform.position, Quaternion.identity);

        // A single-frame yield, so the queue does not wait for the particles to finish.
        yield return null;
    }
}
