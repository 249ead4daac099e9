/*
 * Adds bonus damage, on the server, to every hit of the character's attack skill through its
 * OnWillDealDamage event. The bonus is a configured fraction of missing HP, added under a
 * configured damage type.
 */
using DamageInfo;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Deadly trait for kiri
/// </summary>
public class DeadlyTrait : Trait {

	/// <summary>
	/// Fraction of missing HP; the description multiplies it by 100, so 0.3 shows as 30%.
	/// </summary>
	[SerializeField]
	private float missingHpPercentage;
	[SerializeField]
	private DamageType damageType;
	public override string Name {
		get {
			return "Deadly";
		}
	}
	public override string Description {
		get {
			return "Basic attack deals additional " + TextConstants.Damage((missingHpPercentage*100)+"%", this.damageType) +
				" of target's missing HP.";
		}
	}
	[Server]
	public override void Init(CharacterData character) {
		base.Init(character);
		character.AttackSkill.OnWillDealDamage += AttackSkill_OnWillDealDamage;
	}
	private void AttackSkill_OnWillDealDamage(CharacterData character, Damage damage) {
		Health characterHealth = character.Health;
		// Missing HP is Value minus CurrentValue: with 100 and 40 and a fraction of 0.25, the
		// bonus is 15.
		damage[damageType] += (characterHealth.Value - characterHealth.CurrentValue) * missingHpPercentage;
	}
}
