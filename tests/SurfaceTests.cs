/*
 * Tests screens around a run: the dictionary checker, the results list with its screenshot and the
 * demo panel, window aspect correction, gamepad play, and the debug menu.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SurfaceTests : GameTest
{
	public override void Dispose()
	{
		// The screen size is set back before the base teardown, so a resize in one test does not
		// carry into the next.
		Screen.width = 1920;
		Screen.height = 1080;
		base.Dispose();
	}

	[Fact]
	public void TheWordCheckerReadsTheGameLanguageDictionary()
	{
		ToMainMenu();
		player.Execute("click play");
		player.Execute("click dictionary");
		Assert.Contains("English", player.Show());
		player.Execute("click checker");
		player.Execute("type cat");
		// The mark follows the field as it is typed: cat is listed, and the text then becomes
		// catx, which is not.
		Assert.True(Active("checkMark") && !Active("crossMark"));
		player.Execute("type x");
		Assert.True(Active("crossMark") && !Active("checkMark"));
		// A click selects the field's text: typing replaces it.
		player.Execute("click checker");
		player.Execute("type house");
		Assert.True(Active("checkMark"));
		Assert.Contains("checkerText: house", player.Show());
	}

	[Fact]
	public void TheResultsPictureThenTheDemoPanelEndTheRun()
	{
		StartClassic();
		foreach (var word in new[] { "dog", "pat", "sum" })
		{
			WaitFor("SetWord");
			PlayWord(word);
		}
		WaitFor("GameOver");
		player.Wait(5);
		Assert.True(Active("results"));
		Assert.Equal(new[] { ("dog", 15L), ("pat", 15L), ("sum", 15L) }, gm.partyData.words.Select(w => (w.word, w.points)));
		// The results stand one under another, so the picture frames the whole list.
		var rows = Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<EndItemWord>() != null).Select(g => g.transform.position.y).ToList();
		Assert.Equal(3, rows.Distinct().Count());
		// The cascade over, the view lets the list go: moved by the player, it stays.
		var words = Player.Find("words").transform;
		// The list is moved one unit up and left for a second, which checks that nothing pulls it
		// back.
		var moved = words.localPosition + Vector3.up;
		words.localPosition = moved;
		player.Wait(1);
		Assert.Equal(moved, words.localPosition);
		var cam = Camera.main;
		// The orthographic size is saved before the picture is taken, so the capture is shown to
		// leave the camera as it was.
		float size = cam.orthographicSize;
		player.Execute("click picture");
		// The picture is saved as a single screenshot png in the persistent folder, and that
		// folder is the last one opened.
		Assert.Single(Directory.GetFiles(persistent, "screenshot*.png"));
		Assert.Equal(Path.GetFullPath(persistent), Application.openedURLs.Last());
		Assert.Equal(size, cam.orthographicSize);

		player.Execute("click end");
		Assert.True(Active("Demo") && !Active("Game"));
		player.Execute("click wishlist");
		player.Execute("click demoDiscord");
		Assert.StartsWith("https://store", Application.openedURLs[^2]);
		// Wishlist and the Discord button each open a URL, in that order; the second is the
		// configured discordURL.
		Assert.Equal(gm.gameData.discordURL, Application.openedURLs.Last());
		player.Execute("click demoQuit");
		// Quitting the demo shows the main menu with its demo title and wishlist button; the
		// language control only appears after a few more seconds.
		Assert.True(Active("MainMenu") && Active("demoTitle") && Active("menuWishlist"));
		player.Wait(3);
		Assert.True(Active("language"));
	}

	[Fact]
	public void AWindowOutsideItsAspectIsBroughtBackAndTheCameraFollows()
	{
		Screen.fullScreen = false;
		// A 1000x1000 window is at first kept as set, then corrected to 1000x625, a 1.6 ratio,
		// with the camera widened to about 5.5.
		player.Resize(1000, 1000);
		player.Wait(0.3f);
		Assert.Equal(1000, Screen.width);
		player.Wait(0.5f);
		Assert.Contains("screen: 1000x625", player.Show());
		Assert.InRange(Camera.main.orthographicSize, 5.49f, 5.52f);

		// A 2400x1000 window is made taller, to 2400x1350, and the camera stays at 5.
		player.Execute("resize 2400 1000");
		Assert.Equal((2400, 1350), (Screen.width, Screen.height));
		Assert.Equal(5, Camera.main.orthographicSize);
	}

	[Fact]
	public void ThePadPicksUndoesSortsAndValidates()
	{
		StartClassic();
		Assert.Equal("deegmorsuz", Hand);
		// From deegmorsuz the pushes pick z, e and d in turn, and Undo sends d back to the end of
		// the hand, leaving ze in the slots and egmorsud in the hand.
		foreach (var line in new[] { "axis Horizontal -1", "button MainBtn", "axis Horizontal 1", "button MainBtn", "axis Horizontal -1", "button MainBtn", "button Undo" })
			player.Execute(line);
		Assert.Equal(("ze", "egmorsud"), (gm.party.cases.text, Hand));
		Assert.True(Active("padCursor"));
		// A held stick moves one step: it is let go before the next push.
		foreach (var line in new[] { "axis Horizontal 0", "axis Horizontal -1", "button MainBtn", "axis Trigger 1" })
			player.Execute(line);
		// d goes back into the slots, and the positive trigger reorders the rest of the hand, here
		// consonants before vowels.
		Assert.Equal(("zed", "gmrseou"), (gm.party.cases.text, Hand));
		player.Execute("button Validate");
		// Validating zed costs one of the three lives.
		Assert.Equal(2, gm.partyData.lives);

		// With the trigger held, the main button discards a tile and Validate rerolls.
		WaitFor("SetWord");
		int rerolls = gm.partyData.discard;
		foreach (var line in new[] { "axis Trigger -1", "axis Horizontal 1", "button MainBtn" })
			player.Execute(line);
		Assert.Single(gm.party.discardZone.GetComponentsInChildren<LetterScripts>());
		foreach (var line in new[] { "button Validate", "axis Trigger 0" })
			player.Execute(line);
		Assert.Equal(rerolls - 1, gm.partyData.discard);

		// An empty hand (nine tiles in the slots, one discarded): a move and a press select nothing.
		player.Wait(5);
		player.Execute("type " + Hand.Substring(0, 9));
		player.Execute("key LeftShift+" + char.ToUpper(Hand[0]));
		Assert.Equal("", Hand);
		foreach (var line in new[] { "axis Horizontal 0", "axis Horizontal 1", "button MainBtn" })
			player.Execute(line);
		Assert.Equal("", Hand);
	}

	[Fact]
	public void TheDebugMenuEditsTheRunAndCopiesIt()
	{
		StartClassic();
		// The debug menu starts inactive, so it is found among all objects and enabled before
		// Quote toggles its content.
		var debugMenu = Engine.AllObjects.First(g => g.name == "debugMenu");
		Assert.False(debugMenu.activeSelf);
		debugMenu.SetActive(true);
		player.Execute("key Quote");
		foreach (var line in new[] { "click debugScore", "type 40", "click debugScoreSet", "click debugLives", "type 7", "click debugLivesSet",
			"click debugRerolls", "type 5", "click debugRerollsSet", "click debugAddBonus", "click debugLetters", "type cat", "click debugLettersSet" })
			player.Execute(line);
		// Each field is typed and applied with its own Set button; score is cast because it is
		// stored as a long.
		Assert.Equal((40, 7, 5), ((int)gm.partyData.score, gm.partyData.lives, gm.partyData.discard));
		Assert.Equal(gm.gameData.bonusDB.GetBonusFromIndex(0).bonus, gm.partyData.bonuses.Last().bonus);
		Assert.Equal("cat", Hand);
		// The show dump lists letters in upper case, so A comes from the debug hand cat.
		Assert.Contains("letter: A", player.Show());

		player.Execute("click debugCopy");
		player.Execute("click debugLives");
		player.Execute("type 1");
		player.Execute("click debugLivesSet");
		Assert.Equal(1, gm.partyData.lives);
		player.Execute("click debugLoad");
		// Load brings back the copied 7 lives over the 1 set afterwards, and the hand returns as
		// act.
		Assert.Equal((40, 7, "act"), ((int)gm.partyData.score, gm.partyData.lives, Hand));
		player.Execute("key Quote");
		Assert.False(Active("debugContent"));
	}
}
