using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The networked player object: its name, its resources for the turn and whether the turn is its
/// own. Instance is the local player. The Call methods send the commands the UI issues.
/// </summary>
public class PlayerOnline : BaseNetworkBehaviour
{
    private static PlayerOnline instance;
    public static PlayerOnline Instance { get { return instance; } }

    [SyncVar]
    private string playerName;
    [SyncVar]
    private float resources;
    [SyncVar]
    private bool isMyTurn;

    public string Name
    {
        get { return playerName; }
        set { NetworkplayerName = value; }
    }

    public float Resources
    {
        get { return resources; }
        set { Networkresources = value; }
    }

    public bool IsMyTurn
    {
        get { return isMyTurn; }
        set { NetworkisMyTurn = value; }
    }

    /// <summary>
    /// Server only: the player's backend session, for reporting the match's result; none for bots.
    /// </summary>
    public string SessionToken { get; set; }

    public override void OnStartLocalPlayer()
    {
        base.OnStartLocalPlayer();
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

    // The setters and senders UNet's weaver writes for the SyncVars and commands above.
    public string NetworkplayerName { get { return playerName; } set { playerName = value; } }
    public float Networkresources { get { return resources; } set { resources = value; } }
    public bool NetworkisMyTurn { get { return isMyTurn; } set { isMyTurn = value; } }

    public void CallCmdEndTurn() { CmdEndTurn(); }
    public void CallCmdSurrender() { CmdSurrender(); }
    public void CallCmdSelectCharacterRanked(int id) { CmdSelectCharacterRanked(id); }
    public void CallCmdBanCharacterRanked(int id) { CmdBanCharacterRanked(id); }

    /// <summary>
    /// Only the player whose turn it is can end it.
    /// </summary>
    [Command]
    private void CmdEndTurn()
    {
        if (IsMyTurn)
        {
            TurnHandler.Instance.EndTurn();
        }
    }

    [Command]
    private void CmdSurrender()
    {
        Board.Instance.Surrender(this);
    }

    [Command]
    private void CmdSelectCharacterRanked(int id)
    {
        Board.Instance.PickRanked(this, id);
    }

    [Command]
    private void CmdBanCharacterRanked(int id)
    {
        Board.Instance.BanRanked(this, id);
    }
}
