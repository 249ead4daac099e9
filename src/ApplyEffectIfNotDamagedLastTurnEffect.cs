/*
 * Declares a positive effect shown as "Rock Skin" whose description names the effect held in
 * effectPrefab. It lists no duration-decrement events and reports a duration of 1.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class ApplyEffectIfNotDamagedLastTurnEffect : Effect
{
    [SerializeField]
    private Effect effectPrefab;

    private int lastTurnDamage = 0;

    public override string Description
    {
        // Reads effectPrefab.Name, so the prefab has to be assigned in the inspector before the
        // description is shown.
        get { return string.Format("If you don't take damage for a turn, apply {0} to yourself.", effectPrefab.Name); }
    }

    public override HashSet<DurationType> DurationDecrementEvents
    {
        get { return new HashSet<DurationType>(); }
    }

    public override bool IsPositive
    {
        get { return true; }
    }

    public override string Name
    {
        get { return "Rock Skin"; }
    }

    public override int GetDuration()
    {
        return 1;
    }
}
