/*
 * Tracks which player GameObject owns this networked object. The synced owner reaches PlayerGO
 * through the SyncVar hook, and through OnStartClient for the initial value. PlayerGO checks for
 * PlayerOnline, then raises OnOwnerChanged.
 */
using UnityEngine;
using UnityEngine.Networking;

public class OwnedNetworkBehaviour : BaseNetworkBehaviour
{
	public delegate void OwnerChangeHandler();
	public event OwnerChangeHandler OnOwnerChanged;

	public GameObject PlayerGO
	{
		get
		{
			return ownerGO;
		}
		set
		{
			if (value != null && value.GetComponent<PlayerOnline>() == null)
			{
				// A null owner is allowed and clears ownership; any other object without
				// PlayerOnline is rejected.
				throw new System.Exception(name + " owner must have PlayerOnline script attached");
			}

			ownerGO = value;

			if (OnOwnerChanged != null)
			{
				OnOwnerChanged();
			}
		}
	}


	public PlayerOnline OwnerPlayer
	{
		get
		{
			if (ownerGO == null)
			{
				return null;
			}

			return ownerGO.GetComponent<PlayerOnline>();
		}
		set
		{
			if (value == null)
			{
				PlayerGO = null;
			}
			else
			{
				PlayerGO = value.gameObject;
			}
		}
	}

	public bool IsOwnedByLocalPlayer
	{
		get
		{
			// This is also true when there is no owner and no local player instance.
			return OwnerPlayer == PlayerOnline.Instance;
		}
	}

	[SyncVar(hook = "OnOwnerSet")]
	
	private GameObject ownerGO;

	public override void OnStartClient()
	{
		base.OnStartClient();
		OnOwnerSet(ownerGO);
	}

	private void OnOwnerSet(GameObject owner)
	{
		PlayerGO = owner;
	}
}
