/// <summary>
/// A skill cast on the caster itself: its only target is the caster's own field.
/// </summary>
public abstract class SelfBuffSkill : Skill
{
    protected override int Range { get { return 0; } }
}
