/*
 * Makes a self-buff whose castability check always returns true, without consulting the base
 * class.
 */
using UnityEngine;

public class BattleRageSkill : SelfBuffSkill {

	public override string Name {
		get {
			return "Battle Rage";
		}
	}
	public override string Description {
		get {
			return "Ogg enters a battle rage, making him immune to being " + TextConstants.SNARED + ", " + TextConstants.STUNNED +
				" or " + TextConstants.FROZEN + ".";
		}
	}
	protected override bool IsCastableImplementation {
		get {
			return true;
		}
	}
	
}
