/*
 * Fixed key names; TeamMember(3) returns "team_member_3".
 */
using UnityEngine;

public static class PlayerPrefsKeys
{
	public const string SESSION_TOKEN = "session_token";

	public static string TeamMember(int id)
	{
		return "team_member_" + id;
	}
}
