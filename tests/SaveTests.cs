using System.IO;
using System.Linq;
using Xunit;

public class SaveTests : GameTest
{
	string SaveFile => Path.Combine(persistent, "steam", "remote", "currentgame.dat");

	string Run()
	{
		var pd = gm.partyData;
		return $"{pd.rounds} {pd.score} {pd.lives} {pd.discard} {string.Join(",", pd.bonuses.Select(b => b.name))} "
			+ string.Concat(Hand.OrderBy(c => c)) + " " + string.Concat(gm.party.letterBag.bag.Select(l => l.GetLetter()).OrderBy(c => c));
	}

	void Resume()
	{
		player.Execute("click play");
		player.Execute("click resume");
		player.Execute("wait 5");
		player.Execute("click next");
		WaitFor("SetWord");
	}

	/// <summary>Discards z and m and rerolls: the hand after the draw.</summary>
	string NextDraw()
	{
		player.Execute("key LeftShift+Z");
		player.Execute("key LeftShift+M");
		player.Execute("click reroll");
		player.Wait(5);
		return Hand;
	}

	[Fact]
	public void AResumedRunIsTheSavedOneAndDrawsAsItWould()
	{
		StartClassic();
		PlayWord("do");
		WaitFor("SetWord");
		string saved = Run(), achievements = gm.achievementsManager.SaveToString();
		var save = File.ReadAllBytes(SaveFile);
		// The draw the first run makes once it resumes this save.
		player.Execute("click menu");
		Resume();
		// The run's letters and vowels for the achievements come back as they were, no empty one added.
		Assert.Equal(achievements, gm.achievementsManager.SaveToString());
		string expected = NextDraw();

		File.WriteAllBytes(SaveFile, save); // that run's later draws saved over it
		Start();
		ToMainMenu();
		Resume();
		Assert.Equal(saved, Run());
		Assert.Equal(expected, NextDraw());
	}

	[Fact]
	public void AFinishedRunLeavesNothingToResume()
	{
		StartClassic();
		foreach (var word in new[] { "do", "sum", "be" }) { PlayWord(word); player.Wait(10); }
		WaitFor("GameOver");
		player.Execute("click end");
		Start();
		ToMainMenu();
		player.Execute("click play");
		Assert.False(Active("resume"));
	}
}
