/*
 * Carries a turn-based object's remaining duration and caster over the network as sync vars. The
 * caster is stored as a GameObject reference, and a hook copies it back to the sibling
 * TurnBasedObject on clients.
 */
using UnityEngine.Networking;
using UnityEngine;

public class TurnBasedObjectSyncVarContainer : BaseNetworkBehaviour {

    [SyncVar]
    public int durationLeft;

    /// <summary>
    /// The hook runs on clients whenever the server changes the caster.
    /// </summary>
    [SyncVar(hook = "OnCasterSync")]
    GameObject casterGO;

    public CharacterData Caster {
        get {
            if (casterGO == null)
                return null;
            return casterGO.GetComponent<CharacterData>();
        }
        set {
            if (value == null) {
                casterGO = null;
                return;
            }
            casterGO = value.gameObject;
        }
    }

    public override void OnStartClient() {
        base.OnStartClient();
        // Applies the initial caster by hand, because the hook handles later changes.
        OnCasterSync(casterGO);
    }

    void OnCasterSync(GameObject caster) {
        // The hook stores the value itself before the null check. The sibling's Caster setter then
        // writes it back and caches the caster's avatar.
        casterGO = caster;
        if (caster == null)
            return;
        GetComponent<TurnBasedObject>().Caster = caster.GetComponent<CharacterData>();
    }
}
