/*
 * Account-creation form for Facebook users: its request carries the current Facebook access token
 * and the typed name, and it is disabled during a login.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using SimpleJSON;

public class FacebookLoginDialogController :  LoginDialog {
	[SerializeField]
	private Text nameText;
	protected override ApiRequest GetRequest() {
		// AccessToken.CurrentAccessToken must be set, so a Facebook login has to succeed before
		// this request is built.
		return new CreateAccountWithFacebookRequest(AccessToken.CurrentAccessToken.TokenString, nameText.text);
	}
	protected override void Update() {
		base.Update();
		SetEnabled(!LoginStatusController.Instance.LoginInProgress);
	}
}
