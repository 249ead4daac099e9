/*
 * Defines the zero-range "Sand Storm" skill. Its client RPC queues a one-frame animation on the
 * shared ClientAnimator that spawns particlesPrefab at the board's position.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SandStormSkill : Skill
{
    [SerializeField]
    private GameObject particlesPrefab;

    public override string Description
    {
        get { return "Makes every character on board snared for one turn."; }
    }

    public override string Name
    {
        get { return "Sand Storm"; }
    }

    protected override int Range
    {
        get { return 0; }
    }

    [ClientRpc]
    private void RpcUpdateClientSide()
    {
        // The caster's avatar is captured as an argument here, at the moment the RPC runs on the
        // client.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar), Name);
    }

    private IEnumerator UpdateClientSide(CharacterAvatar casterAvatar)
    {
        // The particles are centred on the board's transform, not on the caster, because the
        // skill's description covers the whole board.
        GameObject particles = Instantiate(particlesPrefab, Board.Instance.transform.position, Quaternion.identity);

        yield return null;
    }
}
