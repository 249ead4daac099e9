/*
 * Spins the object by speed degrees per second on each axis, scaled by the frame time.
 */
using UnityEngine;

public class Rotate : BaseBehaviour
{
	[SerializeField]
	private Vector3 speed;


	protected virtual void Update()
	{
		transform.Rotate(speed * Time.deltaTime);
	}
}
