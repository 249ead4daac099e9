/*
 * Copies the west or east player's name from Board into the label every frame, once the board and
 * that player exist.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameLabelController : BaseBehaviour {
  public enum Side {
    WEST,
    EAST,
  }
  [SerializeField]
  private Text playerName;
  [SerializeField]
  private Side side;

  protected virtual void Update() {
    if (Board.Instance == null) {
      return;
    }

    if (side == Side.WEST && Board.Instance.WestPlayer != null) {
      playerName.text = Board.Instance.WestPlayer.Name;
    }
    if (side == Side.EAST && Board.Instance.EastPlayer != null) {
      playerName.text = Board.Instance.EastPlayer.Name;
    }
  }
}
