/*
 * Drives the end-turn button through one scene-wide instance. The label is refreshed every frame
 * from PlayerOnline's turn state, and other code can show or hide a pointer hand. A click sends
 * the end-turn command unless IsDisabled is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndTurnButtonController : BaseBehaviour {
  [SerializeField]
  private Text text;
  [SerializeField]
  private Image hand;

  public static EndTurnButtonController Instance { get; private set; }

  /// <summary>
  /// SkeletonsModeController sets this while its steps run; only OnClick checks it, so the label
  /// keeps updating.
  /// </summary>
  public bool IsDisabled { get; set; }

  protected override void OnAwake() {
    base.OnAwake();
    if (Instance != null) {
      Destroy(gameObject);
      return;
    }

    Instance = this;
  }

  protected virtual void Update() {
    if (PlayerOnline.Instance == null) {
      return;
    }

    if (PlayerOnline.Instance.IsMyTurn) {
      text.text = "End Turn";
      // Yellow while any avatar is in ReadyAvatars, green otherwise.
      text.color = CharacterAvatar.ReadyAvatars != null && CharacterAvatar.ReadyAvatars.Count > 0
        ? Color.yellow : Color.green;
    } else {
      text.text = "Opponent Turn";
      text.color = Color.yellow;
    }
  }

  public void ShowHand() {
    hand.gameObject.SetActive(true);
  }
  public void HideHand() {
    hand.gameObject.SetActive(false);
  }

  public void OnClick() {
    if (IsDisabled) {
      return;
    }

    PlayerOnline.Instance.CallCmdEndTurn();
  }
}
