/*
 * Makes a positive stealth effect with a fixed duration of 1 and decrement events taken from a
 * serialized array, and it exposes a detection range. Its start animation sets sprite alpha to 0.5
 * and halves each child particle system's start alpha. Its removal animation sets sprite alpha to
 * 1, doubles particle start alpha and spawns smoke at the avatar. Both animations do nothing when
 * there is no avatar.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This status prevents other players from targeting the character
/// </summary>
public class StealthEffect : Effect {
	[SerializeField]
	private int detectionRange;
	[SerializeField]
	private DurationType[] durationDecrementEvents;

	public int DetectionRange {
		get {
			return detectionRange;
		}
	}
	public override string Name {
		get {
			return "Stealth";
		}
	}
	public override string Description {
		get {
			return "This character is invisible to " + TextConstants.ENEMY +" unless it walks within " 
				+ DetectionRange + " fields of " + TextConstants.ENEMY + " character.";
		}
	}
	public override bool IsPositive {
		get {
			return true;
		}
	}
	public override HashSet<DurationType> DurationDecrementEvents {
		get {
			// Copying into a set drops duplicate entries from the serialized array.
			return new HashSet<DurationType>(durationDecrementEvents);
		}
	}
	public override int GetDuration() {
		return 1;
	}
	protected override void OnStartEffectAnimation() {
		base.OnStartEffectAnimation();
		if (TargetAvatar == null)
			return;
		foreach (SpriteRenderer sprite in TargetAvatar.Sprites) {
			// Alpha is set to a fixed 0.5, not halved, so sprites that were already translucent
			// also end at 0.5.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0.5f);
		}
		foreach (var particleSystem in TargetAvatar.GetComponentsInChildren<ParticleSystem>()) {
			// MainModule is a struct whose setters write through to the particle system, so
			// assigning startColor on this local copy takes effect.
			var main = particleSystem.main;
			main.startColor = new Color(particleSystem.main.startColor.color.r, particleSystem.main.startColor.color.g,
				particleSystem.main.startColor.color.b, particleSystem.main.startColor.color.a/2);
		}
	}
	protected override void OnDestroyEffectAnimation() {
		base.OnDestroyEffectAnimation();
		if (TargetAvatar == null)
			return;
		foreach (SpriteRenderer sprite in TargetAvatar.Sprites) {
			// Sprites return to full opacity whatever their alpha was before stealth.
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 1f);
		}
		foreach (var particleSystem in TargetAvatar.GetComponentsInChildren<ParticleSystem>()) {
			var main = particleSystem.main;
			main.startColor = new Color(particleSystem.main.startColor.color.r, particleSystem.main.startColor.color.g,
				particleSystem.main.startColor.color.b, particleSystem.main.startColor.color.a*2);
		}
		// Smoke appears only on removal, and only when an avatar exists.
		Instantiate(PrefabContainer.Instance.smokePrefab, TargetAvatar.transform.position, Quaternion.identity);
	}
}
