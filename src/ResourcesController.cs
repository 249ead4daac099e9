using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Controls resources bar on the card user interface.
/// </summary>
public class ResourcesController : BaseBehaviour {
    /// <summary>
    /// Text element, display the amount of resources.
    /// </summary>
    [SerializeField]
    Text text;

    /// <summary>
    /// Image element, resource bar.
    /// </summary>
    [SerializeField]
    Image image;

    /// <summary>
    /// Whether controlled player is on turn.
    /// </summary>
    bool isMyTurn;

    /// <summary>
    /// Maximum value, for calculating fill amount.
    /// </summary>
    float maxValue;
    
    /// <summary>
    /// The bar shows current resources against the amount held when this player's turn began.
    /// </summary>
    protected virtual void Update() {
        if (PlayerOnline.Instance == null) {
            return;
        }

        // The maximum is captured once, on the first frame of the turn, so spending during the
        // turn lowers the fill against a fixed total.
        if (PlayerOnline.Instance.IsMyTurn && !isMyTurn) {
            isMyTurn = true;
            maxValue = PlayerOnline.Instance.Resources;
        }

        // Clearing the flag lets the next turn capture a fresh maximum.
        if (!PlayerOnline.Instance.IsMyTurn) {
            isMyTurn = false;
        }

        text.text = ((int)PlayerOnline.Instance.Resources).ToString() + " / " + ((int)maxValue).ToString();
        image.fillAmount = PlayerOnline.Instance.Resources / maxValue;
    }
}
