/*
 * A positive effect whose description promises a percentage damage bonus against targets with no
 * ally within isolationDistance. The code here supplies only that text, a duration of 1 and an
 * empty set of decrement events.
 */
using System.Collections.Generic;
using UnityEngine;

public class HuntTheLonersEffect : Effect
{
    [SerializeField]
    private int isolationDistance;

    [SerializeField]
    private float percentageBonus;

    public override string Description => string.Format("If there is no {0} within {1} fields of your target, deal {2} more damage to it.",
        TextConstants.ALLY,
        this.isolationDistance,
        TextConstants.Percent(this.percentageBonus));

    public override HashSet<DurationType> DurationDecrementEvents => new HashSet<DurationType>();

    public override bool IsPositive => true;

    public override string Name => "Hunt the Loners";

    public override int GetDuration()
    {
        return 1;
    }
}
