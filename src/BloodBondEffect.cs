/*
 * Draws a line linking the caster's and target's avatars while the bond's animation plays.
 * Starting the animation spawns the line from the prefab and starts a per-frame coroutine that
 * moves its two ends to the avatars. The loop stops once the line is destroyed, either because an
 * avatar is gone or because the effect's animation is destroyed.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class BloodBondEffect : Effect {
	[SerializeField]
	private LineRenderer linePrefab;

	private LineRenderer lineRenderer;

	public override string Name {
		get {
			return "Blood Bond";
		}
	}

	public override string Description {
		get {
			return string.Format ("Any damage dealt to {0} or {1} is split between them evenly.", TextConstants.Caster (Caster), TextConstants.Target (Target));
		}
	}

	/// <summary>
	/// Counted down only on START_CASTER events, starting from the duration of 2.
	/// </summary>
	public override HashSet<DurationType> DurationDecrementEvents {
		get {
			return new HashSet<DurationType> {
				DurationType.START_CASTER
			};
		}
	}

	public override bool IsPositive {
		get {
			return false;
		}
	}

	public override int GetDuration () {
		return 2;
	}

	private bool transferInProgress;
	private void UpdateLinePositions() {
		if(lineRenderer == null) {
			return;
		}

		if(CasterAvatar == null || TargetAvatar == null) {
			// Once the line is destroyed, Unity's null check on lineRenderer holds, which ends the
			// KeepLineUpdated loop.
			Destroy (lineRenderer.gameObject);
			return;
		}

		
		lineRenderer.SetPositions(new Vector3[]{CasterAvatar.transform.position, TargetAvatar.transform.position});
	}

	protected override void OnStartEffectAnimation () {
		base.OnStartEffectAnimation ();

		lineRenderer = Instantiate<LineRenderer> (linePrefab);
		ClientAnimator.Instance.StartCoroutine (KeepLineUpdated ());
	}

	IEnumerator KeepLineUpdated() {
		while (lineRenderer != null) {
			UpdateLinePositions ();
			yield return null;
		}
	}

	protected override void OnDestroyEffectAnimation () {
		base.OnDestroyEffectAnimation ();

		if (lineRenderer != null) {
			Destroy (lineRenderer.gameObject);
		}
	}
}
