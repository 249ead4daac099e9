/*
 * Ranked tier colours and advance thresholds. Tiers 0 to 4 have their own values, and any other
 * tier, HighestTier 5 included, gets the default colour.
 */
using UnityEngine;

public static class RankedUtils
{
	public static Color TierColor(int tier)
	{
		switch (tier)
		{
			case 0:
				return new Color(231 / 255f, 173 / 255f, 57 / 255f);
			case 1:
				return new Color(203 / 255f, 202 / 255f, 203 / 255f);
			case 2:
				return new Color(255 / 255f, 200 / 255f, 41 / 255f);
			case 3:
				return new Color(184 / 255f, 182 / 255f, 181 / 255f);
			case 4:
				return new Color(71 / 255f, 226 / 255f, 253 / 255f);
			default:
				return new Color(203 / 255f, 51 / 255f, 154 / 255f);
		}
	}

	public static int HighestTier
	{
		get
		{
			return 5;
		}
	}

	/// <summary>
	/// Returns 200 for tier 0 and 300 for tiers 1 to 4. Any other tier, including 5, gets 0.
	/// </summary>
	public static int TierAdvanceRequirement(int tier)
	{
		switch (tier)
		{
			case 0:
				return 200;
			case 1:
			case 2:
			case 3:
			case 4:
				return 300;
			default:
				return 0;
		}
	}
}
