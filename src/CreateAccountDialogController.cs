/*
 * Account-creation form: its request is built from the email, password and name fields, and the
 * form is disabled while any login is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class CreateAccountDialogController : LoginDialog {
	[SerializeField]
	private Text emailText;
	[SerializeField]
	private InputField passwordText;
	[SerializeField]
	private Text nameText;
	protected override ApiRequest GetRequest() {
		return new CreateAccountRequest(emailText.text, passwordText.text, nameText.text);
	}
	protected override void Update() {
		base.Update();
		SetEnabled(!LoginStatusController.Instance.LoginInProgress);
	}
}
