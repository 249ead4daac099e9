/*
 * Invite dialog with two paths: send an in-game friend invite to a typed player name, or open the
 * Android share sheet with a download link.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteFriendsWindowController : BaseDialog {
	[SerializeField]
	private InputField playerName;

	public void InvitePlayer() {
		// The field is cleared and the tip shown right after sending, without waiting for any
		// matchmaker reply.
		MatchmakerClient.Instance.InviteFriend(playerName.text);
		playerName.text = string.Empty;
		TipTextController.Instance.Show("Invite sent!");
	}
	public void InviteFriends() {
		// Builds an Android ACTION_SEND plain-text intent through JNI, wraps it in a chooser and
		// starts it from Unity's current activity, so it only works in an Android player.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		// setAction, setType and putExtra return the intent, which is why Call<AndroidJavaObject>
		// is used; the results are discarded.
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Download https://play.google.com/store/apps/details?id=com.example.eternalskirmish and play it with me!");
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", new object[]{intentObject, "Send a download link"});
		currentActivity.Call("startActivity", new object[]{chooser});
	}
}
