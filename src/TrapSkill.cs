using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A skill that spawns a trap prefab on the selected field
/// </summary>
public class TrapSkill : SpawnFieldObjectSkill {
	
	/// <summary>
	/// Overrides the name taken from the prefab with a fixed one.
	/// </summary>
	public override string Name {
		get {
			return "Bear Trap";
		}
	}
	public override string Description {
		get {
			// The duration shown is read from TrapObject, not from the prefab assigned to this
			// skill.
			return "Throw a bear trap onto target field that lasts <b>" + TrapObject.Duration +
				"</b> turns. When " + TextConstants.ENEMY + " character enters the field" + ", it becomes stunned." +
				"\n\nIf the trap is put on fire, it explodes spreading the fire to nearby fields.";
		}
	}
}
