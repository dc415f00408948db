/*
 * Drives a classic run through player commands to check the letter bag, the owned-bonus list and
 * the tooltips. AssertPaused requires three flags to agree: the game's isPause, the party state
 * machine's Pause bool, and the inverse of CanInteract. Tooltip reads the text of the first active
 * object named tooltipText, or null when none is active. The bag test also checks that typing is
 * ignored while a panel is open and works again once it is closed.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class BagTests : GameTest
{
	string Tooltip => Engine.AllObjects.Where(g => g.activeInHierarchy && g.name == "tooltipText").Select(g => g.GetComponent<TMP_Text>().text).FirstOrDefault();

	void AssertPaused(bool paused)
	{
		Assert.Equal(paused, gm.isPause);
		Assert.Equal(paused, gm.party.fsm.GetBool("Pause"));
		Assert.Equal(!paused, gm.party.CanInteract);
	}

	[Fact]
	public void TheBagOpenedMidWordListsItsTilesAndPausesTheParty()
	{
		StartClassic();
		player.Execute("click tile_d");
		player.Execute("click bag");
		AssertPaused(true);
		// Writes each group as letter, points and count, so two d tiles worth 2 give "d 2 x2". The
		// bonus splits groups without appearing in the text. Both sides are sorted before
		// comparing, so every listed prefab's texts, joined by spaces, must match one group.
		var bag = gm.party.letterBag.bag.GroupBy(l => (l.GetLetter(), l.points, l.letterBonus)).Select(g => $"{g.Key.Item1} {g.Key.Item2} x{g.Count()}");
		var listed = Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<LetterInBagPrefab>() != null)
			.Select(g => string.Join(" ", g.GetComponentsInChildren<TMP_Text>().Select(t => t.text)));
		Assert.Equal(bag.OrderBy(s => s), listed.OrderBy(s => s));
		// While the bag pauses the party, the typed letter is dropped, so the word stays the "d"
		// that was clicked.
		player.Execute("type o");
		Assert.Equal("d", gm.party.cases.text);

		player.Execute("click bonusesTab");
		Assert.True(Active("bagBonuses") && !Active("letterTab"));
		player.Execute("click closeBag");
		AssertPaused(false);
		player.Execute("type o");
		Assert.Equal("do", gm.party.cases.text);
	}

	[Fact]
	public void TheOwnedBonusesAreListedAndABoldTileTellsItsBonus()
	{
		StartClassic();
		var getBold = ScriptableObject.CreateInstance<BonusSO>();
		getBold.Setup(scene.data.Get<BonusSO>("GETBOLD"));
		gm.party.AddBonus(getBold);
		player.Execute("click bonusSquare");
		Assert.True(Active("bonusList"));
		AssertPaused(true);
		var cards = Engine.AllObjects.Where(g => g.activeInHierarchy && g.GetComponent<BonusItem>() != null && g.transform.IsChildOf(Player.Find("bonusList").transform));
		Assert.Equal(new[] { getBold }, cards.Select(c => c.GetComponent<BonusItem>().BonusSO));
		player.Execute("click closeBonusList");

		player.Execute("click bag");
		var bold = gm.party.letterBag.bag.First(l => l.letterBonus == LetterData.LetterBonus.BOLD);
		player.Execute("hover bagLetter_" + bold.GetLetter());
		// The two translated formats are joined by a newline and filled with the tile's points and
		// the party's bold bonus, in that order.
		string expected = string.Format(Translation.Get("tooltip_letter") + "\n" + Translation.Get("tooltip_letter_bold"), bold.points, gm.partyData.boldBonus);
		Assert.Equal(expected, Tooltip);
	}

	[Fact]
	public void TooltipsFollowTheOptionAndATextLinkTellsItsWord()
	{
		StartClassic();
		gm.options.tooltip = false;
		player.Execute("hover tile_e");
		Assert.Null(Tooltip);
		gm.options.tooltip = true;
		player.Execute("click info");
		AssertPaused(true);
		player.Execute("hover infoIMPROVE");
		Assert.Equal(Translation.Get("tooltip_title_BOLD") + "\n" + Translation.Get("tooltip_desc_BOLD"), Tooltip);
	}
}
