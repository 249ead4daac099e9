/*
 * Singleton hub for login state: it broadcasts warning text and login start and finish events, and
 * tracks whether a login is running. OnPlayerDataLoaded applies a successful account response. It
 * stores the session token in PlayerPrefs, starts the matchmaker connection, and copies gold,
 * characters, rating, tier and reward flags into PlayerInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class LoginStatusController : BaseBehaviour {
	public delegate void WarningChangeDelegate(string warning);
	public delegate void LoginStartDelegate();
	public delegate void LoginFinishedDelegate(bool success);
	public event WarningChangeDelegate OnWarningChange;
	public event LoginStartDelegate OnLoginStarted;
	public event LoginFinishedDelegate OnLogin;

	private static LoginStatusController instance;
	public static LoginStatusController Instance { get { return instance; } }
	
	/// <summary>
	/// Set only by ReportLoginStarted and ReportLoginFinished; the login forms read it every frame
	/// to disable themselves.
	/// </summary>
	private bool loginInProgress = false;
	public bool LoginInProgress { get { return loginInProgress; } }

	/// <summary>
	/// Independent of LoginInProgress, which does not read it.
	/// </summary>
	public bool FBLoginInProgress { get; set; }
	
	protected override void OnAwake() {
		base.OnAwake();
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	public void SetWarning(string warning) {
		// Each event is null-checked, so raising it with no subscribers does nothing.
		if (OnWarningChange != null) { OnWarningChange(warning); }
	}
	public void ReportLoginStarted() {
		loginInProgress = true;
		if (OnLoginStarted != null) { OnLoginStarted(); }
	}
	public void ReportLoginFinished(bool success) {
		loginInProgress = false;
		if (OnLogin != null) { OnLogin(success); }
	}
	public void OnPlayerDataLoaded(JSONNode response) {
		Debug.Log ("ON PLAYER DATA LOADED");
		AccountInfoResponse data = new AccountInfoResponse(response);
		// Saved so MenuController can log in with this token after a later version check.
		PlayerPrefs.SetString("session_token", data.SessionToken);
		MatchmakerClient.Instance.Connect();
		
		PlayerInfo.Instance.Gold = data.Gold;
		PlayerInfo.Instance.SessionToken = data.SessionToken;
		PlayerInfo.Instance.UnlockCharacters(data.UnlockedChampions);
		PlayerInfo.Instance.FreeCharacters = data.FreeCharacters;
		PlayerInfo.Instance.DisabledCharacters = data.DisabledCharacters;
		PlayerInfo.Instance.RatingRanked = data.RatingRanked;
		PlayerInfo.Instance.Tier = data.Tier;
		PlayerInfo.Instance.LikedOnFB = data.RewardedLike;
		PlayerInfo.Instance.InvitedFriends = data.RewardedInvite;
		PlayerInfo.Instance.RatedOnGoogle = data.RewardedRate;
	}
}
