/*
 * Runs a shop dialog where the player gets coins through social actions (liking a page, inviting
 * friends, rating the app) or buys them through Purchaser. The first instance registers itself as
 * the static Instance, and any later copy destroys itself. On start, each reward's overlay is
 * shown if PlayerInfo already marks that reward as claimed. Each social action sends its reward
 * request only while the reward is unclaimed, then opens its external target either way. The
 * success callback adds 50 gold, sets the flag and shows the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyMoneyController : BaseBehaviour {
	public static BuyMoneyController Instance { get; private set; }

	[SerializeField]
	private Image likeUsOverlay;
	[SerializeField]
	private Image invFriendsOverlay;
	[SerializeField]
	private BaseDialog overlay;
	[SerializeField]
	private Image coinsOverlay;
	[SerializeField]
	private Image rateOnGoogleOverlay;

	protected override void OnAwake() {
		base.OnAwake();
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;
	}
	protected override void OnStart() {
		base.OnStart();
		likeUsOverlay.gameObject.SetActive(PlayerInfo.Instance.LikedOnFB);
		invFriendsOverlay.gameObject.SetActive(PlayerInfo.Instance.InvitedFriends);
		rateOnGoogleOverlay.gameObject.SetActive(PlayerInfo.Instance.RatedOnGoogle);
		
		// Initializes the Facebook SDK only if it is not yet initialized, because AppInvite below
		// calls into it.
		if (!Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.Init(null, null);
		}
	}
	protected virtual void Update() {
		// Checked every frame, so the coin overlay goes away as soon as Purchaser reports it is
		// initialized.
		coinsOverlay.gameObject.SetActive(!Purchaser.Instance.IsInitialized);
	}
	public void Show() {
		overlay.Show();
	}
	public void OpenFB() {
		if (!PlayerInfo.Instance.LikedOnFB) {
			// The reward request is sent before the page opens and does not wait for an actual
			// like; gold is granted in OnLikeSuccess once the server answers.
			new RewardLikedOnFBRequest(PlayerInfo.Instance.SessionToken).Send(OnLikeSuccess);
		}
		Application.OpenURL("https://www.facebook.com/FACEBOOK_PAGE_ID/");
	}
	public void InviteFriends() {
		AppInvite();
	}

	public void BuyCoins(string coinsID) {
		Purchaser.Instance.BuyProductID(coinsID);
	}

	private void AppInvite() {
		if (!PlayerInfo.Instance.InvitedFriends) {
			new RewardInvitedFriendsRequest(PlayerInfo.Instance.SessionToken).Send(OnAppInviteSuccess);
		}
		Facebook.Unity.FB.Mobile.AppInvite(
		new System.Uri("https://fb.me/APP_LINK_ID"),
		new System.Uri("https://images.example/invite-preview.jpg"),
		(Facebook.Unity.IAppInviteResult result) => { });
	}

	public void RateOnGooglePlay() {
		if (!PlayerInfo.Instance.RatedOnGoogle) {
			new RewardRatedOnGoogleRequest(PlayerInfo.Instance.SessionToken).Send(OnRatedOnGoogleSuccess);
		}
		Application.OpenURL("market://details?id=com.example.eternalskirmish");
	}

	void OnAppInviteSuccess (SimpleJSON.JSONNode data) {
		// Adds 50 to the local gold total; the response body is not read.
		PlayerInfo.Instance.Gold += 50;
		PlayerInfo.Instance.InvitedFriends = true;
		invFriendsOverlay.gameObject.SetActive(PlayerInfo.Instance.InvitedFriends);
	}
	void OnLikeSuccess (SimpleJSON.JSONNode data) {
		PlayerInfo.Instance.Gold += 50;
		PlayerInfo.Instance.LikedOnFB = true;
		likeUsOverlay.gameObject.SetActive(PlayerInfo.Instance.LikedOnFB);
	}
	void OnRatedOnGoogleSuccess(SimpleJSON.JSONNode data) {
		PlayerInfo.Instance.Gold += 50;
		PlayerInfo.Instance.RatedOnGoogle = true;
		rateOnGoogleOverlay.gameObject.SetActive (true);
	}
}
