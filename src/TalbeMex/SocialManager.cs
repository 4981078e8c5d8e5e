// Google Play Games: sign-in, the platform achievements (by index 0..10) and the score leaderboard.
namespace TalbeMex
{
	public class SocialManager
	{
		/// <summary>
		/// Created lazily on first use as a plain object; it holds no state besides the leaderboard
		/// ID.
		/// </summary>
		private static SocialManager _instance;
		public static SocialManager Instance {
			get {
				if (_instance == null)
					_instance = new SocialManager();
				return _instance;
			}
		}

		const string LEADERBOARD_ID = "leaderboard_score";

		public void SocialInit()
		{
			// Starts the plugin's connection; the other calls go through GooglePlayManager.
			GooglePlayConnection.Instance.Connect();
		}

		public void OpenAchievements()
		{
			GooglePlayManager.Instance.ShowAchievementsUI();
		}

		public void OpenLeaderBoard()
		{
			GooglePlayManager.Instance.ShowLeaderBoardById(LEADERBOARD_ID);
		}

		public void AchievementProgress(int index)
		{
			// The index is appended to the prefix, so 3 unlocks the ID achievement_3.
			GooglePlayManager.Instance.UnlockAchievementById("achievement_" + index);
		}

		public void LeaderboardProgress(int score)
		{
			// Submits to the same leaderboard that OpenLeaderBoard shows.
			GooglePlayManager.Instance.SubmitScoreById(LEADERBOARD_ID, score);
		}
	}
}
