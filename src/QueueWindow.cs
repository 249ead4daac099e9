/*
 * Singleton dialog that shows itself each frame while MatchmakerClient is in a queue and hides
 * otherwise. Its cancel button leaves the queue and is disabled during reconnection.
 */
using UnityEngine;
using UnityEngine.UI;

public class QueueWindow : BaseDialog
{
    [SerializeField] private Button cancelButton;

    public static QueueWindow Instance { get { return instance; } }

    private static QueueWindow instance;
    protected override void OnAwake()
    {
        base.OnAwake();

        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

	protected override void Update()
	{
        base.Update();
		if(MatchmakerClient.Instance.IsInQueue)
        {
            Show();
        }
        else
        {
            Hide();
        }

        cancelButton.interactable = !MatchmakerClient.Instance.IsReconnecting;
    }

	public void OnClick()
    {
        MatchmakerClient.Instance.Dequeue();
    }

}
