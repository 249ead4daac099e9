/*
 * Single-instance coordinator of drag input. It holds one drag source and the current target and
 * tells the source about each target change. On resolution it calls OnDragResolution, then
 * OnSelfDrag if the drop landed on the source itself, then PerformAction only if the target is
 * valid.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Controller : BaseBehaviour {
    [SerializeField]
    bool showDebug;

    ControllableBehaviour dragSource;
    GameObject dragTarget;
    static Controller instance;

    public bool ShowDebug { get { return showDebug; } }
    public static Controller Instance { get { return instance; } }
    public GameObject DragTarget { get { return dragTarget; } }
    public ControllableBehaviour DragSource { get { return dragSource; } }

    protected override void OnAwake() {
        // A second Controller destroys its own game object, so Instance keeps the first one.
        if (instance != null) {
            Destroy(gameObject);
        } else {
            instance = this;
        }
    }

    void AddDragSource(ControllableBehaviour node) {
        Log("Trying to add source " + node);
        // A node that is already selected is rejected, so IsSelected is never set to true twice.
        if (node.CanBeDragged && !node.IsSelected) {
            Log("SUCCESS");
            dragSource = node;
            node.IsSelected = true;
        } else {
            Log("NOT VALID " + node.CanBeDragged + " " + node.IsSelected);
        }
    }

    public void ClearDragSources() {
        if (dragSource == null) {
            return;
        }

        dragSource.IsSelected = false;
        dragSource = null;
        Log("CLEARING DRAG SOURCES");
    }

    public void SetDragSource(ControllableBehaviour node) {
        // Clearing first deselects the previous source before the new one is selected.
        ClearDragSources();
        AddDragSource(node);
    }

    public void ResolveDrag() {
        Log("RESOLVING DRAG");
        if (dragSource == null || dragTarget == null) {
            return;
        }

        dragSource.OnDragResolution(dragTarget);
        if (dragSource.gameObject == dragTarget) {
            dragSource.OnSelfDrag();
        }

        if (dragSource.IsTargetValid(dragTarget)) {
            Log(dragSource + " IS VALID SOURCE!");
            dragSource.PerformAction(dragTarget);
        } else {
            Log(dragSource + " IS INVALID SOURCE");
        }
    }

    public void SetDragTarget(GameObject target) {
        Log("SETTING DRAG TARGET TO " + target);
        if (dragSource != null) {
            // The source is notified before dragTarget changes, so it receives both the old and
            // the new target.
            dragSource.OnTargetChanged(dragTarget, target);
        }
        dragTarget = target;
    }

    protected virtual void Update() {
        // Drops a source that can no longer be dragged, for example a character that can no longer
        // act.
        if (dragSource != null && !dragSource.CanBeDragged) {
            ClearDragSources();
        }
    }

    void Log(string message) {
        if (showDebug) {
            Debug.Log(message);
        }
    }
}
