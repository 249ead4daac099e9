/*
 * Singleton that holds the chosen game mode as QueueId and maps it to a queue name. Its play
 * button either opens the team setup section or enqueues directly through MatchmakerClient,
 * depending on the mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySectionController : BaseBehaviour
{
    [SerializeField] private SetupSectionController setupSection;
    [SerializeField] private GameObject gameModeSelection;
    [SerializeField] private Button confirmButton;

    public static PlaySectionController Instance { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        // Defaults to mode 1, the "normal" queue.
        QueueId = 1;
    }

    public int QueueId { get; set; }
    public string QueueName
    {
        get
        {
            // Ids outside 0 to 3 fall back to "normal".
            switch (QueueId)
            {
                case 0:
                    return "solo_skeletons";
                case 1:
                    return "normal";
                case 2:
                    return "ranked";
                case 3:
                    return "solo_bots";
                default:
                    return "normal";
            }
        }
    }

    /// <summary>
    /// "normal" and "solo_bots" go through team setup first, where the setup controller enqueues.
    /// The other modes enqueue right away.
    /// </summary>
    public void OnClick()
    {
        if (NeedsMoreSetup)
        {
            ShowSetupSection();
        }
        else
        {
            MatchmakerClient.Instance.Enqueue(QueueName);
        }
    }

    private void ShowSetupSection()
    {
        gameModeSelection.SetActive(false);
        setupSection.Show(QueueName);
    }

    private bool NeedsMoreSetup { get { return QueueName == "normal" || QueueName == "solo_bots"; } }

    protected virtual void Update()
    {
        // When the mode needs setup, the button stays usable even during reconnection, because it
        // only opens the setup section.
        confirmButton.interactable = NeedsMoreSetup || !MatchmakerClient.Instance.IsReconnecting;
    }
}
