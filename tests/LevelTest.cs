using System;
using System.Linq;
using Example;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;

public class LevelTest : GameTest
{
	[Fact]
	public void LevelTableGivesEachLevelItsShapesGlassAndTarget()
	{
		Session.Start();
		// The picks, counts and flags of a row line up by position: for level 1, six Fuenfeck are
		// important and fourteen Kugel_RED are not, and a group of three clears.
		var levels = new[] {
			new { level = 0, picks = "Kugel_BLACK Quadrat_BLACK Dreieck_RED Kugel_RED", counts = "5 5 12 12", flags = "True True False False", glass = "Glass0", target = 5 },
			new { level = 1, picks = "Fuenfeck Kugel_RED", counts = "6 14", flags = "True False", glass = "Glass0", target = 3 },
			new { level = 56, picks = "Kugel_RED Fuenfeck Kugel_BLACK", counts = "6 20 6", flags = "True False True", glass = "Glass0", target = 3 },
			new { level = 111, picks = "Dreieck_RED Fuenfeck Kugel_BLACK", counts = "8 16 16", flags = "True False False", glass = "Glass0", target = 4 },
			new { level = 166, picks = "Kugel_BLACK Quadrat_BLACK Dreieck_RED Fuenfeck", counts = "5 5 12 12", flags = "True True False False", glass = "Glass0", target = 5 },
			new { level = 220, picks = "Kugel_BLACK Quadrat_BLACK Dreieck_RED Fuenfeck", counts = "5 5 12 12", flags = "True True False False", glass = "Glass54", target = 5 },
		};
		foreach (var expected in levels)
		{
			Load(expected.level);
			// The wait lets the loaded scene start, which is when the generator fills in its
			// fields for the level.
			Run("wait 0.1");
			levelGenerator generator = Game.GetComponent<levelGenerator>();
			Assert.Equal(expected.picks, string.Join(" ", generator.kugelnImSpiel.Select(k => k.tag)));
			Assert.Equal(expected.counts, string.Join(" ", generator.kugelAnzahl));
			Assert.Equal(expected.flags, string.Join(" ", generator.kugelIstWichtig));
			Assert.Equal(expected.glass, generator.glasImSpiel.name);
			Assert.Equal(expected.target, generator.kugelZielAnzahl);
			// The generator passes its target on to gameMaster, so both hold the same group size.
			Assert.Equal(expected.target, Game.kugelZielAnzahl);
		}
		Assert.Equal(220, PlayerPrefs.GetInt("maxLevel", 0));

		// A level with no case keeps the values the scene holds.
		Load(221);
		levelGenerator kept = Game.GetComponent<levelGenerator>();
		GameObject[] picks = kept.kugelnImSpiel;
		GameObject glass = kept.glasImSpiel;
		Run("wait 0.1");
		Assert.Same(picks, kept.kugelnImSpiel);
		Assert.Same(glass, kept.glasImSpiel);
		Assert.Equal(3, kept.kugelZielAnzahl);
	}

	[Fact]
	public void SpawningFillsTheGlassAndShowsARowPerImportantShape()
	{
		Session.Start();
		Load(56);
		Run("wait 7");

		Assert.Equal(6, InPlay("Kugel_RED"));
		Assert.Equal(20, InPlay("Fuenfeck"));
		Assert.Equal(6, InPlay("Kugel_BLACK"));
		// Only the important shapes enter kugelListe: 6 Kugel_RED plus 6 Kugel_BLACK make 12,
		// while the 20 Fuenfeck get no kugel component.
		Assert.Equal(12, Game.kugelListe.Count(k => k != null));
		Assert.All(Game.kugelListe.Where(k => k != null), k => Assert.Contains(k.tag, new[] { "Kugel_RED", "Kugel_BLACK" }));
		Assert.All(GameObject.FindGameObjectsWithTag("Fuenfeck"), g => Assert.Null(g.GetComponent<kugel>()));

		foreach (string tag in new[] { "Kugel_RED", "Kugel_BLACK" })
		{
			// The row icons share the shape's tag but lack a Collider2D, which is how they differ
			// from the six in play; each important tag shows three, one per shape of the target
			// group, on a single height.
			GameObject[] row = GameObject.FindGameObjectsWithTag(tag).Where(g => g.GetComponent<Collider2D>() == null).ToArray();
			Assert.Equal(3, row.Length);
			Assert.Single(row.Select(g => g.transform.position.y).Distinct());
			Assert.All(row, g => Assert.True(g.GetComponent<Rigidbody2D>() == null && g.GetComponent<kugel>() == null && g.GetComponent<KugelPosition>() == null));
		}

		Run("wait 9");
		// Nine seconds later two add-on objects exist in all, counted across the tags
		// Kugel_Addon_0 to Kugel_Addon_4.
		Assert.Equal(2, Enumerable.Range(0, 5).Sum(i => InPlay("Kugel_Addon_" + i)));

		// A later kind with no shapes does not win the level while the important ones still come.
		Load(221);
		// The counts are replaced before the scene starts, so the generator spawns with them: six
		// of the first kind and none of the second.
		Game.GetComponent<levelGenerator>().kugelAnzahl = new[] { 6, 0 };
		Run("wait 7");
		Assert.Equal(6, InPlay("Fuenfeck"));
		Assert.False(Game.win);
	}

	[Fact]
	public void AGroupOfTargetSizeClearsAndOneFewerStays()
	{
		Session.Start();
		Load(56);
		Run("wait 7");

		// Two Kugel_RED and a Kugel_BLACK in a row: only two share a tag, so nothing clears.
		Touch(Session.Shapes("Kugel_RED")[0], Session.Shapes("Kugel_RED")[1], Session.Shapes("Kugel_BLACK")[0]);
		Assert.Equal(6, InPlay("Kugel_RED"));
		Assert.Equal(6, InPlay("Kugel_BLACK"));
		Assert.DoesNotContain("sound: shoot", output.ToString());

		// The "touch" command puts three Kugel_RED in a row; the loop waits up to 30 short steps
		// for them to clear.
		Run("touch Kugel_RED 3");
		for (int i = 0; i < 30 && InPlay("Kugel_RED") == 6; i++) Run("wait 0.03");
		Assert.Equal(3, InPlay("Kugel_RED"));
		// The three cleared shapes leave kugelListe, 12 minus 3, and each leaves one explosion.
		Assert.Equal(9, Game.kugelListe.Count(k => k != null));
		Assert.Equal(3, Host.objects.Count(g => g.name == "Explosion(Clone)"));
		Assert.Contains("sound: shoot", output.ToString());

		// Six shapes in a row, in the reverse of their spawn order: merging hands on every id a
		// list lacks, so a group of four clears.
		Load(111);
		Run("wait 7");
		Touch(Session.Shapes("Dreieck_RED").Take(6).Reverse().ToArray());
		// Level 111 spawns 8 Dreieck_RED with a target of 4; four of the six touching ones clear,
		// leaving 4.
		Assert.Equal(4, InPlay("Dreieck_RED"));
	}

	/// <summary>The shapes touch in a row for 30 frames.</summary>
	static void Touch(params GameObject[] row)
	{
		for (int frame = 0; frame < 30; frame++)
		{
			for (int i = 1; i < row.Length; i++)
			{
				// A shape destroyed during the loop compares false through Unity's null check, so
				// its contacts are skipped.
				if (!row[i - 1] || !row[i]) continue;
				// The first frame starts each contact and later frames continue it, and both
				// shapes of a pair get the message.
				string contact = frame == 0 ? "OnCollisionEnter2D" : "OnCollisionStay2D";
				row[i - 1].SendMessage(contact, new Collision2D(row[i]));
				row[i].SendMessage(contact, new Collision2D(row[i - 1]));
			}
			Run("wait 0.03");
		}
	}

	[Fact]
	public void WinningStoresTheTimeUnlocksTheNextLevelAndShowsTheResult()
	{
		StartGame();
		Run("click Slot1", "wait 6.5");
		Clear("Fuenfeck", 3);
		Run("wait 0.1");
		// The win stops the level timer at once.
		Assert.False(Find<UI_GUI_Normal>("NormalGUI").timerCounting);
		int best = PlayerPrefs.GetInt("timeForLevel1", 0);
		// The time stored is whole seconds since the level began, about six and a half here.
		Assert.InRange(best, 6, 7);
		Assert.Equal(2, PlayerPrefs.GetInt("reachedLevel", 0));
		// The win panel is not shown right away; it appears after about two and a half more
		// seconds.
		Assert.DoesNotContain("[WinTheLevel]", Session.Screen());

		Run("wait 2.5");
		string screen = Session.Screen();
		Assert.Contains("[WinTheLevel]", screen);
		Assert.Contains("banner: shown", screen);
		// The win removes the shapes that were never cleared, such as the fourteen Kugel_RED, each
		// with an explosion.
		Assert.Empty(GameObject.FindGameObjectsWithTag("Kugel_RED"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("Fuenfeck"));
		Assert.True(Host.objects.Count(g => g.name == "Explosion(Clone)") >= 6 + 14 + 3);

		// A slower win keeps the best time, and the reached level is never lowered.
		PlayerPrefs.SetInt("reachedLevel", 10);
		// Waiting 8.5 seconds makes this win slower than the first, so the stored best time must
		// stay.
		Run("click WinBack", "wait 0.1", "click Slot1", "wait 8.5");
		Clear("Fuenfeck", 3);
		Run("wait 2.6");
		Assert.Equal(best, PlayerPrefs.GetInt("timeForLevel1", 0));
		Assert.Equal(10, PlayerPrefs.GetInt("reachedLevel", 0));

		// The last level ends the game.
		Load(220);
		Run("wait 6.5");
		Clear("Kugel_BLACK", 5);
		Clear("Quadrat_BLACK", 5);
		Run("wait 2.6");
		screen = Session.Screen();
		Assert.Contains("[GameOver]", screen);
		Assert.DoesNotContain("[WinTheLevel]", screen);
		Assert.Equal(221, PlayerPrefs.GetInt("reachedLevel", 0));
	}

	[Fact]
	public void InGameMenuPausesShowsTheBestTimeAndResumesRestartsOrExits()
	{
		StartGame();
		Run("click Slot1", "wait 2", "key escape");
		int shapes = InPlay("Kugel_RED");
		// Opening the menu stops time, and level 1 has no stored time yet, so the best time reads
		// 00:00.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("  BestTime: 00:00", Line("BestTime"));
		Assert.Contains("banner: shown", Session.Screen());
		Assert.Null(Line("Menu"));
		// While paused, two seconds of waiting spawn nothing new.
		Run("wait 2");
		Assert.Equal(shapes, InPlay("Kugel_RED"));

		Run("click Resume");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("[InGameMenu]", Session.Screen());
		Assert.Contains("banner: hidden", Session.Screen());
		Assert.NotNull(Line("Menu"));

		PlayerPrefs.SetInt("timeForLevel1", 125);
		// The menu reads the best time each time it opens, so 125 seconds now shows as 02:05.
		Run("click Menu");
		Assert.Equal("  BestTime: 02:05", Line("BestTime"));
		gameMaster before = Game;
		// Restart reloads the level with a new gameMaster and sets time running again.
		Run("click Restart", "wait 0.1");
		Assert.NotSame(before, Game);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("[NormalGUI]", Session.Screen());

		Run("key escape", "click Exit", "wait 0.1");
		Assert.Contains("[LevelSelection]", Session.Screen());

		// After a win the back key opens no menu.
		Run("click Slot1", "wait 6.5");
		Clear("Fuenfeck", 3);
		// The back key is ignored once the level is won, so the game stays unpaused.
		Run("wait 0.1", "key escape");
		Assert.DoesNotContain("[InGameMenu]", Session.Screen());
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void MultiplayerMatchChangesTheMenuBackKeyAndWin()
	{
		StartGame();
		Run("click Slot1");
		MultiplayerSystem multiplayer = Find<MultiplayerSystem>("MultiplayerSystem");
		// The match is set right after the click, before the level scene starts, so the level
		// starts as a multiplayer game.
		multiplayer.Multiplayer = true;
		multiplayer.myMatch = new TurnBasedMatch("m1");
		Run("wait 1");
		Assert.Equal("False False False False True", string.Join(" ", multiplayer.menuButtons.Select(b => b.gameObject.activeSelf)));

		multiplayer.MultiplayerMenu.gameObject.SetActive(true);
		// The first back press only closes the open multiplayer menu.
		Run("key escape");
		Assert.False(multiplayer.MultiplayerMenu.gameObject.activeSelf);
		Assert.DoesNotContain("[InGameMenu]", Session.Screen());

		Run("key escape");
		Assert.Contains("[InGameMenu]", Session.Screen());
		// The multiplayer pause menu has no Restart button.
		Assert.Null(Line("Restart"));
		// With this match's playingMatch flag stored, Resume returns to the level.
		PlayerPrefs.SetString("playingMatch" + "m1", "1");
		Run("click Resume");
		Assert.DoesNotContain("[InGameMenu]", Session.Screen());
		Assert.NotNull(Line("Menu"));

		Run("wait 5.5");
		Clear("Fuenfeck", 3);
		Run("wait 2.6");
		Assert.Contains("[WinTheLevel]", Session.Screen());
		// reachedLevel still reads 1: the multiplayer win did not raise it.
		Assert.Equal(1, PlayerPrefs.GetInt("reachedLevel", 1));

		// The selection leaves the match when it starts.
		Run("click WinBack");
		multiplayer = Find<MultiplayerSystem>("MultiplayerSystem");
		multiplayer.Multiplayer = true;
		multiplayer.myMatch = new TurnBasedMatch("m2");
		Run("wait 0.1");
		Assert.False(multiplayer.Multiplayer);
		Assert.Null(multiplayer.myMatch);

		// Without the match's flag, Resume leaves the level.
		Run("click Slot1");
		multiplayer = Find<MultiplayerSystem>("MultiplayerSystem");
		multiplayer.Multiplayer = true;
		multiplayer.myMatch = new TurnBasedMatch("m2");
		// Match m2 has no playingMatch flag, so Resume leaves the level for the selection screen.
		Run("wait 1", "key escape", "click Resume", "wait 0.1");
		Assert.Contains("[LevelSelection]", Session.Screen());
	}

	[Fact]
	public void TiltTurnsTheBackground()
	{
		StartGame();
		Run("click Slot1", "wait 0.1", "tilt 2");
		Quaternion turned = Find<Transform>("Background").rotation;
		// The angle about z is 2·atan2(z, w) in degrees; a tilt of 2 gives −10 degrees.
		Assert.Equal(-10, 2 * Math.Atan2(turned.z, turned.w) * 180 / Math.PI, 3);
		// A zero tilt leaves the background turned rather than setting it back.
		Run("tilt 0");
		Assert.Equal(turned, Find<Transform>("Background").rotation);
	}

	[Fact]
	public void StoreButtonOpensTheStorePage()
	{
		StartGame();
		Run("click Slot1", "wait 0.1");
		// Enabling the GameOver canvas makes its Store button clickable without finishing the
		// game.
		Find<Canvas>("GameOver").enabled = true;
		Run("click Store");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void BannerShowsForTheFirstTenSeconds()
	{
		StartGame();
		Run("click Slot1", "wait 0.1");
		Assert.Contains("banner: shown", Session.Screen());
		// At 0.1 + 9.8 = 9.9 seconds the banner is still shown; another 0.2 seconds, past ten,
		// hides it.
		Run("wait 9.8");
		Assert.Contains("banner: shown", Session.Screen());
		Run("wait 0.2");
		Assert.Contains("banner: hidden", Session.Screen());
	}

	[Fact]
	public void FlashFadesAndIsGoneAfterOneSecond()
	{
		StartGame();
		Run("click Slot1", "wait 0.1");
		UnityEngine.UI.Image flash = Find<UnityEngine.UI.Image>("Flash");
		Game.StartCoroutine(Game.playFlash());
		Assert.True(flash.enabled);
		Assert.Equal(0, flash.color.a);
		Run("wait 0.9");
		Assert.True(flash.enabled);
		// Still on after 0.9 seconds, the flash is off by 1.1 seconds.
		Run("wait 0.2");
		Assert.False(flash.enabled);
	}
}
