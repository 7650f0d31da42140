/*
 * Starts level 1 from the selection screen and, after seven seconds, checks that gameMaster tracks
 * six Fuenfeck shapes, that a Glass0 copy exists and that the screen header names level 1 and
 * Glass0.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

public class LevelStartTest : GameTest
{
	[Fact]
	public void Level1FromTheSelectionSpawnsItsShapesIntoItsGlass()
	{
		StartGame();
		Run("click Slot1", "wait 7");

		gameMaster game = GameObject.FindWithTag("gameMaster").GetComponent<gameMaster>();
		Assert.Equal(6, game.kugelListe.Count(k => k != null));
		Assert.All(game.kugelListe.Where(k => k != null), k => Assert.Equal("Fuenfeck", k.tag));
		Assert.Contains(Host.objects, g => g.name == "Glass0(Clone)");
		Assert.StartsWith("level 1, glass Glass0", Session.Screen());
	}
}
