using UnityEngine;

public class DebugUtils
{
	public static BuildType CurrentBuildType
	{
		get
		{
			return BuildType.ONLINE;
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

	public static bool unlimitedMode = false;

	public enum BuildType
	{
		OFFLINE,
		LAN,
		ONLINE
	}
}
