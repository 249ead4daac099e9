/*
 * Ranged skill that cannot target the caster's own field. It hits the target field plus every
 * neighbour that lies at the same straight-line distance from the caster. On clients, an RPC turns
 * up to three field positions into projectiles. These fly in parallel from the caster's avatar
 * through the skill animation queue and are removed when all have landed.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class FlameArrowsSkill : CustomRangeSkill {
    
    [SerializeField]
    private GameObject projectilePrefab;

    [SerializeField]
    private GameObject fObjectPrefab;

    [SerializeField]
    float onHitDamage;

    public override string Name {
        get {
            return "Flame Arrows";
        }
    }

    public override string Description {
        get {
            // Damage and turn count come from the FlameObject component on fObjectPrefab, so that
            // prefab must carry one.
            return string.Format("Fire a burning arrow towards the target field and 2 nearby fields, creating flames that make any character that enters the field {0} for {1} damage every turn for <b>{2}</b> turns.", 
                TextConstants.BURNING, 
                TextConstants.Damage(fObjectPrefab.GetComponent<FlameObject>().Damage.ToString(), DamageType.MAGICAL), 
                fObjectPrefab.GetComponent<FlameObject>().EffectDuration);
        }
    }

    protected override bool CanPerformImplementation(Field target, Field casterField) {
        return target != casterField; // You can't FlameArrow yourself.
    }

    protected override HashSet<Field> AreaOfEffect(Field target) {
        HashSet<Field> fields = new HashSet<Field>();
        fields.Add(target);
        // The neighbours kept form a band at the target's range. For example, with the target 3
        // fields away, only neighbours also 3 away are added.
        int distance = Caster.Field.Distance(target, DistanceMeasureMethod.STRAIGHT_LINE);
        foreach (Field neighbour in target.Neighbours)
            if (distance == Caster.Field.Distance(neighbour, DistanceMeasureMethod.STRAIGHT_LINE))
                fields.Add(neighbour);
        return fields;
    }

    [ClientRpc]
    private void RpcUpdateClientSide(Vector2 f1, Vector2 f2, Vector2 f3) {
        List<Vector2> targets = new List<Vector2>();
        targets.Add(f1);
        if (f2 != Vector2.zero)
            targets.Add(f2);
        if (f3 != Vector2.zero)
            targets.Add(f3);
        // Queued as a skill animation under this skill's name, so it plays in turn with other
        // queued animations.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(Caster.Avatar, targets), name);
    }

    [Client]
    private IEnumerator UpdateClientSide(CharacterAvatar avatar, List<Vector2> targets) {
        List<IEnumerator> projectiles = new List<IEnumerator>();
        List<GameObject> projectileGos = new List<GameObject>();
        foreach (var t in targets) {
            var projectileGo = Instantiate(projectilePrefab, avatar.transform.position, Quaternion.identity);
            projectileGos.Add(projectileGo);
            projectiles.Add(MovementUtils.Move(projectileGo, t, shouldRotate: false));
        }

        // All moves run together, and the yield waits for every projectile to arrive. Only after
        // that are the projectiles destroyed.
        var flyAction = new ParallelCoroutine(projectiles);
        
        yield return flyAction.Run(avatar);

        foreach (GameObject projectileGo in projectileGos)
            Destroy(projectileGo);
    }
}
