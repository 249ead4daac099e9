/*
 * Popup telling the player that a friend has challenged them, kept as a single static Instance.
 * Accepting challenges that name back through the matchmaker, Decline cancels, and the window
 * closes while the matchmaker reconnects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeWindowController : BaseDialog {
	public static ChallengeWindowController Instance { get; private set; }

	[SerializeField]
	private Text title;

	private string challenger;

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
	public void Show(string challenger) {
		title.text = challenger + " has challenged you!";
		// Kept for Accept; a second Show before an answer overwrites it.
		this.challenger = challenger;
		base.Show();
	}
	public void Accept() {
		MatchmakerClient.Instance.ChallengeFriend(challenger);
	}
	public void Decline() {
		MatchmakerClient.Instance.CancelChallenge();
	}
}
