/*
 * Base for client-side avatar views: the visual object starts hidden, is revealed when its queued
 * animation runs, and subclasses redraw on each animations-finished message.
 */
using UnityEngine;
using System.Collections;

public abstract class ClientAvatar : BaseBehaviour {

	[SerializeField]
	private GameObject texture;
	[SerializeField]
	private Animator animator;

	public GameObject Texture {
		get {
			return texture;
		}
		// Also caches the Animator found on the new texture object.
		protected set {
			texture = value;
			animator = texture.GetComponent<Animator> ();
		}
	}

	public Animator Animator {
		get {
			return animator;
		}
	}

	protected override void OnAwake () {
		base.OnAwake ();
		// Stays hidden until ClientAnimator runs the queued ShowCoroutine.
		texture.SetActive (false);
		ClientAnimator.Instance.EnqueueSkillAnimation (ShowCoroutine (), name);
		Messenger.AddListener (ClientGameActions.ANIMATIONS_FINISHED, ForceRefreshView);
	}

	protected override void OnWillDestroy () {
		base.OnWillDestroy ();
		// Pairs with the listener added in OnAwake.
		Messenger.RemoveListener (ClientGameActions.ANIMATIONS_FINISHED, ForceRefreshView);
	}

	IEnumerator ShowCoroutine () {
		Show ();
		// Shows first, then yields for one frame.
		yield return null;
	}

	protected virtual void Show () {
		texture.SetActive (true);
	}

	protected abstract void ForceRefreshView ();
}
