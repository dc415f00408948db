using System.Linq;
using UnityEngine;
using Xunit;

public class ClassicRunTests : GameTest
{
	[Fact]
	public void AWordScoresItsLettersTimesItsSlots()
	{
		StartClassic();
		Assert.Equal("deegmorsuz", new string(Hand.OrderBy(c => c).ToArray()));
		player.Execute("click tile_d");
		player.Execute("type oz");
		player.Execute("drag tile_e case4");
		player.Execute("drag tile_s case5");
		Assert.Equal("dozes", gm.party.cases.text);
		var tiles = Enumerable.Range(1, 5).Select(i => Player.Find($"case{i}/tile").GetComponent<LetterScripts>().letterData).ToList();
		long expected = tiles.Sum(l => l.points) * tiles.Count;
		Assert.Equal(3, gm.partyData.lives);

		player.Execute("key Return");
		WaitFor("EndRound");
		Assert.Equal(expected, gm.partyData.score);
		Assert.Contains($"score: {expected}", player.Show());
		Assert.Equal(2, gm.partyData.lives);
	}

	[Fact]
	public void AnInvalidWordCannotBeValidated()
	{
		StartClassic();
		player.Execute("type zm");
		Assert.False(gm.party.validateBtn.interactable);
		player.Execute("key Return");
		Assert.True(InState("SetWord"));
		Assert.Equal(3, gm.partyData.lives);
	}

	[Fact]
	public void WordsUntilTheLivesRunOutEndTheRun()
	{
		StartClassic();
		while (!InState("GameOver"))
		{
			WaitFor("SetWord");
			string hand = Hand;
			var word = hand.SelectMany((a, i) => hand.Where((b, j) => j != i).Select(b => $"{a}{b}")).First(w => gm.party.IsWordValid(w));
			PlayWord(word);
			RunUntil(() => InState("SetWord") || InState("GameOver"), 60);
		}
		player.Wait(5);
		Assert.True(Active("results"));
		Assert.Equal(gm.partyData.words.Count, gm.partyData.words.Count(w => w.points > 0));
		player.Execute("click end");
		Assert.False(Active("Game"));
	}
}
