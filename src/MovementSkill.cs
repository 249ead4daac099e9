/*
 * Moves the caster to an empty, unblocked field. The server sets the caster's field and marks the
 * board changed, then every client queues the walk from the avatar to the target's position. Range
 * comes from the prefab, and distance uses the CLASSIC measure.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Moves its caster to an empty field within range, one neighbouring field at a time.
/// </summary>
public class MovementSkill : Skill
{
    [SerializeField]
    private int range = 1;

    protected override int Range { get { return range; } }

    public override DistanceMeasureMethod DistanceMeasureMethod { get { return DistanceMeasureMethod.CLASSIC; } }

    public override string Name { get { return "Move"; } }

    public override string Description
    {
        get { return string.Format("Moves to an empty field within {0} fields.", Range); }
    }

    protected override bool CanPerformImplementation(Field target, Field casterField)
    {
        return target.Character == null && !target.IsBlocked;
    }

    [Server]
    protected override void PerformOnServer(Field target)
    {
        Caster.Field = target;
        Board.Instance.MarkChanged();
        RpcMove(target.gameObject);
    }

    [ClientRpc]
    private void RpcMove(GameObject target)
    {
        // The queued label names the caster, e.g. "MOVE Nyx".
        ClientAnimator.Instance.EnqueueSkillAnimation(MovementUtils.Move(Caster.Avatar.gameObject, target.transform.position), "MOVE " + Caster.Name);
    }
}
