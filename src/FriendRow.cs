/*
 * One friend entry: it shows the name and a status text, and can challenge or unfriend that name
 * through the matchmaker. Setting FriendStatus changes the text, allows challenges only for
 * IN_MENU, and destroys the row for OFFLINE.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendRow : BaseBehaviour {
	public enum Status {
		OFFLINE,
		IN_MENU,
		IN_QUEUE,
		IN_GAME
	}

	[SerializeField]
	private Button challengeButton;
	[SerializeField]
	private Text friendName;
	[SerializeField]
	private Text statusText;
	
	private Status status;
	public string Name {
		get { return friendName.text; }
		set { friendName.text = value; }
	}
	public Status FriendStatus {
		get { return status; }
		set {
			status = value;
			switch (status) {
				case Status.IN_GAME:
					SetChallengeActive(false);
					statusText.text = "In game";
				break;
				case Status.IN_MENU:
					SetChallengeActive(true);
					statusText.text = "In menu";
				break;
				case Status.IN_QUEUE:
					SetChallengeActive(false);
					statusText.text = "In queue";
				break;
				case Status.OFFLINE:
					Destroy(gameObject);
				break;
			}
		}
	}
	/// <summary>
	/// Active means green status text and white, clickable button graphics. Inactive means yellow
	/// text and grey, unclickable graphics. GetComponentsInChildren also returns the button's own
	/// Image.
	/// </summary>
	private void SetChallengeActive(bool active) {
		statusText.color = active ? Color.green : Color.yellow;
		Image[] graphics = challengeButton.GetComponentsInChildren<Image>();
		foreach (Image image in graphics) {
			image.color = active ? Color.white : Color.grey;
		}
		challengeButton.interactable = active;
	}
	public void Challenge() {
		MatchmakerClient.Instance.ChallengeFriend(Name);
	}
	public void Unfriend() {
		MatchmakerClient.Instance.RemoveFriend(Name);
	}
}
