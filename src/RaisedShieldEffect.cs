/*
 * A one-turn positive effect for the raised shield, counted down on the START_CASTER event. When
 * its destroy animation runs, it puts the serialized original animator controller back on the
 * target avatar and rebinds the animator.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaisedShieldEffect : Effect
{
    [SerializeField]
    private RuntimeAnimatorController originalAnimator;

    public override string Name { get { return "Raised Shield"; } }
    public override string Description { get { return "Gunnar's shield is raised in defensive position protecting him " +
     "from any projectiles. He cannot move with the shield raised."; } }
    public override HashSet<DurationType> DurationDecrementEvents { get { return new HashSet<DurationType>() { DurationType.START_CASTER }; } }
    public override bool IsPositive { get { return true; } }

    public override int GetDuration() {
        return 1;
    }

    protected override void OnDestroyEffectAnimation() {
        base.OnDestroyEffectAnimation();
        TargetAvatar.Animator.runtimeAnimatorController = originalAnimator;
        // Rebind resets the animator, so it starts fresh from the restored controller rather than
        // keeping the raised-shield state.
        TargetAvatar.Animator.Rebind();
    }
}
