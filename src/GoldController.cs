/*
 * Copies the player's gold into the label every frame, so any change shows on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldController : BaseBehaviour {
	
	[SerializeField]
	private Text text;

	protected virtual void Update() {
		text.text = PlayerInfo.Instance.Gold.ToString();
	}
}
