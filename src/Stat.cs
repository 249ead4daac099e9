using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
	
/**
 * Holds a base stat value and a bonus stat value. OnBeforeBonusValueChange is called when the bonus
 * value changes and yields the value that is stored. After that, OnAfterBonusValueChange is called - if the given class
 * held current stat value that dynamically varies (0-max) this would be the place to add/subtract the bonus
 * on the corresponding stat.
 * For an example see VolatileStat.
 */ 
public abstract partial class Stat : BaseNetworkBehaviour {
    /// <summary>
    /// Both values are SyncVars, so clients read what the server last stored and Value agrees on
    /// every peer.
    /// </summary>
    [SyncVar]
    [SerializeField]
    private float baseValue;
    [SyncVar]
    [SerializeField]
    private float bonusValue;

    [ServerCallback]
    protected virtual void OnAfterBonusValueChange(float oldValue) {
        if(!NetworkServer.active) {
            return;
        }
    }

    /// <summary>
    /// Gives the bonus value to store; a subclass may adjust it.
    /// </summary>
    protected virtual float OnBeforeBonusValueChange(float newValue) {
        return newValue;
    }

    public float BaseValue {
        get {
            return baseValue;
        }
    }

    public float BonusValue {
        get {
            return bonusValue;
        }
        // The hook may change the incoming value. The old value is captured before storing, so the
        // after-hook sees the previous bonus.
        set {
            float newValue = OnBeforeBonusValueChange(value);
            float oldValue = bonusValue;
            bonusValue = newValue;
            OnAfterBonusValueChange(oldValue);
        }
    }

    /// <summary>
    /// Value is base plus bonus, e.g. base 10 and bonus 3 give 13.
    /// </summary>
    public float Value {
        get {
            return baseValue + bonusValue;
        }
    }
}
