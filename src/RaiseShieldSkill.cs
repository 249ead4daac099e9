/*
 * A skill that raises the caster's shield and targets the field directly west or east of the
 * caster. On clients, it swaps the caster's animator controller to the raised-shield one. The
 * queued animation keeps running until PerformFinished becomes true. RaisedShieldEffect later puts
 * its own stored controller back.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class RaiseShieldSkill : Skill
{
    [SerializeField]
    private RaisedShieldEffect effectPrefab;
    [SerializeField]
    private RuntimeAnimatorController raisedShieldAnimator;

    public override string Name { get { return "Raise the Shield!"; } }
    public override string Description
    {
        get {return "Gunnar raises the shield in defensive position protecting himself from any projectiles."
                    + " He cannot move with the shield raised.";}
    }

    protected override int Range { get { return 1; } }
    /// <summary>
    /// The cast animation is not awaited; instead, the client coroutine waits on PerformFinished.
    /// </summary>
    protected override bool ShouldWaitForCastAnimation { get { return false; } }

    protected override bool CanPerformImplementation(Field target, Field casterField) {
        // Only the two horizontal neighbours pass; for example, a field north of the caster fails
        // even though it is within range 1.
        return base.CanPerformImplementation(target, casterField) &&
        (target == Caster.Field[Direction.W] || target == Caster.Field[Direction.E]);
    }

    [ClientRpc]
    private void RpcUpdateClientSide(GameObject character)
    {
        ClientAnimator.Instance.EnqueueParallelAnimation(UpdateClientSide(character.GetComponent<CharacterData>().Avatar), Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(CharacterAvatar avatar)
    {
        Caster.Avatar.Animator.runtimeAnimatorController = raisedShieldAnimator;
        // Looping keeps this parallel animation alive until the skill's perform step is marked
        // finished.
        while (!PerformFinished)
            yield return null;
    }
}
