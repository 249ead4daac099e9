/*
 * Subclasses the NetworkManager without adding or overriding any members.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ESNetworkManager : NetworkManager
{
}
