using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void FirstLaunchChoosesLanguagesThenRestartOpensTheMenu()
	{
		Assert.True(Active("LanguageSelection"));
		player.Execute("click nextInterface");
		string chosen = Translation.Get("game_PLAY");
		player.Execute("click select");
		Assert.True(Active("MainMenu"));
		Assert.Contains("playLabel: " + chosen, player.Show());

		Start();
		Assert.False(Active("LanguageSelection"));
		Assert.True(Active("MainMenu"));
		Assert.Contains("playLabel: " + chosen, player.Show());
		player.Execute("click play");
		Assert.True(Active("LevelSelect"));
	}
}
