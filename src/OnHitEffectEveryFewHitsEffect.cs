/*
 * A positive effect describing an extra effect applied once every hitsRequired hits. Its name and
 * description are built from hitsRequired and from the Effect component on effectPrefab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class OnHitEffectEveryFewHitsEffect : Effect {
	[SerializeField]
	private GameObject effectPrefab;
	[SerializeField]
	private int hitsRequired;
	private int hitsLeft;

	public override string Name { get { return hitsRequired + " Hits is a Charm."; } }
	/// <summary>
	/// effectPrefab must carry an Effect component; otherwise GetComponent returns null and reading
	/// Name throws.
	/// </summary>
	public override string Description { get { return "Every " + hitsRequired + " hits, apply " + effectPrefab.GetComponent<Effect>().Name + " effect to your target."; } }
	public override bool IsPositive { get { return true; } }
	public override HashSet<DurationType> DurationDecrementEvents { get { return new HashSet<DurationType>();} }

	public override int GetDuration () {
		return 1;
	}
}
