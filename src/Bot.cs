/// <summary>
/// Adds no members to BaseBehaviour; both bot components shown here derive from it.
/// </summary>
public class Bot : BaseBehaviour {

}
