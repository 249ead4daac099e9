using UnityEngine.Networking;

/// <summary>
/// Agility trait for Kiri
/// </summary>
public class AgileTrait : Trait {

	/// <summary>
	/// Only name and description are defined here; the jumping rule itself is not in this class.
	/// </summary>
	public override string Name {
		get {
			return "Agility";
		}
	}
	public override string Description {
		get {
			return "Allows the character to jump over obstacles placed between the fields.";
		}
	}
}
