using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

/**
 * A stat that has a "volatile" value, meaning it can reach the point of zero. After losing all of
 * that stat value, it may be activated some way (eg: if health reaches zero, character is dead).
 */
public abstract partial class VolatileStat : Stat {

    [SyncVar]
    [SerializeField]
    private float currentValue;

    [ServerCallback]
    protected virtual void OnAfterCurrentValueChange(float oldValue) {
        if(!NetworkServer.active) {
            return;
        }
    }

    protected override void OnAfterBonusValueChange(float oldValue) {
        base.OnAfterBonusValueChange(oldValue);

        // Only a rise in bonus refills the current value. Going from bonus 2 to 5 with current 8
        // gives 11, while a drop only clamps below.
        if (oldValue < BonusValue) {
            currentValue += (BonusValue - oldValue);
        }

        currentValue = Mathf.Min(Value, currentValue);
    }

    /// <summary>
    /// Gives the current value to store before clamping; a subclass may adjust it.
    /// </summary>
    protected virtual float OnBeforeCurrentValueChange(float newValue) {
        return newValue;
    }

    public float CurrentValue {
        get {
            return currentValue;
        }
        set {
            float oldValue = currentValue;
            float val = OnBeforeCurrentValueChange(value);
            // The stored value is always kept within 0..Value, whatever the before-hook returns.
            currentValue = Mathf.Max(0, Mathf.Min(Value, val));
            OnAfterCurrentValueChange(oldValue);
        }
    }

    protected override void OnAwake() {
        base.OnAwake();

        // The stat starts full, at base plus bonus.
        currentValue = Value;
    }
}
