/*
 * Sends tiles to the discard zone with shifted letter keys, right clicks and drags, then checks
 * what a reroll spends and draws. A reroll returns the zone's tiles to the bag and refills the
 * hand to ten. An empty zone or no rerolls left spends nothing, and validating a word brings a
 * discarded tile back.
 */
using System.Linq;
using Xunit;

public class DiscardTests : GameTest
{
	DiscardZone Zone => gm.party.discardZone;

	[Fact]
	public void ARerollSendsTheZoneToTheBagAndDrawsOtherLetters()
	{
		StartClassic();
		// Shift with a letter, a right click and a drag onto the discard each add one tile;
		// Shift+Backspace then takes back the last one, leaving zm.
		player.Execute("key LeftShift+Z");
		player.Execute("rclick tile_m");
		player.Execute("drag tile_d discard");
		player.Execute("key LeftShift+G");
		Assert.Equal("zmd", Zone.GetAllLetters());
		player.Execute("key LeftShift+Backspace");
		Assert.Equal("zm", Zone.GetAllLetters());
		var discarded = Zone.GetLetters();
		string kept = Hand;

		player.Execute("click reroll");
		player.Wait(5);
		// The run starts with two rerolls, so one is left.
		Assert.Equal(1, gm.partyData.discard);
		Assert.Equal(0, Zone.Count);
		Assert.Equal(10, Hand.Length);
		string drawn = Hand;
		// Removing each kept letter once from the new hand leaves only the freshly drawn letters.
		foreach (char c in kept) drawn = drawn.Remove(drawn.IndexOf(c), 1);
		Assert.DoesNotContain(drawn, c => "zm".Contains(c));
		// The discarded tiles end up at the bag's end in reverse order.
		Assert.Equal(discarded.AsEnumerable().Reverse(), gm.party.letterBag.bag.TakeLast(2));

		// A run left with a tile in the zone: the next run's reroll button waits for a discard.
		player.Execute("key LeftShift+" + char.ToUpper(Hand[0]));
		Assert.True(Player.Find("reroll").GetComponent<Button3D>().interactable);
		player.Execute("click menu");
		StartClassic();
		Assert.Equal(0, Zone.Count);
		Assert.False(Player.Find("reroll").GetComponent<Button3D>().interactable);
	}

	[Fact]
	public void NothingIsSpentWithAnEmptyZoneOrNoRerollLeft()
	{
		StartClassic();
		player.Execute("click reroll");
		Assert.Equal(2, gm.partyData.discard);
		foreach (var letter in new[] { "Z", "M" })
		{
			player.Execute("key LeftShift+" + letter);
			player.Execute("click reroll");
			player.Wait(5);
		}
		// Two rerolls, each spent on one discarded tile, leave zero.
		Assert.Equal(0, gm.partyData.discard);
		string hand = Hand;
		player.Execute("key LeftShift+" + hand.ToUpper()[0]);
		var tile = Zone.letterScript.Single();
		player.Execute("click reroll");
		player.Wait(5);
		Assert.Equal(0, gm.partyData.discard);
		Assert.Equal(1, Zone.Count);

		// Validating a word brings the discarded tile back to the hand.
		string word = hand.Substring(1).SelectMany((a, i) => hand.Substring(1).Where((b, j) => j != i).Select(b => $"{a}{b}")).First(w => gm.party.IsWordValid(w));
		PlayWord(word);
		Assert.Equal(0, Zone.Count);
		Assert.True(gm.party.letter.Contain(tile));
	}
}
