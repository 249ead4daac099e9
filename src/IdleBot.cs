using System.Linq;
using UnityEngine;

/// <summary>
/// Requires a PlayerOnline component, which Unity adds when this is attached.
/// A bot that does nothing with its turns: on the server, a moment into each of them it ends the
/// turn, and in the ranked draft it bans or picks the first character it may.
/// </summary>
[RequireComponent(typeof(PlayerOnline))]
public class IdleBot : Bot {
    [SerializeField]
    private float delay = 1;

    private PlayerOnline player;
    private float waited;

    protected override void OnAwake() {
        base.OnAwake();
        player = GetComponent<PlayerOnline>();
    }

    protected virtual void Update() {
        if (!player.isServer || !player.IsMyTurn || Board.Instance == null) {
            waited = 0;
            return;
        }
        waited += Time.deltaTime;
        if (waited < delay) {
            return;
        }
        waited = 0;

        Board board = Board.Instance;
        if (!board.IsDrafting) {
            player.CallCmdEndTurn();
        } else if (board.IsBanPhase) {
            player.CallCmdBanCharacterRanked(board.RankedOptions(player).DefaultIfEmpty(-1).First());
        } else {
            player.CallCmdSelectCharacterRanked(board.RankedOptions(player).First());
        }
    }
}
