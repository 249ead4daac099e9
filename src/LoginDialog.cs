/*
 * Base for the login and account forms: while alive, it passes LoginStatusController warnings to
 * its own warning message and hands a successful response to LoginStatusController to load the
 * player.
 */
using UnityEngine;
using SimpleJSON;

public abstract class LoginDialog : RequestDialog {
	protected override void OnStart() {
		base.OnStart();
		// Paired with the removal in OnWillDestroy; without it the controller would keep calling a
		// destroyed dialog.
		LoginStatusController.Instance.OnWarningChange += Instance_OnWarningChange;
	}
	protected override void OnWillDestroy() {
		base.OnWillDestroy();
		LoginStatusController.Instance.OnWarningChange -= Instance_OnWarningChange;
	}
	private void Instance_OnWarningChange(string warning) {
		SetWarningMessage(warning);
	}
	protected override void OnResponseImpl(JSONNode response) {
		LoginStatusController.Instance.OnPlayerDataLoaded(response);
	}
}
