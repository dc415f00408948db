/*
 * Builds the in-game panel under the UI root and wires its PartyManager to the game manager, the
 * zones, buttons, counters and prefabs. It then fills in the progression map, the results screen,
 * the effect prefabs and the remaining game-panel parts through helper builders. BuildGame assigns
 * the party field first because BuildProgression and BuildResults write into it, and it
 * dereferences gm and ui, so both must already be set. TilePrefab, SlotPrefab and BonusItemPrefab
 * build templates under the inactive prefabs root. PartyGraph builds the state graph that the
 * party's Animator runs, cycling rounds through StartRound, SetWord, Scoring, EndScoring and
 * CleanZones until EndRound or GameOver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shapes;
using TMPro;
using UnityEngine;

/// <summary>
/// The game panel: the party with its zones (hand, word slots, discard), its buttons and
/// counters, the progression and results panels, the effects, and the party's state machine.
/// </summary>
public partial class SceneBuilder
{
	/// <summary>
	/// Assigned in BuildGame before any sub-builder runs, because BuildProgression, BuildResults
	/// and the closing fallback loop all write into it.
	/// </summary>
	public PartyManager party;

	void BuildGame()
	{
		// Panel parents the object under the UI root and records it in the panels list.
		var p = Panel("Game");
		party = Add<PartyManager>(p);
		gm.party = party;
		Set(party, "partyData", gm.partyData);
		// The state machine is an Animator on the panel object itself, driven by the controller
		// that PartyGraph returns.
		party.fsm = Add<Animator>(p);
		party.fsm.controller = PartyGraph();
		Set(ui, "game", p);

		// Hand zone 3 units below the panel centre; its 12-by-1.2 box spans the letter row.
		var hand = Obj("hand", p.transform, 0, -3);
		hand.tag = "LetterZone";
		Add<BoxCollider2D>(hand).size = new Vector2(12, 1.2f);
		// The inner Set returns the Letters component after linking its LetterSpacer, so the party
		// receives a Letters already wired to its spacer; both live on the hand object.
		Set(party, "letters", Set(Add<Letters>(hand), "letterSpacer", Add<LetterSpacer>(hand)));
		Set(Add<CustomLayout>(hand), "space", 1.1f);
		// GetComponent finds the layout added just above, so spacing and orientation land on one
		// component that lays tiles along +x.
		Set(hand.GetComponent<CustomLayout>(), "orientation", Vector3.right);

		// Word slots sit at the panel centre; Cases receives the slot template from SlotPrefab,
		// and its layout spaces entries 1.2 apart along +x.
		var cases = Add<Cases>("slots", p.transform, 0, 0);
		Set(Add<CustomLayout>(cases.gameObject), "space", 1.2f);
		Set(cases.GetComponent<CustomLayout>(), "orientation", Vector3.right);
		Set(cases, "casePrefab", SlotPrefab());
		Set(party, "allCases", cases);

		// Discard zone at x 7, level with the hand; its collider and highlight are handed to
		// DiscardZone explicitly.
		var discard = Obj("discard", p.transform, 7, -3);
		discard.tag = "DiscardZone";
		var dz = Add<DiscardZone>(discard);
		Set(dz, "myCollider", Set(Add<BoxCollider2D>(discard), "size", new Vector2(3, 1.2f)));
		Set(dz, "zoneHighlight", Add<ZoneHighlight>("discardHighlight", discard.transform));
		Set(Add<CustomLayout>(discard), "space", 1.1f);
		Set(discard.GetComponent<CustomLayout>(), "orientation", Vector3.right);
		Set(party, "discard", dz);

		var bonuses = Add<Bonuses>("bonuses", p.transform, -7, 3);
		Set(bonuses, "prefab", BonusItemPrefab("bonusCard"));
		// Every Trigger value except ONENDROUND and NULL; ONENDROUND is the trigger the round
		// rewards on the progression map filter on.
		Set(bonuses, "triggers", Enum.GetValues(typeof(BonusSO.Trigger)).Cast<BonusSO.Trigger>().Where(t => t != BonusSO.Trigger.ONENDROUND && t != BonusSO.Trigger.NULL).ToList());
		// The owned list is a child stacked downward; Set returns the layout, and its transform
		// becomes the content parent.
		Set(bonuses, "content", Set(Add<CustomLayout>("owned", bonuses.transform), "orientation", Vector3.down).transform);
		Set(party, "bonuses", bonuses);

		Set(party, "letterPrefab", TilePrefab());
		// Return validates the word; the same key is also bound to the progression panel's start
		// button.
		var validate = Button("validate", p.transform, party.OnClickValidate, "game_VALIDATE", KeyCode.Return, 0, -1.5f);
		Add<ValidateBtnBehavior>(validate.gameObject);
		party.validateBtn = validate;
		// Backspace removes the rightmost slotted letter; blockShift is set on the returned button
		// before its behaviour is added.
		var undo = Set(Button("undo", p.transform, cases.UndoRightLetter, "game_UNDO", KeyCode.Backspace, 3, -1.5f), "blockShift", true);
		Add<UndoBtnBehavior>(undo.gameObject);
		// Delete clears all slots; with a null key this button gets no label text.
		Button("undoAll", p.transform, cases.UndoAllLetters, null, KeyCode.Delete, 4, -1.5f);
		var sort = Button("sort", p.transform, party.OrderLetter, "game_SORT", KeyCode.Space, -7, -3);
		// The sort button gets an empty text 0.6 below it, which OrderButtonTMP holds.
		Set(Add<OrderButtonTMP>(sort.gameObject), "tmp", Text("sortOrder", sort.transform, "", null, 0, -0.6f));
		Add<DiscardBtnBehavior>(Button("reroll", p.transform, party.Discard, "game_REROLL", null, 7, -4.5f).gameObject);
		Set(party, "escapeBtn", Button("menu", p.transform, ui.GoToMainMenu, "game_MENU", KeyCode.Escape, -8, 4.5f));

		// Counters are placed relative to y 3: point and mult on either side, score one row up,
		// then target, round, lives and rerolls on the top row, and word score just below.
		var counters = Obj("counters", p.transform, 0, 3);
		Counter("point", counters.transform, "ui_point", -2, 0);
		Counter("mult", counters.transform, "ui_mult", 2, 0);
		Counter("score", counters.transform, "ui_score", 0, 1);
		Counter("target", counters.transform, "ui_roundTarget", 0, 2);
		Counter("round", counters.transform, "ui_rounds", 4, 2);
		Counter("lives", counters.transform, "ui_lives", -4, 2);
		Counter("rerolls", counters.transform, "ui_discard", 6, 2);
		Counter("wordScore", counters.transform, "ui_wordScore", 0, -0.5f);
		Set(Add<ScoreBar>("scoreBar", counters.transform), "eventID", "ui_completion");
		Add<ScoreScript>(counters);
		// Set returns the TotalScore; its text is a sibling under counters, not a child of the
		// total object.
		Set(Add<TotalScore>("total", counters.transform), "totalScoreTMP", Text("totalScore", counters.transform));

		// These builders run after party is assigned; BuildProgression and BuildResults store
		// their panels on it.
		BuildProgression(p);
		BuildResults(p);
		BuildEffects();
		BuildBonusPanel(p);
		BuildBagPanels(p);
		BuildTutorial(p);
		BuildGameExtras(p);
		BuildTwitch(p);
		// Any of these party fields still empty after the builders above gets a bare child object
		// of the same name, so none stays null; Get throws if the field name does not exist.
		foreach (var field in new[] { "bagPanel", "infoPanel", "bonusListPanel" })
			if (Get(party, field) == null) Set(party, field, Obj(field, p.transform));
		// Same fallback for bonusPanel, which instead gets a child carrying a BonusPanel
		// component.
		if (Get(party, "bonusPanel") == null) Set(party, "bonusPanel", Add<BonusPanel>("bonusPanel", p.transform));
	}

	// Parts of the game panel built in their own files.
	partial void BuildBonusPanel(GameObject game);
	partial void BuildBagPanels(GameObject game);
	partial void BuildTutorial(GameObject game);
	partial void BuildGameExtras(GameObject game);
	partial void BuildTwitch(GameObject game);

	/// <summary>
	/// An initially empty text plus a TMPEventReceiver that is given the event id and the text it
	/// targets, placed at x, y under parent.
	/// </summary>
	TextMeshPro Counter(string name, Transform parent, string id, float x, float y)
	{
		var t = Text(name, parent, "", null, x, y);
		Set(Set(Add<TMPEventReceiver>(t.gameObject), "id", id), "textMeshPro", t);
		return t;
	}

	/// <summary>A letter tile: its scripts and collider on the root, the visual on a child.</summary>
	LetterScripts TilePrefab()
	{
		// Template under the inactive prefabs root, tagged Letter.
		var tile = Prefab("tile");
		tile.tag = "Letter";
		var col = Add<BoxCollider2D>(tile);
		var ls = Add<LetterScripts>(tile);
		var li = Add<LetterInteractor>(tile);
		// LetterInteractor and LetterScripts reference each other, and the interactor also holds
		// the root collider.
		Set(li, "boxCollider", col);
		Set(li, "letterScripts", ls);
		Set(ls, "letterInteractor", li);
		ls.tooltip = Add<Tooltip>(tile);
		// The visual is a child named visual, carrying the letter and points texts.
		Set(ls, "letterVisual", Visual(tile.transform));
		return ls;
	}

	/// <summary>A word slot: tag Case, its collider, an Insert marker and its bonus labels.</summary>
	CasesScript SlotPrefab()
	{
		var slot = Prefab("slot");
		slot.tag = "Case";
		var cs = Set(Add<CasesScript>(slot), "showTooltip", false);
		Set(cs, "myCollider", Add<BoxCollider2D>(slot));
		cs.zoneHighlight = Add<ZoneHighlight>("highlight", slot.transform);
		// The Insert marker is a thin child 0.2 wide at x -0.55, left of the slot centre, tagged
		// Insert.
		var insert = Obj("insert", slot.transform, -0.55f, 0);
		insert.tag = "Insert";
		Set(Add<BoxCollider2D>(insert), "size", new Vector2(0.2f, 1));
		cs.insertHighlight = Add<ZoneHighlight>(insert);
		// Bonus content sits 0.8 above the slot, stacks upward and has a polygon background.
		var content = Obj("content", slot.transform, 0, 0.8f);
		var cc = Add<CaseContent>(content);
		Set(cc, "content", Set(Add<CustomLayout>(content), "orientation", Vector3.up));
		cc.backGround = Add<PolygonCreator>("background", content.transform);
		Set(cs, "caseContent", cc);
		Set(cs, "bonusContent", content.transform);
		// Bonus labels are a separate template under the prefabs root rather than a child of the
		// slot; the slot keeps a reference to its CaseBonusAnimation.
		var label = Prefab("slotBonus");
		Add<BoxCollider2D>(label);
		Set(Add<CaseBonusAnimation>(label), "textMeshPro", Text("text", label.transform));
		Set(cs, "bonusPrefab", label.GetComponent<CaseBonusAnimation>());
		// The mini bonus template is just a SpriteRenderer on its own prefab object.
		Set(cs, "miniBonusPrefab", Add<SpriteRenderer>(Prefab("slotMiniBonus")));
		return cs;
	}

	/// <summary>
	/// Card template named by the caller; tipsGO and tipsTMP point at the tips child and the
	/// description text inside it.
	/// </summary>
	BonusItem BonusItemPrefab(string name)
	{
		var card = Prefab(name);
		var bi = Add<BonusItem>(card);
		Set(bi, "myCollider2D", Add<BoxCollider2D>(card));
		Set(bi, "bonusNameTMP", Text("name", card.transform));
		var tips = Obj("tips", card.transform);
		Set(bi, "tipsGO", tips);
		Set(bi, "tipsTMP", Text("desc", tips.transform));
		Set(bi, "triggerTooltip", Add<Tooltip>("trigger", card.transform));
		Set(bi, "triggerTooltip2", Add<Tooltip>("trigger2", card.transform));
		return bi;
	}

	void BuildProgression(GameObject game)
	{
		// The progression panel is a child of the game panel and is also stored on the party.
		var p = Add<ProgressionPanel>("progression", game.transform);
		party.progressionPanel = p;
		// RoundPositionner and the panel hold references to each other.
		var content = Add<RoundPositionner>("rounds", p.transform);
		Set(content, "progressionPanel", p);
		Set(p, "content", content);
		Set(p, "button", Button("next", p.transform, p.OnClick, "game_START", KeyCode.Return, 0, -4));
		var item = Prefab("round");
		var pi = Add<ProgressionItem>(item);
		Set(pi, "progressionPanel", p);
		var rewards = Add<RoundRewards>("rewards", item.transform);
		// Round rewards filter on ONENDROUND, the trigger left out of the game panel's bonus list.
		Set(rewards, "trigger", BonusSO.Trigger.ONENDROUND);
		Set(rewards, "polygonCreator", Add<PolygonCreator>("background", rewards.transform));
		var info = Prefab("roundReward");
		Set(Add<BonusSmallInfo>(info), "textMeshPro", Text("text", info.transform));
		Set(rewards, "bonusPrefab", info.GetComponent<BonusSmallInfo>());
		Set(pi, "roundRewards", rewards);
		Set(pi, "animator", Add<ProgressionItemAnimation>("animation", item.transform));
		Set(p, "prefab", pi);
		var word = Prefab("roundWord");
		Set(Add<WordProgressionItem>(word), "wordTMP", Text("word", word.transform));
		Set(p, "wordPrefab", word.GetComponent<WordProgressionItem>());
		Set(p, "discPrefab", Add<Disc>(Prefab("dot")));
	}

	void BuildResults(GameObject game)
	{
		// The party receives the results panel as its GameObject under endPanel.
		var end = Add<VictoryPanel>("results", game.transform);
		Set(party, "endPanel", end.gameObject);
		Set(end, "gameData", gm.gameData);
		var header = Obj("header", end.transform, 0, 4);
		Set(end, "result", Text("result", header.transform));
		Text("totalLabel", header.transform, "", "game_TOTAL", 0, -1);
		var content = Obj("words", end.transform);
		Set(end, "content", content.transform);
		// The two nested Sets return the layout after setting a downward orientation and a spacing
		// of 0.6.
		Set(end, "customLayoutContent", Set(Set(Add<CustomLayout>(content), "orientation", Vector3.down), "space", 0.6f));
		var w = Prefab("resultWord");
		var ew = Add<EndItemWord>(w);
		Set(end, "endItemWord", ew);
		var b = Prefab("resultBonus");
		Set(end, "endItemBonus", Add<EndItemBonus>(b));
		// Only the endless button is kept on the panel, as a GameObject; the back-to-menu button
		// is not referenced.
		Set(end, "endlessButton", Button("endless", end.transform, end.OnClickEndless, "game_ENDLESS", null, 4, -4).gameObject);
		Button("end", end.transform, end.OnClickEnd, "game_BACKTOMENU", null, 0, -4);
		var rank = Obj("rank", end.transform, 4, 4);
		Set(end, "rank", rank);
		Set(end, "numRank", Text("rankNumber", rank.transform));
		Set(end, "scroller", Add<ScrollContent>("scroll", end.transform));
	}

	void BuildEffects()
	{
		var effects = new List<GameObject>();
		// Each call makes a prefab named effect plus the enum name (MULT gives effectMULT), tags
		// the component with that type and appends the prefab to the list.
		GameObject Effect<T>(BonusSO.EffectType type) where T : Effect
		{
			var go = Prefab("effect" + type);
			Add<T>(go).effectType = type;
			effects.Add(go);
			return go;
		}
		// Component classes are shared: PointEffect serves POINT and WORDSCORE, LetterEffect
		// serves IMPROVE and SPECIAL, and BasicEffect serves BASIC, REROLL and ENERGY.
		Effect<PointEffect>(BonusSO.EffectType.POINT);
		Effect<MultEffect>(BonusSO.EffectType.MULT);
		Effect<PointEffect>(BonusSO.EffectType.WORDSCORE);
		Effect<LetterEffect>(BonusSO.EffectType.IMPROVE);
		Effect<LetterEffect>(BonusSO.EffectType.SPECIAL);
		Effect<BasicEffect>(BonusSO.EffectType.BASIC);
		Effect<BasicEffect>(BonusSO.EffectType.REROLL);
		Effect<BasicEffect>(BonusSO.EffectType.ENERGY);
		Effect<SpecialExplodeEffect>(BonusSO.EffectType.SPECIALEXPLODE);
		// The particle manager receives all nine prefabs in this order.
		Set(gm.particleManager, "effectPrefab", effects);
	}

	/// <summary>The party's state machine (DESIGN.md "The party state machine").</summary>
	public static AnimatorController PartyGraph()
	{
		var c = new AnimatorController();
		// Menu has no behaviour, and it is left only through NewGame or LoadGame.
		var menu = c.AddState("Menu");
		var init = c.AddState("InitGame", ScriptableObject.CreateInstance<FSM_InitGame>());
		var load = c.AddState("LoadGame", ScriptableObject.CreateInstance<FSMLoadGame>());
		var intro = c.AddState("IntroProgression", ScriptableObject.CreateInstance<FSMIntroProgression>());
		var start = c.AddState("StartRound", ScriptableObject.CreateInstance<FSM_StartRound>());
		var word = c.AddState("SetWord", ScriptableObject.CreateInstance<FSMSetWord>());
		var scoring = c.AddState("Scoring", ScriptableObject.CreateInstance<FSM_Scoring>());
		var endScoring = c.AddState("EndScoring", ScriptableObject.CreateInstance<FSM_EndScoring>());
		var clean = c.AddState("CleanZones", ScriptableObject.CreateInstance<FSM_CleanZones>());
		var endRound = c.AddState("EndRound", ScriptableObject.CreateInstance<FSM_EndRound>());
		var bonus = c.AddState("Bonus", ScriptableObject.CreateInstance<FSM_Bonus>());
		var over = c.AddState("GameOver", ScriptableObject.CreateInstance<FSM_GameOver>());
		// Predicates on the Animator's RoundEnd bool, used to split the CleanZones exit.
		Func<Animator, bool> roundEnd = a => a.GetBool("RoundEnd"), notRoundEnd = a => !a.GetBool("RoundEnd");
		c.AddTransition(menu, init, new[] { "NewGame" });
		c.AddTransition(menu, load, new[] { "LoadGame" });
		// InitGame and LoadGame both lead to IntroProgression on GameIsInit, and the same trigger
		// then moves on to StartRound.
		c.AddTransition(init, intro, new[] { "GameIsInit" });
		c.AddTransition(load, intro, new[] { "GameIsInit" });
		c.AddTransition(intro, start, new[] { "GameIsInit" });
		c.AddTransition(start, word, new[] { "RoundIsInit" });
		c.AddTransition(word, scoring, new[] { "ValidWord" });
		c.AddTransition(scoring, endScoring, new[] { "Continue" });
		c.AddTransition(endScoring, clean, new[] { "Continue" });
		// One ScoringFinish has three exits from CleanZones: RoundEnd true goes to EndRound;
		// otherwise Lives below 1 goes to GameOver and 1 or more starts a new round. For example,
		// RoundEnd false with Lives 0 ends the game, while Lives 2 returns to StartRound. The two
		// Lives tests are complementary, so exactly one of the non-round-end exits matches.
		c.AddTransition(clean, endRound, new[] { "ScoringFinish" }, roundEnd);
		c.AddTransition(clean, over, new[] { "ScoringFinish" }, notRoundEnd, a => a.GetInteger("Lives") < 1);
		c.AddTransition(clean, start, new[] { "ScoringFinish" }, notRoundEnd, a => a.GetInteger("Lives") >= 1);
		c.AddTransition(endRound, bonus, new[] { "Continue" });
		// EndRound branches on the trigger: Continue goes to Bonus, Victory to GameOver.
		c.AddTransition(endRound, over, new[] { "Victory" });
		c.AddTransition(bonus, start, new[] { "Continue" });
		// Endless leads from GameOver to Bonus and so back into the round loop; no transition here
		// returns to Menu.
		c.AddTransition(over, bonus, new[] { "Endless" });
		return c;
	}
}
