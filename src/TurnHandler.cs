using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Counts the match's turns and the time left in the current one. It lives on the Board; disabling
/// it stops the clock.
/// </summary>
public class TurnHandler : BaseNetworkBehaviour
{
    private static TurnHandler instance;
    public static TurnHandler Instance { get { return instance; } }

    // -1 until the first turn starts.
    [SyncVar]
    private int turn = -1;
    [SyncVar]
    private float timeLeft;

    public int Turn { get { return turn; } }

    public float TimeLeft { get { return timeLeft; } }

    protected override void OnAwake()
    {
        base.OnAwake();
        instance = this;
    }

    protected override void OnWillDestroy()
    {
        base.OnWillDestroy();
        if (instance == this)
        {
            instance = null;
        }
    }
}
