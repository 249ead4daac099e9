/*
 * A positive effect with duration -1 and no decrement events. Its description gives
 * damagePercentage, formatted by TextConstants.Percent, as the share of base attack damage dealt
 * to enemies walking past.
 */
using UnityEngine;
using System.Collections.Generic;

public class VigilantEffect : Effect
{
    [SerializeField]
    private float damagePercentage;

    private bool hittingPersonPassingBy;

    public override string Name { get { return "Vigilant Defender"; } }
    public override string Description
    {
        get
        {
            return "Any " + TextConstants.ENEMY + " that tries to walk past Gunnar is attacked by him for " +
            TextConstants.Percent(damagePercentage) + " of base attack damage.";
        }
    }
    public override HashSet<DurationType> DurationDecrementEvents { get { return new HashSet<DurationType>(); } }
    public override bool IsPositive { get { return true; } }

    public override int GetDuration()
    {
        return -1;
    }
}
