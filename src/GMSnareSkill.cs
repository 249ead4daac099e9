/*
 * An attack skill whose bolt damages the first enemy hit and also snares it, because OnAwake
 * registers the shared snare effect prefab as an on-hit effect.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GMSnareSkill : AttackSkill {
	public override string Name { get { return "Imprison"; } }
	public override string Description { get { return "Creates a bolt of energy that deals " + 
			TextConstants.Damage (Damage.ToString(), DamageType) + " damage to the first " + 
			TextConstants.ENEMY + " hit.\n\nIt becomes " + TextConstants.SNARED + "."; } }

	protected override void OnAwake () {
		base.OnAwake ();
		AddOnHitEffect (PrefabContainer.Instance.snareEffectPrefab);
	}
}
