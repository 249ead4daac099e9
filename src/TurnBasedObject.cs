/*
 * Base for timed effects and field objects. Their remaining duration and caster live in a sibling
 * sync-var component, so clients see them. The server sets the starting duration on spawn and
 * counts it down. Reaching zero destroys the object. Clients build a hidden visual instance and
 * reveal or remove it through the client animation queue.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Represents an object that exists temporarily. It can be a Status or FieldObject.
/// Each turn the duration is reduced (duration could be a caster's turn, target's turn or both)
/// </summary>
[RequireComponent(typeof(InheritedVisibilityHandler))]
[RequireComponent(typeof(TurnBasedObjectSyncVarContainer))]
public abstract class TurnBasedObject : BaseNetworkBehaviour {

    /// <summary>
    /// Which turn boundary counts a duration down: start or end of the caster's or the target's
    /// turn.
    /// </summary>
    public enum DurationType {
        START_CASTER,
        END_CASTER,
        START_TARGET,
        END_TARGET
    }

    private TurnBasedObjectSyncVarContainer tboSyncVars;
    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    private TurnBasedObjectSyncVarContainer TboSyncVars {
        get {
            if (tboSyncVars == null)
                tboSyncVars = GetComponent<TurnBasedObjectSyncVarContainer>();
            return tboSyncVars;
        }
    }

    [Server]
    public abstract int GetDuration();

    public abstract HashSet<DurationType> DurationDecrementEvents { get; }

    // This applies to status too
    public int DurationLeft {
        get { return TboSyncVars.durationLeft; }
        protected set {
            TboSyncVars.durationLeft = value;
            // Destoy it if duration is now 0
            if (TboSyncVars.durationLeft == 0)
                Destroy(gameObject);
        }
    }

    public CharacterData Caster {
        get { return TboSyncVars.Caster; }
        // A null caster clears the synced caster but leaves the cached CasterAvatar unchanged.
        set {
            TboSyncVars.Caster = value;
            if (value == null)
                return;
            CasterAvatar = value.Avatar;
        }
    }

    protected CharacterAvatar CasterAvatar { get; private set; }

    // Prefab
    [SerializeField]
    private GameObject visuals;
    public GameObject Visuals { get { return visuals; } }
    // Visual instance
    protected GameObject avatar;

    /// <summary>
    /// Hides a particle emission or sprite on the object itself; the separate visuals instance is
    /// shown later.
    /// </summary>
    protected override void OnAwake() {
        base.OnAwake();
        
        // Disable spawn effect if any
        if (GetComponent<ParticleSystem>() != null) {
            var emissionModule = GetComponent<ParticleSystem>().emission;
            emissionModule.enabled = false;
        }
        if (GetComponent<SpriteRenderer>() != null) {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

    [Client]
    protected virtual void OnStartClientAnimation() {
    }

    [Client]
    protected virtual void OnDestroyClientAnimation() {
    }

    [Client]
    private IEnumerator ShowEffectAnimation() {
        // Reveals the inactive instance made in OnStartClient.
        if (avatar != null)
            avatar.SetActive(true);
        OnStartClientAnimation();
        yield return null;
    }

    [Client]
    private IEnumerator DestroyAvatar(GameObject avatar) {
        OnDestroyClientAnimation();
        if (avatar != null)
            Destroy(avatar);
        yield return null;
    }

    /// <summary>
    /// Counts the duration down by one turn boundary; a duration below zero never runs out.
    /// </summary>
    [Server]
    public void DecrementDuration() {
        // For example, 1 becomes 0 and the setter destroys the object.
        if (DurationLeft > 0)
            DurationLeft--;
    }

    #region virtual network
    public override void OnStartServer() {
        base.OnStartServer();
        DurationLeft = GetDuration();
    }

    public override void OnStartClient() {
        base.OnStartClient();
        // The instance starts inactive and is revealed only when the queued animation runs, so it
        // appears in order with other animations.
        if (visuals != null) {
            avatar = Instantiate(visuals);
            avatar.name = "VISUALS " + name;
            avatar.SetActive(false);
        }
        ClientAnimator.Instance.EnqueueParallelAnimation(ShowEffectAnimation(), name);
    }

    public override void OnNetworkDestroy() {
        base.OnNetworkDestroy();
        ClientAnimator.Instance.EnqueueParallelAnimation(DestroyAvatar(avatar), name);
    }
    #endregion

}
