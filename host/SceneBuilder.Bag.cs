using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The panels over the party that pause it while open (LetterBagPanel): the letter bag with its
/// letters and bonuses tabs, the owned-bonus list opened from the square beside the owned bonuses,
/// and the info panel on the letter kinds (its descriptions have text-link tooltips); and the
/// buttons that open them.
/// </summary>
public partial class SceneBuilder
{
	partial void BuildBagPanels(GameObject game)
	{
		var card = BonusItemPrefab("bagBonus");
		Set(card, "registerBonus", false);

		var bag = PausePanel("bagPanel", game.transform, "game_BAG", "closeBag");
		var tabs = Add<TabSelector>(bag.gameObject);
		Set(tabs, "tabButtons", new List<Button3D>
		{
			Button("lettersTab", bag.transform, () => tabs.SetPanel(0), "game_LETTERS", null, -2, 3.5f),
			Button("bonusesTab", bag.transform, () => tabs.SetPanel(1), "game_BONUSES", null, 2, 3.5f),
		});
		Set(tabs, "tabPanel", new List<GameObject> { LetterTab(bag.transform), BonusTab("bagBonuses", bag.transform, card) });
		Set(party, "bagPanel", bag.gameObject);
		var open = Button("bag", game.transform, bag.Open, "game_BAG", null, -7, -4.5f);
		Set(Add<BagBtnInteractability>(open.gameObject), "button", open);
		Add<Tooltip>(open.gameObject).tipKey = "tooltip_BAG";

		var list = PausePanel("bonusList", game.transform, "game_BONUSES", "closeBonusList");
		BonusTab("ownedBonuses", list.transform, card);
		Set(party, "bonusListPanel", list.gameObject);
		var square = Obj("bonusSquare", game.transform, -7, 4);
		Add<BoxCollider2D>(square);
		Add<SquareBonusOpenPanel>(square);

		var info = PausePanel("infoPanel", game.transform, "game_HOWDOESITWORK", "closeInfo");
		var kinds = new[] { "IMPROVE", "BOLD", "ITALIC", "UNDERLINE", "SPECIAL", "JOKER", "SUPER", "EXCLAMATION" };
		for (int i = 0; i < kinds.Length; i++)
		{
			Text("title" + kinds[i], info.transform, "", "tooltip_title_" + kinds[i], -6, 3.5f - i);
			var desc = Text("info" + kinds[i], info.transform, "", "tooltip_desc_" + kinds[i], 1, 3.5f - i);
			Add<BoxCollider2D>(desc.gameObject);
			Add<TMP_Tooltip>(desc.gameObject);
		}
		Set(party, "infoPanel", info.gameObject);
		Button("info", game.transform, info.Open, "game_INFOS", null, -5, -4.5f);
	}

	/// <summary>A panel in front of the party, built closed, with its title and its close button.</summary>
	LetterBagPanel PausePanel(string name, Transform parent, string titleKey, string close)
	{
		var p = Add<LetterBagPanel>(name, parent);
		p.transform.localPosition = new Vector3(0, 0, -5);
		Text(name + "Title", p.transform, "", titleKey, 0, 4.5f);
		Button(close, p.transform, p.Close, "game_RESUME", null, 7, 4.5f);
		p.gameObject.SetActive(false);
		return p;
	}

	/// <summary>The bag's letters: one pooled "bagLetter" per kind of tile left, with its count and tooltip.</summary>
	GameObject LetterTab(Transform parent)
	{
		var tab = Add<LetterTab>("letterTab", parent);
		var content = Obj("bagLetters", tab.transform, -5.4f, 2.5f);
		Set(Set(Add<CustomGridLayout>(content), "space", new Vector3(1.2f, -1.3f, 0)), "maxCol", 10);
		Set(tab, "contentLetter", content.transform);
		var item = Prefab("bagLetter");
		Add<BoxCollider2D>(item);
		var lib = Add<LetterInBagPrefab>(item);
		Set(lib, "letterVisual", Visual(item.transform));
		Set(lib, "number", Text("count", item.transform, "", null, 0, -0.6f));
		Set(lib, "tooltip", Add<Tooltip>(item));
		Set(tab, "letterInBag", lib);
		return tab.gameObject;
	}

	/// <summary>The owned bonuses as cards in a vertical scroll window.</summary>
	GameObject BonusTab(string name, Transform parent, BonusItem card)
	{
		var tab = Add<BonusTab>(name, parent);
		var (scroll, content) = ScrollWindow(name + "Window", tab.transform, 7, name + "Content", 3);
		Set(Set(Add<CustomLayout>(content), "space", 1.5f), "orientation", Vector3.down);
		scroll.start = Obj(name + "Start", content.transform).transform;
		scroll.end = Obj(name + "End", content.transform).transform;
		Set(tab, "contentBonuses", content.transform);
		Set(tab, "endTransform", scroll.end);
		Set(tab, "scrollContent", scroll);
		Set(tab, "bonusInBag", card);
		return tab.gameObject;
	}
}
