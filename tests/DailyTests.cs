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

	string Finish(params string[] words)
	{
		foreach (var word in words)
		{
			WaitFor("SetWord");
			PlayWord(word);
		}
		WaitFor("GameOver");
		player.Execute("wait 10");
		return player.Show();
	}

	[Fact]
	public void DailyRunIsRankedAndTheBoardKeepsTheBest()
	{
		ToMainMenu();
		string hand = StartDaily();
		Assert.Equal(gm.gameData.dailySeed, gm.partyData.seed);
		player.Execute("click menu");
		// The same day's run again in this session: same hand, and the daily bonus asset survived the last run.
		Assert.Equal(hand, StartDaily());
		Assert.True(gm.gameData.dailyBonus != null);
		string end = Finish("ride", "to");
		Assert.Contains("Total 24", end);
		Assert.Contains("rankNumber: 1", end);

		Start();
		Assert.Equal(hand, StartDaily());
		Assert.Contains("Total 18", Finish("go", "red"));

		Start();
		player.Execute("click play");
		Assert.False(Active("resume"));
		player.Execute("click dailyRanking");
		string board = player.Show();
		Assert.Contains("lbPlayer: Player", board);
		Assert.Contains("lbScore: 24", board);
		Assert.DoesNotContain("lbScore: 18", board);
		player.Execute("click lbType");
		Assert.Contains("lbScore: 24", player.Show());
	}
}
