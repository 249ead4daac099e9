/*
 * Shows the warning object exactly while the matchmaker reports it is reconnecting, checked every
 * frame.
 */
using UnityEngine;

public class ConnectionLostWarningController : BaseBehaviour {
	[SerializeField]
	private GameObject warningRoot;

	protected virtual void Update() {
		warningRoot.SetActive(MatchmakerClient.Instance.IsReconnecting);
	}
}
