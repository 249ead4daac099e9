/*
 * Concrete visibility provider with no members of its own; BoardNetworkBehaviour requires it.
 */
using UnityEngine.Networking;

public class InheritedVisibilityHandler : VisibilityProvider
{
}
