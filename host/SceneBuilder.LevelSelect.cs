/*
 * Builds the level selection panel: a LevelSelect component wired to its texts, the classic group
 * with its difficulty chooser, the daily group, resume, a dictionary pop-up, back, and a seed
 * input field. Each button calls the LevelSelect or DifficultyChooser method it is given.
 */
using Shapes;
using TMPro;
using UnityEngine;

/// <summary>The level selection: difficulty, classic and daily starts, resume, seed entry.</summary>
public partial class SceneBuilder
{
	partial void BuildLevelSelect()
	{
		var p = Panel("LevelSelect");
		Add<ContextSetter>(p);
		// LevelSelect sits on the panel object beside ContextSetter; ui.levelSelect stores the
		// panel, not the component.
		var ls = Add<LevelSelect>(p);
		Set(ui, "levelSelect", p);
		Set(ls, "language", Text("language", p.transform, "", null, 0, 4));
		Set(ls, "resetinTMP", Text("resetIn", p.transform, "", null, 4, 2));

		var classic = Obj("classicGroup", p.transform, -3, 0);
		Set(ls, "classicGO", classic);
		Button("classic", classic.transform, ls.OnClicClassic, "game_CLASSIC", null, 0, 0);
		var chooser = Add<DifficultyChooser>("difficulty", classic.transform, 0, 2);
		Set(chooser, "difficultyTMP", Text("difficultyName", chooser.transform));
		Set(chooser, "difficultyExplainTMP", Text("difficultyExplain", chooser.transform, "", null, 0, -1));
		Set(chooser, "dotsLayout", Obj("dots", chooser.transform, 0, 1).transform);
		Set(chooser, "discPrefab", Add<Disc>(Prefab("difficultyDot")));
		// Previous and next step the difficulty, placed on either side of its name at x -2 and 2.
		Button("prevDifficulty", chooser.transform, chooser.PreviousDifficulty, null, null, -2, 0);
		Button("nextDifficulty", chooser.transform, chooser.NextDifficulty, null, null, 2, 0);

		var daily = Obj("dailyGroup", p.transform, 3, 0);
		Set(ls, "dailyGO", daily);
		Button("daily", daily.transform, ls.OnClickDaily, "game_DAILY", null, 0, 0);

		var load = Button("resume", p.transform, ls.OnLoadGame, "game_RESUME", null, 0, -2);
		Set(ls, "loadGameGO", load.gameObject);
		Button("dictionary", p.transform, ls.ToggleDictPopUp, "game_DICTIONARY", null, 0, 3);
		var popup = Obj("dictPopup", p.transform);
		Set(ls, "dictPopup", popup);
		Set(ls, "dictPopupTMP", Text("dictExplain", popup.transform));
		Button("back", p.transform, ls.BackToMenu, "game_BACKTOMENU", KeyCode.Escape, -6, -4);

		// The seed field's TMP_InputField sits on a child of a Canvas, with its own collider.
		var seed = Add<Canvas>("seedCanvas", p.transform, 0, -3);
		Set(ls, "seedCanvas", seed);
		var field = Obj("seed", seed.transform);
		Add<BoxCollider2D>(field);
		Set(ls, "seedIF", Add<TMP_InputField>(field));
	}
}
