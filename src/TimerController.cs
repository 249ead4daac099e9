using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls fill state of timer bar on the card user interface.
/// </summary>
public class TimerController : BaseBehaviour {
    /// <summary>
    /// Image element, controlled timer bar.
    /// </summary>
    [SerializeField]
    Image image;

    /// <summary>
    /// Maximum value, for calculating fill amount.
    /// </summary>
    float maxValue;

    protected virtual void Update() {
        if (TurnHandler.Instance == null) {
            return;
        }

        // The maximum only grows, so the largest time left seen so far is the full bar.
        maxValue = Mathf.Max(maxValue, TurnHandler.Instance.TimeLeft);
        image.fillAmount = TurnHandler.Instance.TimeLeft / maxValue;
        // Green fades to red as time runs out: fill 1 gives (0, 2, 0), fill 0.5 gives (1, 1, 0),
        // fill 0 gives (2, 0, 0).
        image.color = new Color(2f - 2f * image.fillAmount, image.fillAmount * 2f, 0f);
    }
}
