/*
 * Scales a dialog between zero and full size. Show and Hide only set a flag, and Update eases
 * localScale toward the matching target each frame, so only ShowImmediately makes the change
 * instant.
 */
using UnityEngine;

public class BaseDialog : BaseBehaviour
{
    private bool active;

    private bool Active
    {
        get { return active; }
        set { active = value; }
    }

    public bool IsShown
    {
        get { return active; }
    }

    public void Show()
    {
        Active = true;
    }

    public void ShowImmediately()
    {
        Show();
        transform.localScale = Vector2.one;
    }

    public void Hide()
    {
        Active = false;
    }

    public void HideIfFullyShown()
    {
        // Does nothing while the dialog is still growing in, because both axes must first pass
        // 0.95.
        if (transform.localScale.x > 0.95f && transform.localScale.y > 0.95f)
            Active = false;
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        transform.localScale = Vector2.zero;
    }

    protected virtual void Update()
    {
        var targetScale = active ? Vector3.one : Vector3.zero;
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, Time.deltaTime * 10);
    }
}
