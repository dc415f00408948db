using Xunit;

public class TutorialTests : GameTest
{
	/// <summary>A seeded run on the default (tutorial) difficulty, up to the progression intro.</summary>
	void StartTutoRun()
	{
		ToMainMenu();
		foreach (var line in new[] { "click play", "type lepoulet", "click seed", "type test1", "click classic", "wait 6" })
			player.Execute(line);
	}

	/// <summary>Wordy shows that step's text; once its button is open, a click goes on.</summary>
	void Step(string key)
	{
		Assert.True(Active("Wordy"));
		Assert.Contains("dialogueTMP: " + Translation.Get(key).Split('{')[0], player.Show());
		player.Execute("wait 3");
		player.Execute("click wordyNext");
	}

	[Fact]
	public void TutorialStepsLeadToTheFirstScoredWord()
	{
		StartTutoRun();
		Step("wordy_00");
		Assert.False(Active("Wordy"));
		player.Execute("click next");
		player.Execute("wait 8");
		Step("wordy_01");
		Step("wordy_01b");
		Assert.True(InState("SetWord"));
		Assert.False(gm.party.TutoIsActive);
		player.Execute("type dome");
		player.Execute("key Return");
		player.Execute("wait 3");
		foreach (var key in new[] { "wordy_02", "wordy_02b", "wordy_03" })
			Step(key);
		Assert.True(InState("SetWord"));
		Step("wordy_03b");
		player.Execute("wait 10");
		Assert.Equal("dome", gm.partyData.words[0].word);
		Assert.Contains("score: " + gm.partyData.score, player.Show());
		Step("wordy_04");
	}

	[Fact]
	public void FirstImprovedTileShowsItsPopUpUntilAKeyAndANewRunReplaysTheSteps()
	{
		StartTutoRun();
		gm.partyData.letterToImprove = 1;
		gm.partyData.boldLetterToAdd = 1;
		gm.partyData.jokerToAdd = 1;
		player.Execute("click next");
		player.Execute("wait 3");
		Assert.True(Active("tutoReward"));
		Assert.Contains(Translation.Get("game_JOKER").Split('{')[0], player.Show());
		Assert.False(gm.partyData.firstBold);
		// Two quick keys close the first pop-up once: the next one stays up until its own key.
		player.Key("Tab");
		player.Key("Tab");
		player.Execute("wait 1");
		Assert.True(Active("tutoReward"));
		Assert.Contains(Translation.Get("game_BOLD").Split('{')[0], player.Show());
		player.Execute("key Tab");
		player.Execute("wait 1");
		Assert.False(Active("tutoReward"));

		player.Execute("click menu");
		player.Execute("wait 2");
		StartTutoRun();
		Step("wordy_00");
	}
}
