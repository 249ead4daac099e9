/*
 * Top-level menu flow in which a version check must pass before any login or menu UI appears.
 * CheckVersionCode hides the login UI and asks the server for the game version. A mismatch opens
 * the update window; a match sets versionOK and, if a session token is stored, logs in with it.
 * After that, each frame shows the login UI while logged out and creates the menu prefab once
 * logged in, destroying it again on logout. Request errors open the no-internet window.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using SimpleJSON;

public class MenuController : BaseBehaviour {
	
	[SerializeField]
	private GameObject loginUIRoot;
	[SerializeField]
	private GameObject menuUIRootPrefab;
	[SerializeField]
	[Space]
	private BaseDialog noInternetWindow;
	[SerializeField]
	private BaseDialog newVersionWindow;

	private GameObject menuUIRoot;

	private bool versionOK = false;

	public void CheckVersionCode() {
		Debug.Log ("CHECK VERSION CODE");
		versionOK = false;
		loginUIRoot.SetActive(false);
		new GameVersionRequest().Send (OnVersionCode, OnError);
	}
	public void DownloadNewGame() {
		Application.OpenURL("market://details?id=com.example.eternalskirmish");
		Application.Quit ();
	}

	protected override void OnStart () {
		base.OnStart();
		// Caps rendering at 20 frames per second and stops the screen from sleeping.
		Application.targetFrameRate = 20;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		if (!Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.Init(() => {
					Facebook.Unity.FB.ActivateApp();
			}, null);
		}

		MusicController.Instance.SetMusic(MusicController.Music.MENU);
		// If the matchmaker is already logged in, the version check is skipped.
		if (MatchmakerClient.Instance.IsLoggedIn) {
			versionOK = true;
		}
	}
	protected void OnApplicationPause(bool pause) {
		// Only resuming matters: if not logged in, the version is checked again, which also
		// retries the token login.
		if (pause) {
			return;
		} else {
			if (!MatchmakerClient.Instance.IsLoggedIn) {
				CheckVersionCode();
			}
		}
	}
	protected virtual void Update() {
		if (!versionOK) {
			loginUIRoot.SetActive(false);
			if (menuUIRoot != null) {
				// After Destroy takes effect, Unity's null check reports the root as null, so it
				// can be created again later.
				Destroy(menuUIRoot.gameObject);
			}
			return;
		}

		loginUIRoot.SetActive(!MatchmakerClient.Instance.IsLoggedIn);
		if (menuUIRoot != null && !MatchmakerClient.Instance.IsLoggedIn) {
			Destroy(menuUIRoot.gameObject);
		}
		if (MatchmakerClient.Instance.IsLoggedIn && menuUIRoot == null) {
			menuUIRoot = Instantiate(menuUIRootPrefab);
			menuUIRoot.transform.SetAsLastSibling();
		}
	}
	private void OnVersionCode(JSONNode data) {
		string version = (string)data["message"];
		Debug.Log ("ON VERSION CODE");
		if (version != Application.version) {
			newVersionWindow.Show();
		} else {
			versionOK = true;
			// GetString with a null default returns null for a missing key; the length check also
			// skips an empty token.
			if (PlayerPrefs.GetString("session_token", null)!= null && PlayerPrefs.GetString("session_token", null).Length > 0) {
				new LoginWithTokenRequest(PlayerPrefs.GetString("session_token")).Send(LoginStatusController.Instance.OnPlayerDataLoaded, OnError);
			}
		}
	}
	private void OnError(JSONNode data) {
		noInternetWindow.Show ();
	}
}
