using UnityEngine;

/// <summary>
/// Base of the game's scripts. Unity's Awake, Start, OnEnable, OnDisable and OnDestroy are
/// forwarded to overridable hooks, so subclasses extend them with a base call. Update is left to
/// the subclasses that need it.
/// </summary>
public class BaseBehaviour : MonoBehaviour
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
