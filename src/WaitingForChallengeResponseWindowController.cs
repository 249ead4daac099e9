/*
 * Singleton waiting dialog: it hides itself on each frame the matchmaker is reconnecting, and
 * Cancel withdraws the pending challenge through the matchmaker.
 */
using UnityEngine;

public class WaitingForChallengeResponseWindowController : BaseDialog {
	public static WaitingForChallengeResponseWindowController Instance { get; private set; }

	protected override void OnAwake() {
		base.OnAwake();
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}
	protected override void Update() {
		base.Update();
		if (MatchmakerClient.Instance.IsReconnecting) {
			Hide();
		}
	}
	public void Cancel() {
		MatchmakerClient.Instance.CancelChallenge();
	}
}
