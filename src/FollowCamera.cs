/*
 * Every frame it moves this object to the main camera's position and skips any frame with no main
 * camera.
 */
using UnityEngine;

public class FollowCamera : BaseBehaviour
{
	protected virtual void Update()
	{
		if (Camera.main != null)
		{
			transform.position = Camera.main.transform.position;
		}
	}
}
