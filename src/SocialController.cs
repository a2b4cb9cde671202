/*
 * Opens the leaderboard UI through Unity's Social API.
 */
using UnityEngine;

public static class SocialController
{
    public static void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }
}
