/*
 * A pointer down or OnClick sets this object as the target and resolves the drag at once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnClickTargetableBehaviour : BaseBehaviour, IPointerDownHandler
{
	public void OnClick()
	{
		Controller.Instance.SetDragTarget(gameObject);
		Controller.Instance.ResolveDrag();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		OnClick();
	}
}
