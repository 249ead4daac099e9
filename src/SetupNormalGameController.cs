/*
 * Team selection screen for setup-based modes. On confirm, after the base class has saved the
 * team, it enqueues into the queue chosen in PlaySectionController.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupNormalGameController : BaseCharacterSelectionController
{
    [SerializeField] private Button confirmButton;

    /// <summary>
    /// Confirming is blocked while the matchmaker is reconnecting.
    /// </summary>
    protected virtual void Update()
    {
        confirmButton.interactable = !MatchmakerClient.Instance.IsReconnecting;
    }

    protected override void OnConfirmImpl()
    {
        MatchmakerClient.Instance.Enqueue(PlaySectionController.Instance.QueueName);
    }
}
