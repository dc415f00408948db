using System.Linq;
using Xunit;

public class CreditsTests : GameTest
{
	[Fact]
	public void AFoundNameIsShownAndKeptAcrossStarts()
	{
		ToMainMenu();
		string name = gm.credits.thanks[0].name;
		string hidden = string.Concat(name.Select(c => "<sprite=37>"));
		string shown = string.Concat(name.Select(c => $"<sprite={c - 89}>"));
		player.Execute("click credits");
		Assert.Contains("creditText: " + hidden, player.Show());
		player.Execute("click creditsBack");

		Assert.True(gm.credits.IsValid(name));
		gm.credits.AddCredit(name);
		Assert.Equal(1, gm.achievementsManager.GetAchivements().First(a => a.ID == "ACH_CREDIT").value);

		Start();
		Assert.True(gm.credits.thanks[0].found);
		Assert.Equal(1, gm.achievementsManager.GetAchivements().First(a => a.ID == "ACH_CREDIT").value);
		player.Execute("click credits");
		Assert.Contains("creditText: " + shown, player.Show());
	}
}
