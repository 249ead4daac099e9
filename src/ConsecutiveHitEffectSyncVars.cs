/*
 * Holds a hit counter that Unity networking keeps in step from server to clients.
 */
using UnityEngine;
using UnityEngine.Networking;

public class ConsecutiveHitEffectSyncVars : BaseNetworkBehaviour
{
    [SyncVar] public int hits;
}
