/*
 * Single-instance dialog that sets its tip text and then shows itself with BaseDialog's animated
 * scaling; a later duplicate destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipDialogController : BaseDialog
{
    [SerializeField] private Text tipText;

    public static TipDialogController Instance { get; private set; }

    public string Text
    {
        get { return tipText.text; }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void Show(string tip)
    {
        tipText.text = tip;
        Show();
    }
}
