using UnityEngine;

public class DebugUtils
{
	// Set by the start from its settings.
	public static BuildType buildType = BuildType.ONLINE;

	public static BuildType CurrentBuildType
	{
		get
		{
			return buildType;
		}
	}

	public static bool IsBeta
	{
		get
		{
			return false;
		}
	}

	public static string lanAddress = "192.168.0.14";

	// The backend API of an OFFLINE build, on this machine; the start sets its port.
	public static string offlineApiAddress = "http://127.0.0.1:8080/";

	public static bool unlimitedMode = false;

	public enum BuildType
	{
		OFFLINE,
		LAN,
		ONLINE
	}
}
