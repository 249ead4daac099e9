using UnityEngine;

/// <summary>
/// A skill whose range is set per prefab.
/// </summary>
public abstract class CustomRangeSkill : Skill
{
    [SerializeField]
    private int range;

    protected override int Range { get { return range; } }
}
