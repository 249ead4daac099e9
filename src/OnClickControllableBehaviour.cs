/*
 * Unlike the pointer-down variant, OnClick replaces any drag source already set.
 */
using UnityEngine;

public abstract class OnClickControllableBehaviour : ControllableBehaviour
{
	public void OnClick()
	{
		Controller.Instance.SetDragSource(this);
	}
}
