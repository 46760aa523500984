// Stand-in for the leaderboard service's LeaderboardManager (outside library). There is no sign-in
// service here, so no player is ever signed in and ShowLeaderboardUI only logs what it would do.
using UnityEngine;

public class LeaderboardManager
{
    private static LeaderboardManager _instance;

    public static LeaderboardManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new LeaderboardManager();
            return _instance;
        }
    }

    public void ShowLeaderboardUI()
    {
        Debug.Log("LeaderboardManager > cannot show the leaderboard UI: no player is signed in");
    }
}
