/*
 * Keeps the friends panel in step with the matchmaker: one FriendRow per online friend and one
 * RequestRow per pending request, indexed by name in two dictionaries that mirror the children of
 * listRoot. On awake it becomes the static Instance, hides itself and replays the statuses
 * MatchmakerClient already knows. Every frame it refreshes the friend count, the request icon and
 * the empty-list placeholder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class FriendList : BaseBehaviour {
	public static FriendList Instance { get; private set; }

	[SerializeField]
	private FriendRow friendRowPrefab;
	[SerializeField]
	private RequestRow requestRowPrefab;
	[SerializeField]
	private Transform listRoot;
	[SerializeField]
	private Text friendCount;
	[SerializeField]
	private Image requestsIcon;
	[SerializeField]
	private GameObject itsEmptyHere;

	private Dictionary<string, FriendRow> friendRows;
	private Dictionary<string, RequestRow> requestRows;

	protected override void OnAwake() {
		base.OnAwake();
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;

		friendRows = new Dictionary<string, FriendRow>();
		requestRows = new Dictionary<string, RequestRow>();

		// Hidden by scale rather than SetActive, so the object stays active and Update keeps
		// running while the panel is closed.
		Hide();

		// An OFFLINE entry here creates a row and removes it again right away.
		foreach (KeyValuePair<string, FriendRow.Status> friendStatus in MatchmakerClient.Instance.FriendStatuses) {
			ChangeFriendStatus(friendStatus.Key, friendStatus.Value);
		}
	}
	protected virtual void Update() {
		if (MatchmakerClient.Instance.IsReconnecting) {
			foreach (Transform t in listRoot) {
				if (t == itsEmptyHere.transform) { continue; }
				Destroy(t.gameObject);
			}
			// This runs on every reconnecting frame, so the list stays empty until the connection
			// is back.
			friendRows.Clear();
			requestRows.Clear();
		}
		friendCount.text = friendRows.Count.ToString();
		requestsIcon.enabled = requestRows.Count > 0;
		itsEmptyHere.SetActive(friendRows.Count + requestRows.Count == 0);
	}
	public void Show() {
		transform.localScale = Vector3.one;
	}
	public void Hide() {
		transform.localScale = Vector3.zero;
	}
	public void ChangeFriendStatus(string name, FriendRow.Status status) {
		FriendRow row;
		if (!friendRows.ContainsKey(name)) {
			row = Instantiate(friendRowPrefab, listRoot);
			row.Name = name;
			friendRows.Add(name, row);
			// Skips request rows and friend rows whose name sorts at or before the new one, then
			// moves the row to the first remaining slot. Example: with children Ann, Cid and the
			// new Bob, the loop passes Ann, stops at Cid and puts Bob at Cid's index.
			for (int i = 0; i < listRoot.childCount; i++) {
				Transform t = listRoot.GetChild(i);
				if (t.GetComponent<RequestRow>() != null) {
					continue;
				}
				if (t.GetComponent<FriendRow>() != null && t.GetComponent<FriendRow>().Name.CompareTo(name) <= 0) { continue; }
				row.transform.SetSiblingIndex(i);
				break;
			}
		} else {
			row = friendRows[name];
		}
		// OFFLINE removes the row, even one created just above, and leaves any pending request for
		// that name in place.
		if (status == FriendRow.Status.OFFLINE) {
			friendRows.Remove(name);
			Destroy(row.gameObject);
			return;
		}
		row.FriendStatus = status;
		// A name with an online friend row loses its request row, so it never shows in both
		// groups.
		if (requestRows.ContainsKey(name)) {
			Destroy(requestRows[name].gameObject);
			requestRows.Remove(name);
		}
	}
	public void ShowFriendRequest(string name) {
		if (friendRows.ContainsKey(name) || requestRows.ContainsKey(name)) { return; }
		RequestRow row = Instantiate(requestRowPrefab, listRoot);
		row.Name = name;
		requestRows.Add(name, row);
		// Puts the request before the first child that is not a request row with a name at or
		// before its own, which keeps requests in name order ahead of friend rows.
		for (int i = 0; i < listRoot.childCount; i++) {
			Transform t = listRoot.GetChild(i);
			if (t.GetComponent<RequestRow>() != null && t.GetComponent<RequestRow>().Name.CompareTo(name) <= 0) { continue; }
			row.transform.SetSiblingIndex(i);
			break;
		}
	}
}
