/*
 * Base for anything the Controller can drag. Subclasses decide whether a drag may start, which
 * targets are valid and what happens when the drag resolves. Each assignment to IsSelected calls
 * OnSelected, even when the value does not change.
 */
using UnityEngine;

public abstract class ControllableBehaviour : BaseBehaviour {

    private bool isSelected = false;

    public bool IsSelected {
        get { return isSelected; }
        set { isSelected = value; OnSelected(isSelected); }
    }

    public abstract bool CanBeDragged { get; }

    protected ControllableBehaviour() { }

    public abstract void PerformAction(GameObject target);

    public abstract bool IsTargetValid(GameObject target);

    protected virtual void OnSelected(bool selected) { }

    public virtual void OnSelfDrag() { }

    public virtual void OnTargetChanged(GameObject oldTarget, GameObject newTarget) { }

    public virtual void OnDragResolution(GameObject target) { }
}
