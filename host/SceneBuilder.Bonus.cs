/*
 * Builds the bonus choice section inside the game panel, hidden at first. Each of the three
 * clickers holds a slide object that carries a bonus card; the card gets a Button3D whose
 * UnityEvent calls the matching select method. The discard buttons, the percentage labels and the
 * deck of twelve rows are assigned to BonusPanel fields by name.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The bonus offer of the game panel (Bonus state): three cards, each on a clicker that slides it
/// when preselected, the reroll and free reroll buttons, the vote percentages, and the deck that
/// lists the bonuses owned.
/// </summary>
public partial class SceneBuilder
{
	partial void BuildBonusPanel(GameObject game)
	{
		var bp = Add<BonusPanel>("bonusPanel", game.transform);
		Set(party, "bonusPanel", bp);
		Text("bonusTitle", bp.transform, "", "game_CHOOSEBONUS", 0, 4);

		var clickers = new BonusPanelClicker[3];
		var names = new[] { "Left", "Middle", "Right" };
		var actions = new UnityAction[] { bp.SelectTop, bp.SelectMiddle, bp.SelectBottom };
		// i = 0 gives "Left" at y 2.5, key Alpha1 and SelectTop; i = 2 gives "Right" at y -2.5,
		// key Alpha3 and SelectBottom.
		for (int i = 0; i < 3; i++)
		{
			clickers[i] = Add<BonusPanelClicker>("bonusClicker" + names[i], bp.transform, 0, 2.5f - 2.5f * i);
			var slide = Obj("slide", clickers[i].transform);
			Set(clickers[i], "bonusContent", slide.transform);
			var card = BonusItemPrefab("bonus" + names[i]);
			// Passing false keeps the card's local position, so it sits on the slide and moves
			// with it.
			card.transform.SetParent(slide.transform, false);
			Set(card, "registerBonus", false);
			var b = Add<Button3D>(card.gameObject);
			// KeyCode.Alpha1 + i gives the keyboard shortcuts 1, 2 and 3.
			Set(b, "keyCode", KeyCode.Alpha1 + i);
			var e = new UnityEvent();
			e.AddListener(actions[i]);
			Set(b, "onClickAction", e);
			Set(bp, "bonusCard" + names[i], card);
			Set(bp, "percent" + names[i], Text("percent" + names[i], clickers[i].transform, "", null, 5, 0));
		}
		Set(bp, "bonusPanelClickers", clickers);

		Button("bonusReroll", bp.transform, bp.OnClickDiscard, "game_REROLL", null, 0, -5);
		Set(bp, "percentReroll", Text("percentReroll", bp.transform, "", null, 2, -5));
		var free = Button("freeReroll", bp.transform, bp.OnClickFreeDiscard, "game_FREE", null, 3, -5);
		Set(bp, "freeReroll", free.gameObject);
		Set(bp, "twitchHelp", Text("twitchHelp", bp.transform, "", "game_TWITCHVOTEBONUS", 0, -6));

		var deck = Obj("deck", bp.transform, -8.45f, 0);
		Set(bp, "deck", deck.transform);
		Text("deckTitle", deck.transform, "", "game_BONUSES", 0, 4);
		var rows = new Transform[12];
		// Twelve rows 0.6 apart, from y 3 down to 3 - 0.6 × 11 = -3.6, each laying its cards out
		// to the right.
		for (int i = 0; i < rows.Length; i++)
			rows[i] = Set(Add<CustomLayout>("deckRow" + i, deck.transform, 0, 3 - 0.6f * i), "orientation", Vector3.right).transform;
		Set(bp, "content", rows);
		var owned = BonusItemPrefab("deckBonus");
		Set(owned, "registerBonus", false);
		Set(bp, "bonusPrefab", owned);
		bp.gameObject.SetActive(false);
	}
}
