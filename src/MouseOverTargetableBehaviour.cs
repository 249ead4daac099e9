/*
 * Marks this object as the drag target while the pointer is over it and clears the target on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseOverTargetableBehaviour : BaseBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	public void OnPointerEnter(PointerEventData eventData)
	{
		Controller.Instance.SetDragTarget(gameObject);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Controller.Instance.SetDragTarget(null);
	}
}
