using UnityEngine;

/// <summary>
/// A skill whose effect lands a number of turns after it is cast.
/// </summary>
public abstract class DelayedSkill : Skill
{
    [SerializeField]
    private int delay;

    public int Delay { get { return delay; } }
}
