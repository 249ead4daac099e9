/*
 * Defines the lightning bolt attack skill. On awake it adds the electrified effect prefab as an
 * on-hit effect.
 */
using UnityEngine;

public class LightningSkill : AttackSkill {

	public override string Name {
		get {
			return "Lightning Bolt";
		}
	}

	public override string Description {
		get {
			// The damage text is built from Damage and its DamageType.
			return string.Format ("Creates a lightning bolt that deals {0} damage to the first {1} hit.\n\n" +
			                     "It becomes {2}.",
			                     TextConstants.Damage(Damage.ToString(), DamageType), TextConstants.ENEMY, TextConstants.ELECTRIFIED);
		}
	}

	protected override void OnAwake () {
		base.OnAwake ();

		AddOnHitEffect (PrefabContainer.Instance.electrifiedEffectPrefab);
	}
}
