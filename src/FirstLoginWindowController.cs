/*
 * Welcome dialog that opens itself on awake only on a first login and clears the flag, so it shows
 * once; its button queues the tutorial match.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstLoginWindowController : BaseDialog {
	protected override void OnAwake() {
		base.OnAwake();
		if (PlayerInfo.Instance.FirstLogin) {
			Show();
			PlayerInfo.Instance.FirstLogin = false;
		}
	}

	public void LaunchTutorial() {
		MatchmakerClient.Instance.Enqueue("solo_skeletons");
	}
}
