/*
 * Email login form: its request carries the typed email and password, and it is disabled while a
 * login is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class LoginDialogController : LoginDialog {
	[SerializeField]
	private Text emailText;
	[SerializeField]
	private InputField passwordText;

	protected override ApiRequest GetRequest() {
		return new LoginWithEmailRequest(emailText.text, passwordText.text);
	}
	protected override void Update() {
		base.Update();
		SetEnabled(!LoginStatusController.Instance.LoginInProgress);
	}
}
