/*
 * A one-field teleport that grants stealth. A field is valid when it is empty or holds the caster,
 * and no enemy on an unblocked field lies within the stealth effect's detection range by
 * straight-line distance. On clients, a black smoke burst appears at the destination and stops
 * after one frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class StealthDashSkill : Skill
{
    [Space]
    [SerializeField]
    private StealthEffect stealthEffectPrefab;
    [SerializeField]
    private GameObject blackSmokePrefab;

    public override string Name => "Shadow Dash";

    public override string Description => string.Format("Teleport to target field and become invisible to {0}, unless you step within {1} fields from {0} character.", TextConstants.ENEMY, this.stealthEffectPrefab.DetectionRange);

    protected override int Range => 1;

    protected override bool CanPerformImplementation(Field target, Field casterField)
    {
        if (target.Character != null && target.Character != this.Caster)
        {
            return false;
        }

        // The range comes from the stealth prefab, so the caster cannot dash into a spot where the
        // new stealth's own detection rule would already expose it.
        foreach (var field in target.BFS.FieldsWithinDistance(stealthEffectPrefab.DetectionRange, DistanceMeasureMethod.STRAIGHT_LINE))
        {
            // An enemy standing on a blocked field does not cause the target to be rejected.
            if (field.Character != null && field.Character.OwnerPlayer != this.Owner && !field.IsBlocked)
            {
                return false;
            }
        }
        return base.CanPerformImplementation(target, casterField);
    }

    [ClientRpc]
    private void RpcUpdateClientSide(GameObject field)
    {
        ClientAnimator.Instance.EnqueueSkillAnimation(this.UpdateClientSide(field), this.Name);
    }

    [Client]
    private IEnumerator UpdateClientSide(GameObject field)
    {
        var smoke = GameObject.Instantiate(this.blackSmokePrefab, field.transform.position, Quaternion.identity).GetComponent<ParticleSystem>();

        yield return null;

        smoke.Stop();
    }
}
