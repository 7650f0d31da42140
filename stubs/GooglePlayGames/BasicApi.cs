// Stand-in for the Google Play Games plugin's types that the project's own files implement or use.
using System;

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
	}

	public interface AppStateClient
	{
		void LoadState(int slot, OnStateLoadedListener listener);
		void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class TurnBasedMatch
	{
		public TurnBasedMatch(string matchId)
		{
			MatchId = matchId;
		}

		public string MatchId { get; private set; }
	}
}

namespace GooglePlayGames.OurUtils
{
	public static class Misc
	{
		public static T CheckNotNull<T>(T value)
		{
			if (value == null) throw new ArgumentNullException();
			return value;
		}
	}
}
