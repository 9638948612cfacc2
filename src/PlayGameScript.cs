using UnityEngine;

/// <summary>
/// The platform's game services: only the leaderboard is used.
/// </summary>
public class PlayGameScript
{
    public static void ShowLeaderboardsUI()
    {
        Social.ShowLeaderboardUI();
    }
}
