/*
 * Tints every sprite of the affected avatar red when the effect's start animation runs. When the
 * effect is destroyed, it sets those sprites back to white.
 */
using DamageInfo;
using UnityEngine;

/// <summary>
/// Battle Rage effect for Ogg
/// Grants immunity to being snared, stunned or frozen
/// </summary>
public class BattleRageEffect : StatusImmunityEffect {
	public override string Name {
		get {
			return "Battle Rage";
		}
	}
	public override string Description {
		get {
			return "Ogg is immune to being " + TextConstants.SNARED + ", " + TextConstants.STUNNED +
				" or " + TextConstants.FROZEN + ".";
		}
	}

	protected override void OnStartEffectAnimation() {
		base.OnStartEffectAnimation();
		foreach (SpriteRenderer sprite in TargetAvatar.Sprites) {
			sprite.color = Color.red;
		}
	}
	protected override void OnDestroyEffectAnimation() {
		base.OnDestroyEffectAnimation();
		foreach (SpriteRenderer sprite in TargetAvatar.Sprites) {
			// The colour is set to plain white rather than to the colour the sprites had before.
			sprite.color = Color.white;
		}
	}
}
