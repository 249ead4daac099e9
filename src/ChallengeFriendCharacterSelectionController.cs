/*
 * Character-selection dialog for a friend challenge, built on BaseCharacterSelectionController and
 * a BaseDialog on the same object. Confirming tells the matchmaker the player is ready and opens
 * the waiting-for-friend window, and Cancel withdraws the challenge.
 */
using UnityEngine;

[RequireComponent(typeof(BaseDialog))]
public class ChallengeFriendCharacterSelectionController : BaseCharacterSelectionController {
	public static ChallengeFriendCharacterSelectionController Instance { get; private set; }

	protected override void OnAwake() {
		base.OnAwake();
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}
	protected virtual void Update() {
		// Checked every frame, so a dropped connection closes the dialog even in the middle of a
		// selection.
		if (MatchmakerClient.Instance.IsReconnecting) {
			GetComponent<BaseDialog>().Hide();
		}
	}
	protected override void OnConfirmImpl() {
		MatchmakerClient.Instance.ChallengeReady();
		WaitingForFriendWindowController.Instance.Show();
	}
	public void Cancel() {
		MatchmakerClient.Instance.CancelChallenge();
	}
	public void Show() {
		GetComponent<BaseDialog>().Show();
		OnEnabled();
	}
	public void Hide() {
		GetComponent<BaseDialog>().Hide();
	}
}
