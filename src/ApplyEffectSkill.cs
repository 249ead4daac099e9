/*
 * Defines a configurable skill that applies an effect to a character within the skill's custom
 * range, and restricts valid targets with the Targeting setting. Description is built from the
 * Effect component on the first entry of effectPrefabs. CanPerformImplementation layers occupancy
 * and ownership checks on top of the base range check. On clients, an RPC queues a particle
 * animation at the target field's position through ClientAnimator.
 */
using UnityEngine;
using System.Collections;
using Types;
using UnityEngine.Networking;

public class ApplyEffectSkill : CustomRangeSkill {

    [SerializeField]
    protected GameObject[] effectPrefabs;
    [SerializeField]
    private string skillName;
    [SerializeField]
    private Targeting targeting;
    [SerializeField]
    private GameObject particles;
    [SerializeField]
    private bool unique;

    public enum Targeting {
        ANY, OTHERS, ALLY, ALLY_OR_CASTER, ENEMY
    }

    public override string Description {
        get {
            switch (targeting) {
                case Targeting.ANY:
                    //fall through
                case Targeting.OTHERS:
                    // ANY and OTHERS share this wording. The effect's name and description come
                    // from effectPrefabs[0], so the array needs at least one element carrying an
                    // Effect component.
                    return string.Format("Applies <b>{0}</b> effect to target character.\n\n<b>{0}</b> - {1}", effectPrefabs[0].GetComponent<Effect>().Name, effectPrefabs[0].GetComponent<Effect>().Description);
                case Targeting.ENEMY:
                    return string.Format("Applies <b>{0}</b> effect to an {1}.\n\n<b>{0}</b> - {2}", effectPrefabs[0].GetComponent<Effect>().Name, TextConstants.ENEMY, effectPrefabs[0].GetComponent<Effect>().Description);
                // ALLY_OR_CASTER has no return of its own and shares the ALLY wording.
                case Targeting.ALLY_OR_CASTER:
                case Targeting.ALLY:
                    return string.Format("Applies <b>{0}</b> effect to an {1}.\n\n<b>{0}</b> - {2}", effectPrefabs[0].GetComponent<Effect>().Name, TextConstants.ALLY, effectPrefabs[0].GetComponent<Effect>().Description);
                default:
                    return string.Empty;
            }
        }
    }

    public override string Name {
        get {
            return skillName;
        }
    }

    protected override bool CanPerformImplementation(Field target, Field casterField) {

        // Every case requires the base check to pass and the field to hold a character. OTHERS
        // excludes the caster. ALLY needs the same OwnerPlayer and excludes the caster.
        // ALLY_OR_CASTER needs the same OwnerPlayer and accepts the caster. ENEMY needs a
        // different OwnerPlayer.
        switch (targeting) {
            case Targeting.ANY:
                return base.CanPerformImplementation(target, casterField) && target.Character != null;
            case Targeting.OTHERS:
                return base.CanPerformImplementation(target, casterField) && target.Character != null && target.Character != Caster;
            case Targeting.ALLY:
                return base.CanPerformImplementation(target, casterField) && target.Character != null && target.Character != Caster && target.Character.OwnerPlayer == Caster.OwnerPlayer;
            case Targeting.ALLY_OR_CASTER:
                return base.CanPerformImplementation(target, casterField) && target.Character != null && target.Character.OwnerPlayer == Caster.OwnerPlayer;
            case Targeting.ENEMY:
                return base.CanPerformImplementation(target, casterField) && target.Character != null && target.Character.OwnerPlayer != Caster.OwnerPlayer;
        }
        // Reached only for a targeting value that matches none of the named cases above.
        return false;
    }

    // ----------------------------------- Networking stuff ------------------------------------------------------------

    [ClientRpc]
    void RpcUpdateClientSide(GameObject targetField) {
        // Converts the field object to its world position and queues the animation under the
        // skill's name, so it plays in order rather than immediately.
        ClientAnimator.Instance.EnqueueSkillAnimation(UpdateClientSide(targetField.transform.position), Name);
    }

    [Client]
    IEnumerator UpdateClientSide(Vector2 position) {
        // With no particles assigned, the coroutine finishes without yielding anything.
        if (particles != null) {
            Instantiate(particles, position, Quaternion.identity);
            yield return null;
        }
    }
}
