using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Effect and EffectSyncVarContainer each require the other, so adding either adds both.
/// </summary>
[RequireComponent(typeof(EffectSyncVarContainer))]
public abstract class Effect : TurnBasedObject, IHasDescription
{
    [SerializeField] private Sprite icon;

    [Header("Application Sounds")]
    [SerializeField] private AudioClip applicationSound;
    [SerializeField] private float soundDelay;

    [Header("End Sounds")]
    [Space]
    [SerializeField] private AudioClip endSound;
    [SerializeField] private float endSoundDelay;

    public abstract string Name { get; }

    public abstract string Description { get; }

    public abstract bool IsPositive { get; }

    [Range(0, 1)]
    [SerializeField] private float soundVolume = 0.5f;
    [SerializeField, Range(0, 1)] private float endSoundVolume = 0.5f;

    private EffectSyncVarContainer syncVars;

    public Sprite Icon
    {
        get { return icon; }
    }

    /// <summary>
    /// Fetched on first use and cached, so Target and OnTargetChange work whenever they are first
    /// called.
    /// </summary>
    private EffectSyncVarContainer SyncVars
    {
        get
        {
            if (syncVars == null)
            {
                syncVars = GetComponent<EffectSyncVarContainer>();
            }
            return syncVars;
        }
    }

    /// <summary>
    /// Get the Character Data of the object with this effect active on them.
    /// Make sure that the avatar is set first! If you need access to the avatar, use CharacterData.avatar
    /// </summary>
    public CharacterData Target
    {
        // Resolved from the synced GameObject on every read. It is null until a target is
        // assigned.
        get
        {
            if (SyncVars.target == null)
            {
                return null;
            }
            return SyncVars.target.GetComponent<CharacterData>();
        }
        private set
        {
            // Clearing the target leaves TargetAvatar as it was.
            if(value == null)
            {
                SyncVars.target = null;
            }
            else
            {
                SyncVars.target = value.gameObject;
                // Must be set before SetAvatarTransform, which parents under TargetAvatar.
                TargetAvatar = value.Avatar;

                // if the avatar has already been assigned, change the transforms
                if (avatar != null)
                {
                    // If avatar is still unassigned, OnTargetSynced does this placement later.
                    SetAvatarTransform();
                }
            }
        }
    }

    /// <summary>
    /// Returns the CharacterAvatar that is the target of this effect. Can be used as soon as Start().
    /// </summary>
    public CharacterAvatar TargetAvatar { get; private set; }

    /// <summary>
    /// Attempts to Get<typeparamref name="T"/> from the Character's avatar.
    /// </summary>
    public static T GetEffect<T>(CharacterData target) where T : Effect
    {
        // Searches children because effects parent themselves under the target's avatar. By
        // Unity's default, inactive children are skipped.
        return target.Avatar.GetComponentInChildren<T>();
    }

    /// <summary>
    /// Attempts to GetComponents<typeparamref name="T"/> from the Character's avatar.
    /// </summary>
    public static T[] GetEffects<T>(CharacterData target) where T : Effect
    {
        return target.Avatar.GetComponentsInChildren<T>();
    }

    public static T GetEffect<T>(CharacterAvatar target) where T : Effect
    {
        return target.GetComponentInChildren<T>();
    }

    public static T[] GetEffects<T>(CharacterAvatar target) where T : Effect
    {
        return target.GetComponentsInChildren<T>();
    }

    protected virtual void OnStartEffectAnimation() { }
    protected virtual void OnDestroyEffectAnimation() { }

    public override void OnStartClient()
    {
        base.OnStartClient();
        // Hooks do not fire for the spawn-time SyncVar value, so the already-synced target is
        // applied by hand.
        OnTargetChange(SyncVars.target);
    }

    /// <summary>
    /// Performs additional animation on the client side the moment this is added.
    /// </summary>
    protected sealed override void OnStartClientAnimation()
    {
        base.OnStartClientAnimation();
        // the avatar is only assigned once the target is synced
        // stop coroutine once the avatar is instantiated and synced
        // disable the avatar if it exists until the target is set
        if (avatar != null)
            avatar.SetActive(false);

        // Waits on ClientAnimator.Instance until the target avatar is known. The start sound and
        // visuals wait with it.
        ClientAnimator.Instance.StartCoroutine(OnTargetSynced());
    }

    protected sealed override void OnDestroyClientAnimation()
    {
        base.OnDestroyClientAnimation();

        // A target that never synced has nothing to play on, so there is no end sound or end
        // animation.
        if (TargetAvatar == null)
            return;

        // play the destruction sound and animation
        if (endSound != null)
        {
            // Started on the target's avatar, which is not destroyed with this effect, so the
            // sound keeps playing after removal.
            TargetAvatar.StartCoroutine(MusicController.Instance.PlayClipCoroutine(endSound, endSoundDelay, endSoundVolume));
        }

        OnDestroyEffectAnimation();
    }

    /// <summary>
    /// Called on the client when the target has been synced.
    /// </summary>
    IEnumerator OnTargetSynced()
    {
        // Polls once per frame. TargetAvatar appears once OnTargetChange has run on this client.
        while(TargetAvatar == null)
        {
            yield return null;
        }

        // play a sound
        if (applicationSound != null)
            TargetAvatar.StartCoroutine(MusicController.Instance.PlayClipCoroutine(applicationSound, soundDelay, soundVolume));

        if(avatar != null)
        {
            SetAvatarTransform();
            avatar.SetActive(true);
        }

        // show gfx effects
        OnStartEffectAnimation();
    }

    /// <summary>
    /// Needs both avatar and TargetAvatar set. Snaps the avatar onto the target's origin.
    /// </summary>
    void SetAvatarTransform()
    {
        avatar.transform.SetParent(TargetAvatar.transform);
        avatar.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Called on both the client and server to handle client and server on target change behaviors
    /// </summary>
    public void OnTargetChange(GameObject target)
    {
        // both client and server can access character data from its gameobject
        // both the client and server need to set these so that the client can play animations based on who the item is on
        if (target != null) Target = target.GetComponent<CharacterData>();
        // A null target is ignored above, so the previous Target and TargetAvatar remain.
        if (TargetAvatar != null)
        {
            // show graphical avatar on target
            if (avatar != null)
            {
                SetAvatarTransform();
            }
        }

        // parent the effect
        if (Target != null)
        {
            // Parenting under the avatar is what lets GetEffect and GetEffects find this effect.
            transform.SetParent(TargetAvatar.transform);
            transform.localPosition = Vector2.zero;
        }
    }
}
