using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using DurationType = TurnBasedObject.DurationType;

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

    [SerializeField]
    private float turnLength = 60;
    [SerializeField]
    private float resourcesPerTurn = 100;

    // Server only: whose turn it is, and what happens when the clock runs out (the ranked draft
    // runs its own turns on the same clock).
    private PlayerOnline currentPlayer;
    private System.Action onTimeUp;

    public int Turn { get { return turn; } }

    public float TimeLeft { get { return timeLeft; } }

    public PlayerOnline CurrentPlayer { get { return currentPlayer; } }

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

    protected virtual void Update()
    {
        if (!isServer || onTimeUp == null)
        {
            return;
        }
        timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
        if (timeLeft <= 0)
        {
            onTimeUp();
        }
    }

    /// <summary>
    /// Starts the match's turns from turn 0, with the given player to move.
    /// </summary>
    [Server]
    public void StartTurns(PlayerOnline firstPlayer)
    {
        turn = -1;
        BeginTurn(firstPlayer);
    }

    /// <summary>
    /// Passes the turn to the other player. Does nothing before the turns start or after they stop.
    /// </summary>
    [Server]
    public void EndTurn()
    {
        if (currentPlayer == null)
        {
            return;
        }
        CountDownDurations(currentPlayer, DurationType.END_CASTER, DurationType.END_TARGET);
        BeginTurn(GetComponent<Board>().Other(currentPlayer));
    }

    /// <summary>
    /// Sets the clock to a full turn; when it runs out, onTimeUp is called.
    /// </summary>
    [Server]
    public void StartClock(System.Action onTimeUp)
    {
        timeLeft = turnLength;
        this.onTimeUp = onTimeUp;
    }

    /// <summary>
    /// Stops the turns and the clock; nobody's turn any more.
    /// </summary>
    [Server]
    public void StopTurns()
    {
        currentPlayer = null;
        onTimeUp = null;
    }

    private void BeginTurn(PlayerOnline player)
    {
        Board board = GetComponent<Board>();
        currentPlayer = player;
        turn++;
        board.Other(player).IsMyTurn = false;
        player.IsMyTurn = true;
        player.Resources = resourcesPerTurn;
        foreach (CharacterData character in board.CharactersOf(player))
        {
            foreach (Skill skill in character.Skills)
            {
                if (skill != null)
                {
                    skill.CooldownLeft--;
                }
            }
        }
        CountDownDurations(player, DurationType.START_CASTER, DurationType.START_TARGET);
        StartClock(EndTurn);
    }

    /// <summary>
    /// Counts down every object whose caster (or, for an effect, whose target) the player owns, once,
    /// if the turn boundary is one of its DurationDecrementEvents.
    /// </summary>
    private static void CountDownDurations(PlayerOnline player, DurationType casterEvent, DurationType targetEvent)
    {
        var objects = new List<TurnBasedObject>();
        foreach (NetworkIdentity identity in NetworkServer.objects)
        {
            objects.AddRange(identity.GetComponents<TurnBasedObject>());
        }
        foreach (TurnBasedObject tbo in objects)
        {
            HashSet<DurationType> events = tbo.DurationDecrementEvents;
            Effect effect = tbo as Effect;
            if (events.Contains(casterEvent) && tbo.Caster != null && tbo.Caster.OwnerPlayer == player
                || events.Contains(targetEvent) && effect != null && effect.Target != null && effect.Target.OwnerPlayer == player)
            {
                tbo.DecrementDuration();
            }
        }
    }
}
