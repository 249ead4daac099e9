/*
 * An abstract effect, always reported as positive, whose hit count lives in a
 * ConsecutiveHitEffectSyncVars component on the same object; that component is looked up on first
 * use and cached.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(ConsecutiveHitEffectSyncVars))]
public abstract class ConsecutiveHitEffect : Effect {


    private ConsecutiveHitEffectSyncVars chSyncVars;
    private ConsecutiveHitEffectSyncVars ChSyncVars
    {
        get
        {
            if (chSyncVars == null)
            {
                chSyncVars = GetComponent<ConsecutiveHitEffectSyncVars>();
            }
            return chSyncVars;
        }
    }

    public override bool IsPositive
    {
        get
        {
            return true;
        }
    }
    private CharacterData attackTarget;

    /// <summary>
    /// Subclasses can read the count; only this class can write it, straight into the sync-var
    /// component.
    /// </summary>
    protected int Hits
    {
        get
        {
            return ChSyncVars.hits;
        }

        private set
        {
           ChSyncVars.hits = value;
        }
    }
}
