/*
 * Singleton waiting dialog that opens after a friend-challenge character is confirmed; Cancel
 * withdraws the challenge. It has no reconnection check of its own.
 */
using UnityEngine;

public class WaitingForFriendWindowController : BaseDialog {
	public static WaitingForFriendWindowController Instance { get; private set; }

	protected override void OnAwake() {
		base.OnAwake();
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}
	public void Cancel() {
		MatchmakerClient.Instance.CancelChallenge();
	}
}
