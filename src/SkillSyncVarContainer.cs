using UnityEngine;
using UnityEngine.Networking;

/// <summary>   
/// This is a base class to share basic <see cref="SyncVar"/>s associated with skills from server to clients.
/// </summary>
public class SkillSyncVarContainer : BaseNetworkBehaviour
{
    #region CasterGO

    public delegate void CasterSyncDelegate(GameObject casterGO);

    public event CasterSyncDelegate OnCasterSynced;

    [SyncVar(hook = "CasterHook")] [SerializeField]
    private GameObject casterGO;

    public GameObject CasterGO
    {
        get { return this.casterGO; }
        // Writing through NetworkcasterGO rather than the field marks the value to be sent to
        // clients. A direct field write would not be synced.
        set { this.NetworkcasterGO = value; }
    }

    /// <summary>
    /// This will be called on the client if they receive the casterGO.
    /// </summary>
    private void CasterHook(GameObject casterGO)
    {
        // With a hook set, UNet does not write the field on clients. The hook must store the value
        // itself before raising the event.
        this.NetworkcasterGO = casterGO;

        // Raised only when something has subscribed. A value synced with no listener is kept but
        // not reported.
        if (this.OnCasterSynced != null)
        {
            this.OnCasterSynced(casterGO);
        }
    }

	#endregion

	#region Disabled

	public delegate void DisabledSyncDelegate(bool disabled);

	public event DisabledSyncDelegate OnDisabledSynced;

	[SyncVar(hook = "DisabledHook")] [SerializeField]
	private bool disabled;

	public bool Disabled
    {
        get { return this.disabled; }
        set { this.Networkdisabled = value; }
    }

	/// <summary>
	/// This will be called on the client if they receive the disabled.
	/// </summary>
	private void DisabledHook(bool disabled)
	{
		this.Networkdisabled = disabled;

		if (this.OnDisabledSynced != null)
		{
			this.OnDisabledSynced(disabled);
		}
	}

	#endregion

    #region Cost

    public delegate void CostSyncDelegate(float cost);

    public event CostSyncDelegate OnCostSynced;

    [SyncVar(hook = "CostHook")] [SerializeField]
    private float cost;

    public float Cost
    {
        get { return this.cost; }
        set { this.Networkcost = value; }
    }

    /// <summary>
    /// This will be called on the client if they receive the cost.
    /// </summary>
    private void CostHook(float cost)
    {
		this.Networkcost = cost;

		if (this.OnCostSynced != null)
		{
			this.OnCostSynced(cost);
		}
	}

    #endregion

    #region CooldownLeft

    public delegate void CooldownLeftSyncDelegate(int cooldownLeft);

    public event CooldownLeftSyncDelegate OnCooldownLeftSynced;

	[SyncVar(hook = "CooldownLeftHook")] [SerializeField]
    private int cooldownLeft;

    public int CooldownLeft
    {
        get { return this.cooldownLeft; }
        set { this.NetworkcooldownLeft = value; }
    }
    
    /// <summary>   
    /// This will be called on the client if they receive the cooldownLeft.
    /// </summary>
    private void CooldownLeftHook(int cooldownLeft)
    {
		this.NetworkcooldownLeft = cooldownLeft;

		if (this.OnCooldownLeftSynced != null)
		{
			this.OnCooldownLeftSynced(cooldownLeft);
		}
    }

    #endregion

    #region PerformFinished

    public delegate void PerformFinishedSyncDelegate(bool performFinished);

    public event PerformFinishedSyncDelegate OnPerformFinishedSynced;

    [SyncVar(hook = "PerformFinishedHook")] [SerializeField]
    private bool performFinished;

    public bool PerformFinished
    {
        get { return this.performFinished; }
        set { this.NetworkperformFinished = value; }
    }

    /// <summary>   
    /// This will be called on the client if they receive the performFinished.
    /// </summary>
    private void PerformFinishedHook(bool performFinished)
    {
        this.NetworkperformFinished = performFinished;

        if (this.OnPerformFinishedSynced != null)
        {
            this.OnPerformFinishedSynced(performFinished);
        }
    }

    #endregion

    /// <summary>
    /// Every region above follows the same pattern: an event, a hooked SyncVar, a property writing
    /// through the Network setter, and the hook.
    /// </summary>
    public override void OnStartClient()
    {
        base.OnStartClient();

        // UNet does not call hooks for the state that arrives with the spawn. Each hook is called
        // here to store and report the initial values. Listeners that subscribe after this point
        // get only later changes.
        this.CasterHook(this.casterGO);
        this.DisabledHook(this.disabled);
        this.CostHook(this.cost);
        this.CooldownLeftHook(this.cooldownLeft);
		this.PerformFinishedHook(this.performFinished);
	}

    // The SyncVar setters UNet's weaver writes. They only store the value: the hooks call them.
    public GameObject NetworkcasterGO { get { return this.casterGO; } set { this.casterGO = value; } }
    public bool Networkdisabled { get { return this.disabled; } set { this.disabled = value; } }
    public float Networkcost { get { return this.cost; } set { this.cost = value; } }
    public int NetworkcooldownLeft { get { return this.cooldownLeft; } set { this.cooldownLeft = value; } }
    public bool NetworkperformFinished { get { return this.performFinished; } set { this.performFinished = value; } }
}
