using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class LevelSelectionTest : GameTest
{
	[Fact]
	public void PageShowsLevelsBestTimesStarsAndLocks()
	{
		PlayerPrefs.SetInt("timeForLevel1", 45);
		PlayerPrefs.SetInt("timeForLevel2", 150);
		PlayerPrefs.SetInt("timeForLevel4", 300);
		PlayerPrefs.SetInt("reachedLevel", 3);
		PlayerPrefs.SetInt("maxLevel", 20);
		StartGame();

		// 45 seconds shows as 00:45 with five stars, 150 seconds as 02:30 with three; level 3 has
		// no stored time and shows 20:00 with no stars. Level 4 is above reachedLevel 3, so it is
		// locked even though it has a time.
		Assert.Equal("  Slot1: 1 00:45 *****", Line("Slot1"));
		Assert.Equal("  Slot2: 2 02:30 ***--", Line("Slot2"));
		Assert.Equal("  Slot3: 3 20:00 -----", Line("Slot3"));
		Assert.Equal("  Slot4: 4 05:00 *---- (locked)", Line("Slot4"));
		// Session.Run is called directly because Run asserts an empty reply, and a locked slot
		// replies with a message.
		Assert.Equal("Slot4 is locked" + System.Environment.NewLine, Session.Run("click Slot4"));

		// The last page: levels 17 to 20, the slots past maxLevel hidden; slot 4 holds a level with no time.
		Run("click Forward");
		Assert.Equal("  Slot4: 20 20:00 ----- (locked)", Line("Slot4"));
		Assert.Null(Line("Slot5"));
		Assert.Null(Line("Slot16"));

		// Paging back from the last page returns to the first page of levels 1 to 16.
		Run("click Back");
		Assert.Equal("  Slot4: 4 05:00 *---- (locked)", Line("Slot4"));
	}

	[Fact]
	public void OpensOnTheReachedLevelsPageAndPagesOneAtATime()
	{
		PlayerPrefs.SetInt("reachedLevel", 17);
		PlayerPrefs.SetInt("maxLevel", 32);
		StartGame();

		// With reachedLevel 17 the first shown page is levels 17 to 32, sixteen per page; as
		// maxLevel is 32 this is the last page, so only Back is shown.
		Assert.StartsWith("  Slot1: 17 ", Line("Slot1"));
		Assert.StartsWith("  Slot16: 32 ", Line("Slot16"));
		Assert.NotNull(Line("Back"));
		Assert.Null(Line("Forward"));

		Run("click Back");
		Assert.StartsWith("  Slot1: 1 ", Line("Slot1"));
		Assert.Null(Line("Back"));
		Assert.NotNull(Line("Forward"));

		Run("click Forward");
		Assert.StartsWith("  Slot1: 17 ", Line("Slot1"));
	}

	[Fact]
	public void PressingAnUnlockedLevelStartsThatLevel()
	{
		PlayerPrefs.SetInt("reachedLevel", 17);
		StartGame();
		// Seven seconds give the level time to load and spawn its shapes before the screen is
		// read.
		Run("click Slot1", "wait 7");

		Assert.Equal(17, PlayerPrefs.GetInt("level", 0));
		string screen = Session.Screen();
		Assert.StartsWith("level 17, glass Glass16", screen);
		Assert.Contains("Kugel_BLACK 6", screen);
		Assert.Contains("Kugel_RED 14", screen);
		Assert.Contains(Host.objects, g => g.name == "Glass16(Clone)");
	}

	[Fact]
	public void LeaderboardGetsTheSumOfBestTimesOncePerScreenAfterSignIn()
	{
		PlayerPrefs.SetInt("timeForLevel1", 5);
		PlayerPrefs.SetInt("timeForLevel2", 150);
		// Lines picks out the printed lines with this prefix; a prefix with nothing after it means
		// the board was shown with no score reported.
		string board = "leaderboard LEADERBOARD_ID_PLACEHOLDER: ";

		// Started straight in a level, before the selection has signed in: the win reports nothing.
		Session.Start();
		Load(1);
		Run("wait 6.5");
		Clear("Fuenfeck", 3);
		Run("wait 2.6");
		// The win marks the score as handled, yet no score line is printed, so the only matching
		// line is the one from the direct call below.
		Assert.True(Game.leaderBoardSaved);
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
		Assert.Equal(new[] { board }, Lines(board));

		// 5 + 150 + 218 * 1200 seconds, in milliseconds; the second press reports nothing more.
		Run("click WinBack", "wait 0.1", "click Leaderboard", "click Leaderboard");
		Assert.Equal(new[] { board, board + "261755000", board + "261755000" }, Lines(board));

		// Signed in, the next win reports once, and the new selection once more.
		Run("click Slot1", "wait 6.5");
		Clear("Fuenfeck", 3);
		Run("wait 2.6", "click WinBack", "wait 0.1", "click Leaderboard");
		// Index 3 is the fourth board line: the win and the new selection each added one report to
		// the two from before.
		Assert.Equal(board + "261755000, 261755000, 261755000", Lines(board)[3]);
	}

	[Fact]
	public void SoundChoiceIsAppliedAtStartAndStoredWhenFlipped()
	{
		StartGame();
		Assert.Equal("  Sound: on", Line("Sound"));
		Assert.False(AudioListener.pause);

		Run("click Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("SoundOn", 1));
		Assert.True(AudioListener.pause);
		// Turning sound off both pauses the listener and drops its volume to 0.
		Assert.Equal(0, AudioListener.volume);

		// A new selection screen applies the stored choice to its own toggle.
		Run("click Slot1", "wait 0.1", "key escape", "click Exit", "wait 0.1");
		Assert.Equal("  Sound: off", Line("Sound"));

		Run("click Sound");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundOn", 0));
		Assert.False(AudioListener.pause);
		Assert.Equal(1, AudioListener.volume);
	}

	[Fact]
	public void BackKeyClosesTheMultiplayerMenuElseQuits()
	{
		StartGame();
		Run("click Multiplayer");
		Assert.Contains("[MultiplayerMenu]", Session.Screen());

		Run("key escape");
		Assert.DoesNotContain("[MultiplayerMenu]", Session.Screen());
		Assert.False(Host.quit);

		Run("key escape");
		Assert.True(Host.quit);

		// A scene without a tagged multiplayer object still sets up its page, and back quits.
		Host.Reset();
		Session.Start();
		Host.Frame(Session.FrameLength);
		Find<MultiplayerSystem>("MultiplayerSystem").gameObject.tag = "Untagged";
		Host.Frame(Session.FrameLength);
		Assert.StartsWith("  Slot1: 1 ", Line("Slot1"));
		Run("key escape");
		Assert.True(Host.quit);
	}

	/// <summary>
	/// Splits everything written to the console so far and keeps the lines beginning with start.
	/// </summary>
	string[] Lines(string start)
	{
		return output.ToString().Split(System.Environment.NewLine).Where(l => l.StartsWith(start)).ToArray();
	}
}
