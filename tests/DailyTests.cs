using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class DailyTests : GameTest
{
	string StartDaily()
	{
		foreach (var line in new[] { "click play", "click daily", "wait 5", "click next" })
			player.Execute(line);
		WaitFor("SetWord");
		return Hand;
	}

	/// <summary>
	/// A two-letter word the hand spells and a three-letter one made of its letters and one more,
	/// which scores more: the day's hand changes every day, so the words are found in it.
	/// </summary>
	(string two, string three) Words(string hand)
	{
		var dictionary = gm.party.wordDictionnary;
		string Without(string letters, char c) => letters.Remove(letters.IndexOf(c), 1);
		foreach (char a in hand.Distinct())
			foreach (char b in Without(hand, a).Distinct())
			{
				string two = $"{a}{b}";
				if (!dictionary.Compare(two)) continue;
				foreach (char c in Without(Without(hand, a), b))
					foreach (var three in Enumerable.Range(0, 3).Select(i => two.Insert(i, c.ToString())))
						if (dictionary.Compare(three)) return (two, three);
			}
		throw new Xunit.Sdk.XunitException($"no words in the hand {hand}");
	}

	/// <summary>The same first word in both runs, so both draw the same second hand; then the longer or the shorter word. Returns the total shown.</summary>
	long Finish(bool longer, ref string secondHand)
	{
		WaitFor("SetWord");
		PlayWord(Words(Hand).two);
		WaitFor("SetWord");
		if (secondHand != null) Assert.Equal(secondHand, Hand);
		secondHand = Hand;
		var (two, three) = Words(Hand);
		PlayWord(longer ? three : two);
		WaitFor("GameOver");
		player.Execute("wait 10");
		return long.Parse(Regex.Match(player.Show(), @"Total (\d+)").Groups[1].Value);
	}

	[Fact]
	public void DailyRunIsRankedAndTheBoardKeepsTheBest()
	{
		ToMainMenu();
		// Two boards asked for back to back: each is looked up and downloaded.
		var answered = new List<string>();
		foreach (var name in new[] { "board1", "board2" })
			gm.steam.GetLeaderboardScores(name, 0, r => answered.Add(name));
		player.Wait(1);
		Assert.Equal(new[] { "board1", "board2" }, answered.OrderBy(b => b));
		string hand = StartDaily(), secondHand = null;
		Assert.Equal(gm.gameData.dailySeed, gm.partyData.seed);
		player.Execute("click menu");
		// The same day's run again in this session: same hand, and the daily bonus asset survived the last run.
		Assert.Equal(hand, StartDaily());
		Assert.True(gm.gameData.dailyBonus != null);
		long best = Finish(true, ref secondHand);
		Assert.Contains("rankNumber: 1", player.Show());

		Start();
		Assert.Equal(hand, StartDaily());
		long worse = Finish(false, ref secondHand);
		Assert.True(worse < best, $"{worse} < {best}");

		Start();
		player.Execute("click play");
		Assert.False(Active("resume"));
		player.Execute("click dailyRanking");
		string board = player.Show();
		Assert.Contains("lbPlayer: Player", board);
		Assert.Contains("lbScore: " + best, board);
		Assert.DoesNotContain("lbScore: " + worse, board);
		player.Execute("click lbType");
		Assert.Contains("lbScore: " + best, player.Show());
	}
}
