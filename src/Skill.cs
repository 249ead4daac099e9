/*
 * Base behaviour for a character's networked skill. It decides whether the skill may be used now
 * and whether a target field is in range, then carries a use from client to server and back to
 * clients. A client call to Perform asks the static OnWillPerform handlers, clears PerformFinished
 * and issues the command. The server re-checks with CanPerform, charges the owner, restarts the
 * cooldown, tells clients to queue the turn and cast animations, runs PerformOnServer, and marks
 * PerformFinished. Synced cost, cooldown, disabled flag and caster come from the
 * SkillSyncVarContainer on the same object.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(InheritedVisibilityHandler))]
[RequireComponent(typeof(SkillSyncVarContainer))]
public abstract class Skill : BaseNetworkBehaviour, IHasDescription
{

    private InheritedVisibilityHandler visibility;
    private Board board;
    private SkillSyncVarContainer syncVars;

    [Header("Sounds")]
    [SerializeField]
    protected AudioClip sound;
    [SerializeField]
    [Range(0f, 1f)]
    protected float soundVolume = 0.5f;
    [SerializeField]
    protected float soundDelay;

    [Space]
    [SerializeField]
    private float cost;
    [SerializeField]
    private int cooldown;
    [SerializeField]
    private Sprite icon;

    /// <summary>
    /// Greatest allowed distance from the caster's field, measured with DistanceMeasureMethod and
    /// inclusive.
    /// </summary>
    protected abstract int Range { get; }

    /// <summary>
    /// Checks a caller may skip by passing them in an ignore array to GetNotCastableReason,
    /// IsCastable or CanPerform.
    /// </summary>
    public enum Validation { COST, COOLDOWN, TURN };
    public enum NotCastableReason { NONE, COST, COOLDOWN, OTHER }

    protected virtual bool CanPerformImplementation(Field target, Field casterField)
    {
        return true;
    }

    /// <summary>
    /// By default, refuses while the caster is stunned or frozen. Subclasses can override it to add
    /// their own conditions.
    /// </summary>
    protected virtual bool IsCastableImplementation
    {
        get
        {
            return !Caster.IsUnderStatus(CharacterStatus.STUNNED) && !Caster.IsUnderStatus(CharacterStatus.FROZEN);
        }
    }

    public int GetRange
    {
        get
        {
            return Range;
        }
    }
    /// <summary>
    /// When true, the cast animation's entry in the client queue waits one second after triggering
    /// before it ends.
    /// </summary>
    protected virtual bool ShouldWaitForCastAnimation
    {
        get
        {
            return true;
        }
    }
    public virtual DistanceMeasureMethod DistanceMeasureMethod
    {
        get
        {
            return DistanceMeasureMethod.STRAIGHT_LINE;
        }
    }

    public abstract string Name
    {
        get;
    }

    public abstract string Description
    {
        get;
    }


    /// <summary>
    /// Any handler returning false cancels Perform on the client before anything is sent. With
    /// several handlers, only the last one's result counts.
    /// </summary>
    public delegate bool ClientSkillValidator(Skill skill, Field target);
    public static event ClientSkillValidator OnWillPerform;

    /// <summary>
    /// Looked up on first use and cached.
    /// </summary>
    private SkillSyncVarContainer SyncVars
    {
        get {
            if (syncVars == null)
            {
                syncVars = GetComponent<SkillSyncVarContainer>();
            }
            return syncVars;
        }
    }

    public bool PerformFinished
    {
        get { return SyncVars.PerformFinished; }
    }

    public Sprite Icon
    {
        get { return icon;}
    }

    /// <summary>
    /// Read from the synced container, not the serialized cost field. In unlimited debug mode it is
    /// 0.
    /// </summary>
    public float Cost
    {
        get
        {
            if (DebugUtils.unlimitedMode)
            {
                return 0;
            }
            return SyncVars.Cost;
        }
        set
        {
            SyncVars.Cost = value;
        }
    }
    public CharacterData Caster
    {
        get
        {
            return SyncVars.CasterGO.GetComponent<CharacterData>();
        }

    }
    public int Cooldown
    {
        get { return cooldown; }
    }
    public int CooldownLeft
    {
        
        get { return SyncVars.CooldownLeft; }
        // Clamped to 0..cooldown: with cooldown 3, setting 5 stores 3 and setting -1 stores 0.
        set
        {
            SyncVars.CooldownLeft =  Mathf.Max(0, Mathf.Min(cooldown, value));
        }
    }
    public PlayerOnline Owner
    {
        get
        {
            return Caster.OwnerPlayer;
        }
    }

    /// <summary>
    /// Checks run in a fixed order and only the first failure is reported, so a skill both
    /// unaffordable and cooling down reports COST. A null Owner skips the cost check. OTHER covers
    /// a failed IsCastableImplementation, not being able to act (unless TURN is ignored), the skill
    /// missing from the caster's list, or the skill being disabled.
    /// </summary>
    public NotCastableReason GetNotCastableReason(Validation[] ignore = null)
    {
        if (DebugUtils.unlimitedMode)
        {
            return NotCastableReason.NONE;
        }
        if (ignore == null)
            ignore = new Validation[] { };

        if (!ignore.Contains(Validation.COST) && Owner != null && Owner.Resources < Cost)
        {
            return NotCastableReason.COST;
        }
        if (!ignore.Contains(Validation.COOLDOWN) && CooldownLeft != 0)
        {
            return NotCastableReason.COOLDOWN;
        }
        if (IsCastableImplementation && (ignore.Contains(Validation.TURN) || Caster.CanAct) && Caster.Skills.Contains(this) && !SyncVars.Disabled)
        {
            return NotCastableReason.NONE;
        }

        return NotCastableReason.OTHER;
    }
    public bool IsCastable(Validation[] ignore = null)
    {
        return GetNotCastableReason(ignore) == NotCastableReason.NONE;
    }
    /// <summary>
    /// casterField defaults to the caster's current field; passing another one tests a use from a
    /// different position. A null target or caster field gives false.
    /// </summary>
    public bool CanPerform(Field target, Field casterField = null, Validation[] ignore = null, bool debug = false)
    {
        if (casterField == null)
        {
            casterField = Caster.Field;
        }
        if(target == null || casterField == null)
        {
            return false;
        }
        if (debug)
        {
            Debug.Log((Owner.Resources >= Cost) + " " + (CooldownLeft == 0) + " "  + (InRange(target, casterField)) + " " +  (CanPerformImplementation(target, casterField)) + " " + (Caster.CanAct) + " " + (!SyncVars.Disabled));
        }
        if (ignore == null)
            ignore = new Validation[] {};
        // Castability first, then range, then the subclass's own target check.
        return IsCastable(ignore) && InRange(target, casterField) && (CanPerformImplementation(target, casterField));
    }
    public bool InRange(Field target, Field casterField = null)
    {
        if (casterField == null)
        {
            casterField = Caster.Field;
        }
        // Inclusive: with Range 2, a field at distance 2 is in range.
        return casterField.Distance(target, DistanceMeasureMethod) <= Range;
    }
    public List<Field> FieldsInRange(Field casterField = null)
    {
        if (casterField == null)
        {
            casterField = Caster.Field;
        }
        List<Field> fields = new List<Field>();
        // The BFS gives candidates within Range, and each is checked again with InRange before it
        // is kept.
        foreach (Field field in casterField.BFS.FieldsWithinDistance(Range, DistanceMeasureMethod))
        {
            if (InRange(field, casterField))
            {
                fields.Add(field);
            }
        }
        return fields;
    }

    /// <summary>
    /// Uses the caster's current field, with the given checks skipped.
    /// </summary>
    public bool CanPerform(Field target, Validation[] ignore)
    {
        return CanPerform(target, Caster.Field, ignore);
    }

    /// <summary>
    /// By default, only the target field is affected.
    /// </summary>
    protected virtual HashSet<Field> AreaOfEffect(Field target)
    {
        HashSet<Field> affectedFields = new HashSet<Field>();

        affectedFields.Add(target);

        return affectedFields;
    }

    private void SetCaster(GameObject casterGO)
    {
        
    }
    
    [Client]
    public void Perform(Field target)
    {
        if (OnWillPerform != null && !OnWillPerform(this, target))
        {
            return;
        }
        // Cleared before the command so a client can wait until the server sets it again.
        SyncVars.PerformFinished = false;
        
        CallCmdPerform(target.gameObject);
    }

    public void CallCmdPerform(GameObject target)
    {
        CmdPerform(target);
    }

    /// <summary>
    /// Checked again on the server: a use that cannot be performed only finishes. Otherwise the
    /// owner pays the cost, the cooldown starts, clients turn and animate the caster, and the skill
    /// does its work.
    /// </summary>
    [Command]
    private void CmdPerform(GameObject target)
    {
        // A target without a Field component is refused like any other failed check.
        Field field = target == null ? null : target.GetComponent<Field>();
        if (field != null && CanPerform(field))
        {
            Owner.Resources -= Cost;
            CooldownLeft = Cooldown;
            // Clients are told to animate before the skill's own work runs on the server.
            RpcBeforePerformFinished(target);
            PerformOnServer(field);
        }
        // Also set when refused, so a client waiting on PerformFinished goes on.
        SyncVars.PerformFinished = true;
    }

    /// <summary>
    /// The skill's own work on the server, once cost and cooldown are paid.
    /// </summary>
    [Server]
    protected virtual void PerformOnServer(Field target)
    {
    }

    [ClientRpc]
    private void RpcBeforePerformFinished(GameObject target)
    {
        // The turn toward the target is queued before the cast animation so the avatar faces it
        // first.
        ClientAnimator.Instance.EnqueueSkillAnimation(TurnAvatar(Caster.Avatar, target), "TURN AVATAR");
        if (AnimationName != null)
        {
            ClientAnimator.Instance.EnqueueSkillAnimation(ShowSkillAnimation(Caster.Avatar, AnimationName), name);
        }
   }

    /// <summary>
    /// Matches this skill against the caster's slots. Null when it fills none, so no cast animation
    /// or sound is queued.
    /// </summary>
    protected string AnimationName
    {
        get
        {
            if(this == Caster.Skill1)
            {
                return "Skill1";
            }
            if (this == Caster.Skill2)
            {
                return "Skill2";
            }
            if (this == Caster.AttackSkill)
            {
                return "Attack";
            }
            return null;
        }
    }

    [Client]
    private IEnumerator TurnAvatar(ClientAvatar avatar, GameObject target)
    {
        // A target to the right, or level with the avatar, keeps scale 1. A target to the left
        // mirrors the texture with -1 on x.
        if (target.transform.position.x >= avatar.transform.position.x)
        {
            avatar.Texture.transform.localScale = new Vector3(1, 1, 1);
        } else
        {
            avatar.Texture.transform.localScale = new Vector3(-1, 1, 1);
        }
        yield return null;
    }

    [Client]
    private IEnumerator ShowSkillAnimation(ClientAvatar avatar, string animation)
    {
        avatar.Animator.SetTrigger(animation);
        // The sound runs as its own coroutine on the avatar, with its delay, and is not waited on
        // here.
        avatar.StartCoroutine(MusicController.Instance.PlayClipCoroutine(sound, soundDelay, soundVolume));

        if (ShouldWaitForCastAnimation)
        {
            yield return new WaitForSeconds(1);
        }
    }
}
