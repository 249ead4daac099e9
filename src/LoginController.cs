/*
 * Main login screen for the Facebook path. FacebookLogin ends any old Facebook session, asks for
 * public profile and email permissions, and on success sends a login request with the access token
 * through SendRequest. FBLoginInProgress is set at the start and cleared on cancel, response or
 * error. An error with code 400 opens the Facebook account-creation dialog in place of the normal
 * error handling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using SimpleJSON;

public class LoginController : LoginDialog {
	[SerializeField]
	[Space]
	private GameObject ESLoginDialog;
	[SerializeField]
	private GameObject FBLoginDialog;

	public void FacebookLogin() {
		LoginStatusController.Instance.FBLoginInProgress = true;
		// Clears any earlier Facebook session before asking for permissions again.
		Facebook.Unity.FB.LogOut();
		var perms = new List<string>(){"public_profile", "email"};
		FB.LogInWithReadPermissions(perms, r => {
			Debug.Log("FB CANCELLED ? " + r.Cancelled);
			Debug.Log("FB ERROR ? " + r.Error);
			if (FB.IsLoggedIn) {
				Debug.Log ("FB LOGGED IN");
				SendRequest();
			} else {
				LoginStatusController.Instance.FBLoginInProgress = false;
			}
		});
	}
	protected override ApiRequest GetRequest() {
		Debug.Log ("PREPARING REQUEST");
		return new LoginWithFacebookRequest(AccessToken.CurrentAccessToken.TokenString);
	}
	protected override void Update() {
		base.Update();
		SetEnabled(!LoginStatusController.Instance.LoginInProgress);
		// On Android the back button maps to Escape, so back closes both sub-dialogs.
		if (Input.GetKey(KeyCode.Escape)) {
			ESLoginDialog.SetActive(false);
			FBLoginDialog.SetActive(false);
		}
	}
	protected override void OnResponseImpl(JSONNode response) {
		base.OnResponseImpl(response);
		LoginStatusController.Instance.FBLoginInProgress = false;
	}
	protected override void OnError (JSONNode data) {
		Debug.Log (data);
		if (data != null && data["error"]["code"].AsInt == 400) {
			FBLoginDialog.SetActive(true);
		} else {
			base.OnError(data);
		}
		LoginStatusController.Instance.FBLoginInProgress = false;
	}
}
