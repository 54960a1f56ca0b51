// A plain stand-in for the Google Play games sign-in service, which can't be had here: signing in
// always succeeds, and the achievements and scores are kept in memory for as long as the program runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SA.Pattern
{
	public enum GPConnectionState
	{
		STATE_DISCONNECTED,
		STATE_CONNECTED
	}

	public class GooglePlayConnection
	{
		public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;
		public static readonly GooglePlayConnection Instance = new GooglePlayConnection();

		public void Connect()
		{
			State = GPConnectionState.STATE_CONNECTED;
			Console.WriteLine("google play: signed in");
		}
	}

	public class GooglePlayManager
	{
		public static GooglePlayManager Instance = new GooglePlayManager();

		private readonly List<string> unlocked = new List<string>();
		private readonly Dictionary<string, int> increments = new Dictionary<string, int>();
		private readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public void UnlockAchievementById(string achievementId)
		{
			if (!unlocked.Contains(achievementId))
			{
				unlocked.Add(achievementId);
			}
		}

		public void IncrementAchievementById(string achievementId, int numsteps)
		{
			int steps;
			increments.TryGetValue(achievementId, out steps);
			increments[achievementId] = steps + numsteps;
		}

		public void SubmitScoreById(string leaderboardId, long score)
		{
			if (!scores.ContainsKey(leaderboardId))
			{
				scores[leaderboardId] = new List<long>();
			}
			scores[leaderboardId].Add(score);
		}

		// the leaderboard screen: the scores submitted to it
		public void ShowLeaderBoardById(string leaderboardId)
		{
			List<long> submitted;
			scores.TryGetValue(leaderboardId, out submitted);
			Console.WriteLine("leaderboard " + leaderboardId + ": " + (submitted == null ? "no scores" : string.Join(", ", submitted)));
		}

		// the achievements screen: what was unlocked, and the steps of what was incremented
		public void ShowAchievementsUI()
		{
			Console.WriteLine("achievements: unlocked " + string.Join(", ", unlocked) + "; incremented " + string.Join(", ", increments.Select(pair => pair.Key + " " + pair.Value)));
		}
	}
}
