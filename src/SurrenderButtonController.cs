using UnityEngine;

public class SurrenderButtonController : BaseBehaviour
{
    /// <summary>
    /// Tells the end-game dialog, then sends the surrender command to the server through the local
    /// player.
    /// </summary>
    public void OnClick()
    {
        EndGameDialogController.Instance.Surrendered = true;
        PlayerOnline.Instance.CallCmdSurrender();
    }
}
