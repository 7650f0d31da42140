// Stand-in for the Google Play Games plugin: signing in succeeds for the local player, and the
// leaderboards are kept in memory. No server is reached.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		static PlayGamesPlatform instance;

		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		/// <summary>Makes this platform the one that Social hands its calls to.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static void Reset()
		{
			instance = null;
			DebugLogEnabled = false;
		}

		public ILocalUser localUser { get { return user; } }

		/// <summary>Keeps the score under its board; refused while nobody is signed in.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
			{
				if (!scores.ContainsKey(board)) scores[board] = new List<long>();
				scores[board].Add(score);
			}
			callback(user.authenticated);
		}

		/// <summary>Prints the scores kept for the board.</summary>
		public void ShowLeaderboardUI(string board)
		{
			List<long> kept;
			scores.TryGetValue(board, out kept);
			Console.WriteLine("leaderboard " + board + ": " + string.Join(", ", kept ?? new List<long>()));
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}
	}
}
