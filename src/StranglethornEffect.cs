/*
 * A positive effect with duration -1 and no decrement events, for stranglethorns. When its start
 * animation runs, it starts a coroutine on the target avatar. The coroutine lowers a dissolve
 * shader value from 1 to 0 on every child sprite renderer over about one second.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class StranglethornEffect : Effect {
	private List<Effect> snareEffects;


	public override string Name { get { return "Stranglethorns"; } }
	public override string Description { get { return "Any " + TextConstants.ENEMY + " that enters neighbour field becomes " +
			TextConstants.SNARED + ".\nAny <b>plant</b> on neighbour field has its damage increased by its base damage."; } }
	public override HashSet<DurationType> DurationDecrementEvents { get { return new HashSet<DurationType>(); } }
	public override bool IsPositive { get { return true; } }

	public override int GetDuration () {
        return -1;
    }

    protected override void OnStartEffectAnimation () {
        base.OnStartEffectAnimation();

        TargetAvatar.StartCoroutine(StartEffectCoroutine());
    }

    IEnumerator StartEffectCoroutine () {
        float dissolveBlend = 1.0f;
        // The loop also stops early if avatar becomes null partway through the fade.
        while (dissolveBlend > 0.0f && avatar != null) {
            // The value is clamped at zero. At 60 fps it drops by about 0.0167 per frame and
            // reaches 0 after about 60 frames.
            dissolveBlend = Mathf.Max(dissolveBlend - Time.deltaTime, 0.0f);
            // Renderers are fetched again each frame, so sprites added during the fade are
            // included.
            foreach (var sr in avatar.GetComponentsInChildren<SpriteRenderer>()) {
                // Renderer.material gives each renderer its own material instance, so the shared
                // material asset is not changed.
                sr.material.SetFloat(ShaderFields.DISSOLVE_BLEND, dissolveBlend);
            }
            yield return null;
        }
    }
}
