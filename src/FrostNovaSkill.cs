/*
 * Defines the zero-range "Frost Nova" skill, whose description uses the shared CHILLED text
 * constant. The client RPC queues an animation that spawns the particle prefab on a given target
 * object.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FrostNovaSkill : Skill
{
    [SerializeField]
    private GameObject particles;

    public override string Name
    {
        get { return "Frost Nova"; }
    }

    public override string Description
    {
        get { return string.Format("Makes all neighbour fields {0}.", TextConstants.CHILLED); }
    }

    protected override int Range
    {
        get { return 0; }
    }

    [ClientRpc]
    private void RpcUpdateClientSide(GameObject target)
    {
        // The target's position is read when the queued coroutine runs, not when the RPC arrives.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(target), Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(GameObject target)
    {
        GameObject particlesGO = Instantiate(particles, target.transform.position, Quaternion.identity);

        // Holds the animation queue for one second before the next queued animation can start.
        yield return new WaitForSeconds(1f);
    }
}
