// Stands in for Google Play Games services of the Android Native plugin (GooglePlayConnection, GooglePlayManager): sign-in is not rebuilt;
// unlocked achievements and the best score of each leaderboard are kept and printed.
using System;
using System.Collections.Generic;

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public void Connect()
	{
		Console.WriteLine("[GooglePlayConnection] Connect: signed in");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	List<string> _unlocked = new List<string>();
	Dictionary<string, long> _best = new Dictionary<string, long>();

	public void UnlockAchievementById(string achievementId)
	{
		if (!_unlocked.Contains(achievementId))
			_unlocked.Add(achievementId);
		Console.WriteLine("[GooglePlayManager] achievement " + achievementId + " unlocked (" + _unlocked.Count + " unlocked)");
	}

	public void SubmitScoreById(string leaderboardId, long score)
	{
		long best;
		if (!_best.TryGetValue(leaderboardId, out best) || score > best)
			_best[leaderboardId] = best = score;
		Console.WriteLine("[GooglePlayManager] score " + score + " posted to " + leaderboardId + " (best " + best + ")");
	}

	public void ShowAchievementsUI()
	{
		Console.WriteLine("[GooglePlayManager] ShowAchievementsUI: " + string.Join(", ", _unlocked));
	}

	public void ShowLeaderBoardById(string leaderboardId)
	{
		long best;
		_best.TryGetValue(leaderboardId, out best);
		Console.WriteLine("[GooglePlayManager] ShowLeaderBoard " + leaderboardId + ": best " + best);
	}
}
