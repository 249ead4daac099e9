/*
 * Pause toggles the global time scale: 1 becomes 0, which freezes scaled time, and 0 becomes 1
 * again.
 */
using UnityEngine;

public class ApplicationControl : BaseBehaviour
{
	public void Pause()
	{
		Time.timeScale = (1f - Time.timeScale);
	}
}
