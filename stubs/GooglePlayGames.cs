// Stand-in of the Google Play Games plug-in: a sign-in that succeeds unless told to decline, and
// leaderboards that keep each board's best reported score. It prints what it is asked to do.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		/// <summary>
		/// Set by a test: the player declines the sign-in.
		/// </summary>
		internal static bool Decline;
		private static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public static bool DebugLogEnabled { get; set; }
		public static PlayGamesPlatform Instance { get; private set; }

		public bool authenticated { get; private set; }
		public ILocalUser localUser { get { return this; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			// The configuration is ignored here, while the plug-in builds its client from it.
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !Decline;
			Debug.Log(authenticated ? "[play games] signed in" : "[play games] sign-in declined");
			// The callback runs at once inside Authenticate, whereas the plug-in's sign-in
			// finishes later, after its own dialog.
			callback(authenticated);
		}

		public void SignOut()
		{
			authenticated = false;
			Debug.Log("[play games] signed out");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			long best;
			bestScores.TryGetValue(leaderboardId, out best);
			Debug.Log(string.Format("[play games] leaderboard {0} shown, best {1}", leaderboardId, best));
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			bestScores.TryGetValue(board, out best);
			bestScores[board] = Math.Max(best, score);
			Debug.Log(string.Format("[play games] score {0} reported to {1}", score, board));
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log(string.Format("[play games] achievement {0} at {1}%", achievementID, progress));
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[play games] achievements shown");
		}
	}
}
