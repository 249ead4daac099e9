using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Base of the game's networked scripts, with the same hooks as <see cref="BaseBehaviour"/>.
/// </summary>
public class BaseNetworkBehaviour : NetworkBehaviour
{
    private void Awake() { OnAwake(); }
    private void Start() { OnStart(); }
    private void OnEnable() { OnEnabled(); }
    private void OnDisable() { OnWillDisable(); }
    private void OnDestroy() { OnWillDestroy(); }

    protected virtual void OnAwake() { }
    protected virtual void OnStart() { }
    protected virtual void OnEnabled() { }
    protected virtual void OnWillDisable() { }
    protected virtual void OnWillDestroy() { }
}
