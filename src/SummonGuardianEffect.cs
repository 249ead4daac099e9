/*
 * A positive effect that holds the guardian summoned for its target. The guardian's GameObject is
 * a SyncVar, so clients share the reference, and Guardian reads CharacterData from it. The
 * description uses resurrectionTurns as the delay before a new guardian is summoned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SummonGuardianEffect : Effect {
	[SerializeField]
	private GameObject guardianPrefab;
	[SerializeField]
	private int resurrectionTurns;
	private int resurrectionTurnsLeft;

	[SyncVar]
	private GameObject guardianGO;
	public CharacterData Guardian {
		// Returns null when no guardian object is set or it has been destroyed;
		// GolemShockwaveSkill depends on this.
		get { return guardianGO == null ? null : guardianGO.GetComponent<CharacterData>(); }
		// Only the GameObject is stored, since that is the form the synced field holds.
		private set { guardianGO = value.gameObject; }
	}

	public override string Name { get { return "Golem Pal"; } }
	public override string Description { get { return "Summons a Golem that follows its master and assists in attacking " +
			TextConstants.ENEMY + " characters.\n\nIf the Golem dies, another one is summoned after " + resurrectionTurns + " turns."; } }
	public override bool IsPositive { get { return true; } }
	public override HashSet<DurationType> DurationDecrementEvents { get { return new HashSet<DurationType>(); } }

	// Effect is permanent
	public override int GetDuration() {
		return 1;
	}
}
