/*
 * Pointer down makes this the drag source unless a source is already set. Pointer up resolves the
 * drag and then clears the sources.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class MouseOverControllableBehaviour : ControllableBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public virtual void OnPointerDown(PointerEventData eventData)
	{
		// A drag that is already in progress keeps its first source.
		if (Controller.Instance.DragSource != null)
		{
			return;
		}
		Controller.Instance.SetDragSource(this);
	}

	public virtual void OnPointerUp(PointerEventData eventData)
	{
		// Clearing after resolving lets the next pointer down pass the null check above and start
		// a new drag.
		Controller.Instance.ResolveDrag();
		Controller.Instance.ClearDragSources();
	}
}
