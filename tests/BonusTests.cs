using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusTests : GameTest
{
	PartyData pd => gm.partyData;
	BonusSO.Bonus[] Offer => new[] { "bonusLeft", "bonusMiddle", "bonusRight" }.Select(n => Player.Find(n).GetComponent<BonusItem>().BonusSO.bonus).ToArray();

	[Fact]
	public void ARoundEndOffersBonusesAndAPickStartsTheNextRound()
	{
		StartClassic();
		PlayWord("smudge");
		WaitFor("EndRound");
		player.Wait(10);
		Assert.Equal((4, 3), (pd.lives, pd.discard));

		player.Execute("click next");
		WaitFor("Bonus");
		var first = Offer;
		player.Execute("click bonusReroll");
		Assert.Equal(2, pd.discard);
		Assert.Empty(first.Intersect(Offer));

		var picked = Offer[1];
		player.Execute("click bonusMiddle");
		Assert.True(InState("Bonus"));
		player.Execute("key Alpha2");
		WaitFor("SetWord");
		Assert.Equal(2, pd.rounds);
		Assert.Equal(picked, pd.bonuses.Last().bonus);
		string shown = player.Show();
		Assert.Contains("target: 100", shown);
		Assert.Contains("name: " + Translation.Get("bonus_name_" + picked), shown);
		// The round's hidden life and reroll rewards are no owned cards; empty help slots print nothing.
		Assert.DoesNotContain("bonus_name_", shown);
		Assert.DoesNotContain('\0', shown);
		Assert.Contains(picked + ";", gm.steam.LoadFile("bonuses.dat"));
	}

	/// <summary>A seeded easy run with that bonus picked before the first hand is drawn.</summary>
	BonusSO StartWith(string bonus)
	{
		ToMainMenu();
		foreach (var line in new[] { "click play", "click nextDifficulty", "type lepoulet", "click seed", "type test1", "click classic", "wait 5" })
			player.Execute(line);
		var copy = ScriptableObject.CreateInstance<BonusSO>();
		copy.Setup(gm.gameData.bonusDB.GetBonusSOFromBonus(Enum.Parse<BonusSO.Bonus>(bonus)));
		gm.party.AddBonus(copy);
		player.Execute("click next");
		WaitFor("SetWord");
		return copy;
	}

	/// <summary>One bonus of each trigger kind, picked before the first hand, on "smudge", which alone scores 10 points x 6 mult.</summary>
	[Theory]
	[InlineData("VOWEL", 12, 6)]          // ONPICK: vowels gain +1 point (u, e)
	[InlineData("HAND", 10, 10)]          // ONSUBMIT: +4 mult
	[InlineData("MULTVOWEL", 10, 8)]      // ONLETTERSCORE: +1 mult per vowel scored
	[InlineData("LUCKYSLOT", 10, 9)]      // ONCASESCORE: 25% chance to retrigger a slot: the seed retriggers 3 (+1 mult each)
	[InlineData("RESERVE", 10, 7)]        // ONREMAINLETTERSCORE: + the lowest letter left in hand (1)
	[InlineData("QUAD", 20, 6)]           // ONFINAL: x4 points, halved to x2 for a word over 4 letters
	[InlineData("ZORRO", 10, 9)]          // ONDRAW: +3 for the z drawn, paid as mult on submit
	[InlineData("SCOREDISCARD", 20, 6)]   // ONDISCARD: +5 points per 5 points rerolled (z: 10)
	[InlineData("SAMELENGTH", 10, 6)]     // ONSUBMIT: its mult (0) grows with a word as long as the last; none before the first
	public void ABonusChangesTheWordAsItsDescriptionSays(string bonus, double point, double mult)
	{
		StartWith(bonus);
		if (bonus == "SCOREDISCARD")
		{
			player.Execute("drag tile_z discard");
			player.Execute("click reroll");
			player.Wait(5);
		}
		PlayWord("smudge");
		WaitFor("EndRound");
		Assert.Equal((point, mult), (pd.point, pd.mult));
		Assert.Equal((long)(point * mult), pd.words.Last().points);
	}

	/// <summary>ONENDROUND: TARGET (x3 mult for a word of its size) rolls a new size at each round end.</summary>
	[Fact]
	public void TheTargetBonusTakesANewSizeAtTheRoundEnd()
	{
		var target = StartWith("TARGET");
		PlayWord("smudge");
		WaitFor("EndRound");
		Assert.Equal(6, pd.mult);
		player.Wait(10);
		Assert.Equal(4, target.value2);

		player.Execute("click next");
		WaitFor("Bonus");
		player.Execute("click bonusLeft");
		player.Execute("click bonusLeft");
		WaitFor("SetWord");
		double point = 0, mult = 0;
		EventBus<TriggerBonusEvent>.Subscribe(e => { if (e.triggerType == BonusSO.Trigger.ONFINAL) (point, mult) = (pd.point, pd.mult); });
		var word = gm.party.wordDictionnary.GetTutoWord(Hand);
		Assert.Equal(4, word.Length);
		PlayWord(word);
		Assert.True(RunUntil(() => pd.words.Count == 2, 60));
		Assert.Equal((long)(point * mult * 3), pd.words.Last().points);
	}
}
