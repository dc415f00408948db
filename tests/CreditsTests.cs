/*
 * Plays a seeded run that spells a credited name. It checks that finding the name pops the credit
 * unlock, marks it found, and records it as a scored word. After a restart, the name grants
 * ACH_CREDIT and is revealed in the credits while another name stays hidden.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CreditsTests : GameTest
{
	static string Hidden(string name) => string.Concat(name.Select(c => "<sprite=37>"));
	static string Shown(string name) => string.Concat(name.Select(c => $"<sprite={c - 89}>"));

	[Fact]
	public void ANameFoundInARunPopsAndIsShownAfterRestart()
	{
		// This seed's first hand holds the letters of the credited name "brirera".
		StartClassic("1095");
		string name = gm.credits.thanks[1].name, other = gm.credits.thanks[0].name;
		Assert.False(Active("creditUnlock"));
		PlayWord(name);
		Assert.Contains("creditUnlockLabel: Credits", player.Show());
		Assert.True(gm.credits.thanks[1].found);
		// The word list only fills once the round is scored, so frames run for up to 30 s first.
		RunUntil(() => gm.partyData.words.Count > 0, 30);
		Assert.Equal(name, gm.partyData.words.Last().word);
		Assert.True(gm.partyData.score > 0);

		Start();
		Assert.Equal(1, gm.achievementsManager.GetAchivements().First(a => a.ID == "ACH_CREDIT").value);
		player.Execute("click credits");
		string show = player.Show();
		Assert.Contains("creditText: " + Shown(name), show);
		Assert.Contains("creditText: " + Hidden(other), show);
		player.Execute("click creditsBack");
		Assert.True(Active("MainMenu"));
	}
}
