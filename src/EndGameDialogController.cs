/*
 * Shows the end-of-match dialog through one scene-wide instance. The bool overload covers a plain
 * win or loss, and the int overload covers a ranked result with a rating change. Both fill in the
 * static parts at once through ShowResult, then queue a coroutine on ClientAnimator; the overlay,
 * the result sound and BaseDialog's Show() appear only when that coroutine runs and its one-second
 * wait ends. For ranked results it then starts ShowAnimations, which walks PlayerInfo's ranked
 * rating to its new value and redraws the bar each frame, fading in a new badge if the tier
 * changed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class EndGameDialogController : BaseDialog {
  /// <summary>
  /// Indexed by PlayerInfo.Instance.Tier, so it needs a sprite for every tier the player can reach.
  /// </summary>
  [SerializeField]
  private Sprite[] badges;

  [Space]
  [SerializeField]
  private GameObject overlayRoot;
  [SerializeField]
  private GameObject coinRoot;
  [SerializeField]
  private Text coinText;
  [SerializeField]
  private Text coinReason;
  [SerializeField]
  private Image badge;
  [SerializeField]
  private Image barBackground;
  [SerializeField]
  private Image bar;
  [SerializeField]
  private Text barText;

  [Space]
  [SerializeField]
  private Image background;
  [SerializeField]
  private Sprite victoryBackground;
  [SerializeField]
  private Sprite defeatBackground;

  [Space]
  [SerializeField]
  private Image topText;
  [SerializeField]
  private Sprite victoryText;
  [SerializeField]
  private Sprite defeatText;

  [Space]
  [SerializeField]
  private Sprite chestSprite;
  [SerializeField]
  private Sprite skullSprite;
  [Space]
  [SerializeField]
  private AudioClip victorySound;
  [SerializeField]
  private AudioClip defeatSound;

  private static EndGameDialogController instance;

  public static EndGameDialogController Instance {
    get {
      return instance;
    }
  }

  /// <summary>
  /// When true, either Show overload clears ClientAnimator before queuing the result coroutine.
  /// </summary>
  public bool Surrendered { get; set; }

  protected override void OnAwake() {
    base.OnAwake();

    if (instance != null) {
      Destroy(gameObject);
      return;
    }

    instance = this;
    overlayRoot.SetActive(false);
  }

  public void Show(bool victory, int gold) {
    Debug.Log("GAME FINISHED! " + victory);
    ShowResult(victory, gold);
    badge.sprite = victory ? chestSprite : skullSprite;
    // The win/loss variant has no rating bar; SetBarText is what turns it on for ranked results.
    barBackground.gameObject.SetActive(false);
    if (Surrendered) {
      ClientAnimator.Instance.Clear();
    }
    // Only the coroutine object is created here; its body, including the one-second wait, starts
    // when ClientAnimator runs it.
    ClientAnimator.Instance.EnqueueSkillAnimation(ShowCoroutine(victory), name);
  }

  public void Show(int ratingChange, int gold) {
    ShowResult(ratingChange > 0, gold);
    // At this point PlayerInfo still holds the old rating, so this is the old tier's badge;
    // ShowAnimations swaps it if the tier moves.
    badge.sprite = badges[PlayerInfo.Instance.Tier];
    SetBarText(ratingChange);
    if (Surrendered) {
      ClientAnimator.Instance.Clear();
    }
    ClientAnimator.Instance.EnqueueSkillAnimation(ShowCoroutine(ratingChange), name);
  }

  private IEnumerator ShowCoroutine(bool victory) {
    yield return new WaitForSeconds(1);
    MusicController.Instance.MuteMusic((victory ? victorySound : defeatSound).length);
    MusicController.Instance.PlayClipNow(victory ? victorySound : defeatSound, 1f);
    overlayRoot.SetActive(true);
    Show();
  }

  private IEnumerator ShowCoroutine(int ratingChange) {
    yield return new WaitForSeconds(1);
    MusicController.Instance.MuteMusic((ratingChange > 0 ? victorySound : defeatSound).length);
    MusicController.Instance.PlayClipNow(ratingChange > 0 ? victorySound : defeatSound, 1f);
    overlayRoot.SetActive(true);
    Show();
    // Started on this behaviour, not queued, so the rating count runs alongside whatever
    // ClientAnimator plays next.
    StartCoroutine(ShowAnimations(ratingChange));
  }

  private void ShowResult(bool victory, int gold) {
    // The amount is written only when gold is positive; with zero gold, coinRoot keeps its
    // previous active state.
    if (gold > 0) {
      coinRoot.SetActive(victory);
      coinText.text = "+" + gold;
    }
    // The reason line shows only above 5 gold: +6 shows it, +5 does not.
    coinReason.enabled = gold > 5;

    background.sprite = victory ? victoryBackground : defeatBackground;
    topText.sprite = victory ? victoryText : defeatText;
  }

  private void SetBarText(int ratingChange) {
    barBackground.gameObject.SetActive(true);
    barBackground.color = RankedUtils.TierColor(PlayerInfo.Instance.Tier);
    bar.color = RankedUtils.TierColor(PlayerInfo.Instance.Tier + 1);
    var changeColor = ratingChange > 0 ? "green" : "red";
    // Below the top tier the text shows progress toward the next tier. For example, 40 within a
    // tier needing 100, with a +15 change, gives "40 / 100 (+15)" in green and a fill of 0.4. At
    // the top tier only the rating and change are shown, and the fill is left unchanged.
    if (PlayerInfo.Instance.Tier < RankedUtils.HighestTier) {
      barText.text = PlayerInfo.Instance.RatingWithinTier.ToString()
        + " / " + RankedUtils.TierAdvanceRequirement(PlayerInfo.Instance.Tier)
        + " <color=" + changeColor + ">(" + (ratingChange > 0 ? "+" + ratingChange : ratingChange.ToString()) + ")</color>";
      bar.fillAmount = (float)PlayerInfo.Instance.RatingWithinTier
        / RankedUtils.TierAdvanceRequirement(PlayerInfo.Instance.Tier);
    } else {
      barText.text = PlayerInfo.Instance.RatingWithinTier.ToString()
        + " <color=" + changeColor + ">(" + (ratingChange > 0 ? "+" + ratingChange : ratingChange.ToString()) + ")</color>";
    }
  }

  private IEnumerator ShowAnimations(int ratingChange) {
    float change = 0;
    // The tier is captured before the rating moves, so a tier crossing can be detected afterwards.
    int original = PlayerInfo.Instance.RatingRanked;
    int tier = PlayerInfo.Instance.Tier;
    // Moves half the change per second, so any non-zero change takes about two seconds; a change
    // of 30 moves 15 points per second.
    float changeSpeed = Mathf.Abs(ratingChange / 2f);
    while (change < Mathf.Abs(ratingChange)) {
      // The stored rating itself is stepped, so SetBarText, which reads PlayerInfo, redraws from
      // the intermediate value each frame.
      PlayerInfo.Instance.RatingRanked = (int)(original + change * (ratingChange > 0 ? 1 : -1));
      SetBarText(ratingChange);
      change += Time.deltaTime * changeSpeed;
      yield return null;
    }
    // Sets the exact final value, because the int cast and the last frame's overshoot can leave it
    // slightly off.
    PlayerInfo.Instance.RatingRanked = original + ratingChange;
    SetBarText(ratingChange);
    if (tier != PlayerInfo.Instance.Tier) {
      // At full alpha this fades the badge out in about one second, swaps to the new tier's
      // sprite, then fades it back in.
      while (badge.color.a > 0) {
        badge.color = new Color(badge.color.r, badge.color.g, badge.color.b, Mathf.Max(badge.color.a - Time.deltaTime, 0));
        yield return null;
      }
      badge.sprite = badges[PlayerInfo.Instance.Tier];
      while (badge.color.a < 1) {
        badge.color = new Color(badge.color.r, badge.color.g, badge.color.b, Mathf.Min(badge.color.a + Time.deltaTime, 1));
        yield return null;
      }
    }
  }

  public void Disconnect() {
    NetworkManager.singleton.StopClient();
  }
}
