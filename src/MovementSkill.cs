using UnityEngine;

/// <summary>
/// Moves its caster to an empty field within range, one neighbouring field at a time.
/// </summary>
public class MovementSkill : Skill
{
    [SerializeField]
    private int range = 1;

    protected override int Range { get { return range; } }

    public override DistanceMeasureMethod DistanceMeasureMethod { get { return DistanceMeasureMethod.CLASSIC; } }

    public override string Name { get { return "Move"; } }

    public override string Description
    {
        get { return string.Format("Moves to an empty field within {0} fields.", Range); }
    }

    protected override bool CanPerformImplementation(Field target, Field casterField)
    {
        return target.Character == null && !target.IsBlocked;
    }
}
