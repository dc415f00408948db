/*
 * Builds the achievements panel and wires its references by field name: a scroll window holding
 * two downward columns at x -4 and x 4, an item prefab with its text and a "[x]" check box, and a
 * back button bound to Escape. The panel is registered on ui under "Achievements", so BuildUI's
 * placeholder loop leaves that entry alone.
 */
using UnityEngine;

/// <summary>The achievements panel: two pooled columns of items in a scroll window, and a way back.</summary>
public partial class SceneBuilder
{
	partial void BuildAchievements()
	{
		var p = Panel("Achievements");
		var panel = Add<AchievementsPanel>(p);
		Text("achievementsTitle", p.transform, "", "game_ACHIVEMENTS", 0, 4.5f);
		Button("achievementsBack", p.transform, ui.GoToMainMenu, "game_BACKTOMENU", KeyCode.Escape, -7, 4.5f);

		var (scroll, content) = ScrollWindow("achievementsScroll", p.transform, 8, "achievementsContent");
		Set(panel, "scroller", scroll);
		Set(panel, "content1", Column("achievementsColumn1", content.transform, -4));
		Set(panel, "content2", Column("achievementsColumn2", content.transform, 4));

		var item = Prefab("AchievementsItem");
		var ai = Add<AchievementsItem>(item);
		Set(ai, "textMeshPro", Text("achievementText", item.transform));
		var check = Obj("checkBox", item.transform, -3.5f, 0);
		Text("achievementDone", check.transform, "[x]");
		Set(ai, "checkBox", check);
		Set(panel, "prefab", item);

		Set(ui, "Achievements", p);
	}

	/// <summary>
	/// A CustomLayout that stacks its children downward, 0.6 apart.
	/// </summary>
	static CustomLayout Column(string name, Transform parent, float x)
	{
		var c = Add<CustomLayout>(name, parent, x, 0);
		Set(c, "space", 0.6f);
		Set(c, "orientation", Vector3.down);
		return c;
	}
}
