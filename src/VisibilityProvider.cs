/*
 * Abstract network behaviour base that requires a NetworkIdentity on its GameObject.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkIdentity))]
public abstract class VisibilityProvider : BaseNetworkBehaviour
{
}
