/*
 * Plays a palindrome in a classic run, calls Start again, and checks that the stored progress
 * counts one word toward ACH_WORDS10 and that the achievements screen marks the palindrome done
 * but not the ten-word goal.
 */
using System.Linq;
using Xunit;

public class AchievementsTests : GameTest
{
	bool ListedDone(string text)
	{
		var lines = player.Show().Split('\n').Select(l => l.Trim()).ToList();
		int i = lines.IndexOf("achievementText: " + text);
		Assert.True(i >= 0, text);
		return lines[i + 1] == "achievementDone: [x]";
	}

	[Fact]
	public void APalindromePlayedInARunIsStoredAndListedDoneAfterRestart()
	{
		StartClassic();
		PlayWord("ere");
		player.Wait(10);

		Start();
		Assert.Equal(1, gm.achievementsManager.GetAchivements().First(a => a.ID == "ACH_WORDS10").value);
		player.Execute("click achievements");
		Assert.True(ListedDone(Translation.Get("ACH_PALINDROME")));
		Assert.False(ListedDone(string.Format(Translation.Get("ACH_WORDS10"), 10.ToString("N0"))));
		player.Execute("click achievementsBack");
		Assert.True(Active("MainMenu"));
	}
}
