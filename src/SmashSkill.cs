/*
 * Makes an attack skill that, after the base Awake setup, registers the shared stun prefab as an
 * effect applied on hit.
 */
using UnityEngine;

public class SmashSkill : AttackSkill {

	public override string Name {
		get {
			return "Me Smash You";
		}
	}
	public override string Description {
		get {
			return "Ogg smashes its club dealing " + TextConstants.Damage(Damage + "", DamageType) +
				" damage. The " + TextConstants.ENEMY + " becomes " + TextConstants.STUNNED + ".";
		}
	}
	protected override void OnAwake() {
		base.OnAwake();
		AddOnHitEffect(PrefabContainer.Instance.stunEffectPrefab);
	}
}
