/*
 * Keeps one loading-screen instance and hides it. On the way out it switches to match music,
 * unless pick/ban is showing or the match has finished.
 */
using UnityEngine;

public class LoadingScreenController : BaseBehaviour {
  private static LoadingScreenController instance;

  public static LoadingScreenController Instance {
    get {
      return instance;
    }
  }

  protected override void OnAwake() {
    base.OnAwake();

    if (instance != null) {
      Destroy(gameObject);
      return;
    }

    instance = this;
  }

  public void Hide() {
    // Already hidden: return before touching the music again.
    if (!gameObject.activeSelf) {
      return;
    }

    if (PickBanController.Instance == null || !PickBanController.Instance.gameObject.activeSelf) {
      if (Board.Instance.Status != Board.MatchStatus.FINISHED)
        MusicController.Instance.SetMusic(MusicController.Music.MATCH);
    }

    gameObject.SetActive(false);
  }
}
