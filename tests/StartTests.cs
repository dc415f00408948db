/*
 * Covers the first launch's language screen and a restart that opens the main menu directly. It
 * also checks a click made while a menu transition plays, and that malformed player commands throw
 * ArgumentException without blocking the next command.
 */
using System;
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

		// Start reuses the persistent folder, so the choice saved by select is read back and the
		// language screen is skipped.
		Start();
		Assert.False(Active("LanguageSelection"));
		Assert.True(Active("MainMenu"));
		Assert.Contains("playLabel: " + chosen, player.Show());
		player.Execute("click play");
		Assert.True(Active("LevelSelect"));

		// A click on the menu as it shows, while the transition still plays, is not lost.
		player.Click("back");
		player.Wait(0.7f);
		player.Click("options");
		player.Wait(2);
		Assert.True(Active("optionsBack") && !Active("MainMenu"));
	}

	[Fact]
	public void AFirstLaunchLeftBeforeSelectPlaysAfterARestart()
	{
		Assert.True(Active("LanguageSelection"));
		// The language screen shows again after the restart; StartClassic clicks select on it, and
		// the run uses a dictionary that accepts dozes.
		Start();
		StartClassic();
		Assert.True(gm.party.IsWordValid("dozes"));
	}

	[Fact]
	public void AMalformedCommandIsReportedAndTheNextOneRuns()
	{
		// Each line either lacks an argument or has one that does not parse as a number.
		foreach (var line in new[] { "resize 10", "resize abc 5", "drag play", "wait x", "axis Trigger" })
			Assert.Throws<ArgumentException>(() => player.Execute(line));
		player.Execute("click select");
		Assert.True(Active("MainMenu"));
	}
}
