using UnityEngine;

public class SurrenderButtonController : BaseBehaviour
{
    /// <summary>
    /// Sends the surrender command to the server through the local player.
    /// </summary>
    public void OnClick()
    {
        PlayerOnline.Instance.CallCmdSurrender();
    }
}
