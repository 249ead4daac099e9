/*
 * One pending friend request: Accept sends a friend invite back to that name and Decline removes
 * it, both through the matchmaker.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequestRow : BaseBehaviour {
	[SerializeField]
	private Text requestorName;

	public string Name {
		get { return requestorName.text; }
		set { requestorName.text = value; }
	}
	public void Accept() {
		MatchmakerClient.Instance.InviteFriend(requestorName.text);
	}
	public void Decline() {
		MatchmakerClient.Instance.RemoveFriend(requestorName.text);
	}
}
