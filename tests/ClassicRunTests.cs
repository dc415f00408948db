/*
 * Plays seeded classic runs through the player's commands and checks the outcome in the game
 * state: a word's score and the life it costs, the chill-mode point text, the sort key, and a
 * refused invalid word. With the default seed, StartClassic deals the hand deegmorsuz, so every
 * word typed here is spelled from those letters.
 */
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using Xunit;

public class ClassicRunTests : GameTest
{
	[Fact]
	public void AWordScoresItsLettersTimesItsSlots()
	{
		StartClassic();
		// Hand comes back in display order, so it is sorted before being compared with the dealt
		// letters.
		Assert.Equal("deegmorsuz", new string(Hand.OrderBy(c => c).ToArray()));
		player.Execute("click tile_d");
		player.Execute("type oz");
		// A tile dropped on the last slot's insert marker takes that slot, and a click sends it back.
		player.Execute("drag tile_r case9/insert");
		Assert.Equal("r", Player.Find("case9/tile").GetComponent<LetterScripts>().letterData.GetLetter());
		player.Execute("click case9/tile");
		Assert.Contains('r', Hand);
		player.Execute("drag tile_e case4");
		player.Execute("drag tile_s case5");
		// A dragged tile is left by the pointer: clicking it back and dragging it again goes smoothly.
		player.Execute("click case5/tile");
		player.Execute("drag tile_s case5");
		Assert.Equal("dozes", gm.party.cases.text);
		// The five slot tiles are read before validation; for example, points summing to 12 over
		// five tiles expect 12 × 5 = 60.
		var tiles = Enumerable.Range(1, 5).Select(i => Player.Find($"case{i}/tile").GetComponent<LetterScripts>().letterData).ToList();
		long expected = tiles.Sum(l => l.points) * tiles.Count;
		// Lives start at 3, and after EndRound the validated word has taken one.
		Assert.Equal(3, gm.partyData.lives);

		player.Execute("key Return");
		WaitFor("EndRound");
		Assert.Equal(expected, gm.partyData.score);
		Assert.Contains($"score: {expected}", player.Show());
		Assert.Equal(2, gm.partyData.lives);
	}

	[Fact]
	public void InChillModeTheGainedPointsShowAtOnce()
	{
		ToMainMenu();
		foreach (var line in new[] { "click options", "click chillMode", "click optionsBack" })
			player.Execute(line);
		Assert.True(gm.options.chillMode);
		StartClassic();
		player.Execute("type dozes");
		player.Key("Return");
		// Looks for the first active PointEffect and returns its text. It stays null until the
		// effect is spawned, which is why RunUntil polls it.
		TextMeshPro Shown() => Engine.AllObjects.FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<PointEffect>() != null)?.GetComponentInChildren<TextMeshPro>();
		Assert.True(RunUntil(() => Shown() != null));
		// An alpha of 1 and unit scale on the first frame it exists mean the gained points are
		// shown at full size at once.
		Assert.Equal((1f, Vector3.one), (Shown().alpha, Shown().transform.localScale));
	}

	[Fact]
	public void SortShowsItsOrderAndTheHandInIt()
	{
		StartClassic();
		player.Execute("key Space");
		string shown = player.Show();
		Assert.Contains("sortOrder: BCDAE", shown);
		Assert.NotEqual("deegmorsuz", Hand);
		// The letter entries of the show dump, joined in order, begin with the sorted hand, so the
		// shown tiles follow the new order.
		Assert.StartsWith(Hand, string.Concat(Regex.Matches(shown, "letter: (.)").Select(m => m.Groups[1].Value)));
	}

	[Fact]
	public void AnInvalidWordCannotBeValidated()
	{
		StartClassic();
		player.Execute("type zm");
		// zm is not in the dictionary, so validate is disabled, Return leaves the state machine in
		// SetWord, and lives stay at 3.
		Assert.False(gm.party.validateBtn.interactable);
		player.Execute("key Return");
		Assert.True(InState("SetWord"));
		Assert.Equal(3, gm.partyData.lives);
	}
}
