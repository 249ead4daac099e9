using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(Effect))]
public class EffectSyncVarContainer : BaseNetworkBehaviour
{
    /// <summary>
    /// The hook runs on clients whenever the server changes target.
    /// </summary>
    [SyncVar(hook="OnTargetChange")] public GameObject target;
    private Effect effect;

    protected override void OnAwake()
    {
        base.OnAwake();
        effect = GetComponent<Effect>();
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        // Hooks do not fire for the spawn-time value, so it is passed on here.
        effect.OnTargetChange(target);
    }

    /// <summary>
    /// Sets the target, and calls OnTargetChange, in case the client is a host.
    /// </summary>
    private void OnTargetChange(GameObject target)
    {
        // With a hook, UNet leaves storing the new value to the hook, so this assignment is
        // required.
        this.target = target;
        effect.OnTargetChange(target);
    }
}
