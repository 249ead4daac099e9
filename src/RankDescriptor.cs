/*
 * Shows the player's ranked tier badge and progress bar, or a not-enough-characters message while
 * fewer than twelve characters are available. The confirm button follows the same threshold while
 * this panel is enabled and is shown again when the panel is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankDescriptor : BaseBehaviour
{
    [SerializeField] private Sprite[] badges;
    [SerializeField] private Image badge;
    [SerializeField] private Image barBackground;
    [SerializeField] private Image bar;
    [SerializeField] private Text text;
    [SerializeField] private Text notEnoughCharactersText;

    [SerializeField] private Button confirmButton;


    protected override void OnEnabled()
    {
        base.OnEnabled();

        confirmButton.gameObject.SetActive(PlayerInfo.Instance.AvailableCharacters.Count >= 12);
    }

    protected override void OnWillDisable()
    {
        base.OnWillDisable();

        confirmButton.gameObject.SetActive(true);
    }

    protected virtual void Update()
    {
        if (PlayerInfo.Instance.AvailableCharacters.Count < 12)
        {
            notEnoughCharactersText.gameObject.SetActive(true);
            badge.gameObject.SetActive(false);
            barBackground.gameObject.SetActive(false);
            return;
        }

        notEnoughCharactersText.gameObject.SetActive(false);
        badge.gameObject.SetActive(true);
        barBackground.gameObject.SetActive(true);

        // The background uses the current tier's color and the fill uses the next tier's color, so
        // the bar reads as progress toward that tier.
        barBackground.color = RankedUtils.TierColor(PlayerInfo.Instance.Tier);
        bar.color = RankedUtils.TierColor(PlayerInfo.Instance.Tier + 1);

        badge.sprite = badges[PlayerInfo.Instance.Tier];

        // Below the highest tier, the bar fills by rating within the tier divided by that tier's
        // requirement; the float cast keeps the division from truncating. For example, 30 of 120
        // fills a quarter and shows "30 / 120". At the top tier, the bar stays full and shows the
        // rating alone.
        if (PlayerInfo.Instance.Tier < RankedUtils.HighestTier)
        {
            bar.fillAmount = (float) PlayerInfo.Instance.RatingWithinTier / RankedUtils.TierAdvanceRequirement(PlayerInfo.Instance.Tier);
            text.text = PlayerInfo.Instance.RatingWithinTier + " / " + RankedUtils.TierAdvanceRequirement(PlayerInfo.Instance.Tier);
        }
        else
        {
            bar.fillAmount = 1;
            text.text = PlayerInfo.Instance.RatingWithinTier.ToString();
        }
    }
}
