/*
 * A negative status effect, described as helping a master attack an enemy at turn end, that
 * reports a fixed duration of one and lists no duration-decrement events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AssistControlEffect : Effect {
	[SerializeField]
	private int movesPerTurn;

	public override string Name { get { return "Assist the Master"; } }
	public override string Description { get { return "At the end of turn, assist your master in attacking an " + TextConstants.ENEMY + "."; } }
	public override bool IsPositive { get { return false; } }
	/// <summary>
	/// A new empty set is built on each access, so no event type is listed for counting this effect
	/// down.
	/// </summary>
	public override HashSet<DurationType> DurationDecrementEvents { get { return new HashSet<DurationType>();} }

	public override int GetDuration () {
		return 1;
	}
}
