/*
 * Sends a pick or ban for this button's character Id, depending on Action, and is clickable only
 * on the local player's turn.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickBanCharacterButton : CharacterButton<CharacterInfo> {
  public enum PickBanAction {
    PICK, BAN, NONE,
  }

  private Button button;

  public PickBanAction Action { get; set; }

  public void OnClick() {
    switch (Action) {
      case PickBanAction.BAN:
        PickBanController.Instance.BanCharacter(Character.Id);
        break;
      case PickBanAction.PICK:
        PickBanController.Instance.PickCharacter(Character.Id);
        break;
    }
  }

  protected override void OnAwake() {
    base.OnAwake();
    button = GetComponent<Button>();
  }

  protected virtual void Update() {
    // With no Button on this object, interactability is left alone.
    if (button == null) {
      return;
    }
    button.interactable = PlayerOnline.Instance.IsMyTurn;
  }
}
