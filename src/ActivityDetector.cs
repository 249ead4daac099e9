/*
 * Logs a line as each BaseBehaviour lifecycle hook runs, after calling the base hook, so the order
 * of awake, enable, start and disable can be traced in the console.
 */
using UnityEngine;

public class ActivityDetector : BaseBehaviour
{
	protected override void OnAwake()
	{
		base.OnAwake();
		Debug.Log("AWAKE");
	}

	protected override void OnEnabled()
	{
		base.OnEnabled();
		Debug.Log("ENABLED");
	}

	protected override void OnStart()
	{
		base.OnStart();
		Debug.Log("START");
	}

	protected override void OnWillDisable()
	{
		base.OnWillDisable();
		Debug.Log("DISABLED");
	}
}
