/*
 * Holds the leaderboard identifier string as a compile-time constant.
 */
using UnityEngine;

public static class GPGSIds {
	public const string leaderboard_stars_lvl = "LEADERBOARD_ID_PLACEHOLDER";
}
