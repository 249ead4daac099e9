/*
 * One tab header with an active and an inactive look. Either object may be unassigned and is then
 * skipped.
 */
using UnityEngine;

public class TabController : BaseBehaviour
{
	[SerializeField]
	private GameObject active;
	[SerializeField]
	private GameObject inactive;

	public void SetEnabled(bool enabled)
	{
		if(active != null)
		{
			active.SetActive(enabled);
		}
		if(inactive != null)
		{
			inactive.SetActive(!enabled);
		}
	}
}
