/*
 * Works out the matchmaker host from the build type by the same rules as MatchmakerClient, and
 * logs it with the port when the behaviour wakes; no connection is made here.
 */
using UnityEngine;
using System.Net.Sockets;
using SimpleJSON;

public class GSMatchmakerClient : BaseBehaviour
{
    private string myIP;
    private int port = 8888;

    private string host
    {
        get
        {
            switch (DebugUtils.CurrentBuildType)
            {
                case DebugUtils.BuildType.OFFLINE:
                    return "127.0.0.1";
                case DebugUtils.BuildType.LAN:
                    return DebugUtils.lanAddress;
                case DebugUtils.BuildType.ONLINE:
                default:
                    return "203.0.113.10";
            }
        }
    }

    protected override void OnAwake()
    {
        Debug.Log(host + " " + port);
    }
}
