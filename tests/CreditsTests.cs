using System.Linq;
using Xunit;

public class CreditsTests : GameTest
{
	static string Hidden(string name) => string.Concat(name.Select(c => "<sprite=37>"));
	static string Shown(string name) => string.Concat(name.Select(c => $"<sprite={c - 89}>"));

	[Fact]
	public void ANameFoundInARunPopsAndIsShownAfterRestart()
	{
		StartClassic();
		string name = gm.credits.thanks[0].name, other = gm.credits.thanks[1].name;
		Assert.True(gm.party.IsWordValid(name));
		Assert.False(Active("creditUnlock"));
		gm.credits.AddCredit(name);
		player.Wait(0.5f);
		Assert.True(Active("creditUnlock"));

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
