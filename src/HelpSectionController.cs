/*
 * Help-screen handlers: open a given URL, or log out by disconnecting from the matchmaker and then
 * from Facebook.
 */
using UnityEngine;
using Facebook.Unity;

public class HelpSectionController : BaseBehaviour {
	
	public void OpenURL (string url) {
		Application.OpenURL (url);
	}

	public void Logout() {
		MatchmakerClient.Instance.Disconnect();
		Facebook.Unity.FB.LogOut();
	}
}
