/*
 * Builds the daily leaderboard panel: a controller that switches between two leaderboard types
 * through a sprite renderer and a button, labels for the date and dictionary, a downward layout
 * with a row prefab of rank, name and score, and buttons that enter from the level selection and
 * go back.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>The daily leaderboard: the day's top ten, global or friends, opened from the level selection.</summary>
public partial class SceneBuilder
{
	partial void BuildDailyLB()
	{
		var p = Panel("DailyLB");
		var controller = Add<DailyLBController>(p);
		var lb = Add<DailyLB>(p);
		Set(controller, "dailyLB", lb);
		// Two blank sprites named "global" and "friends" give the two types something to show.
		Set(controller, "logoLBType", new[] { new Sprite { name = "global" }, new Sprite { name = "friends" } });
		Set(controller, "lbTypeSpriteRenderer", Add<SpriteRenderer>("lbTypeLogo", p.transform, 6, 4));
		Button("lbType", p.transform, controller.ChangeLBType, null, null, 6, 4);
		Text("dailyLBTitle", p.transform, "", "game_RANK", 0, 4.5f);
		Set(lb, "lbName", Text("lbDate", p.transform, "", null, -3, 3.5f));
		Set(lb, "dictionaryName", Text("lbLanguage", p.transform, "", null, 3, 3.5f));
		Set(lb, "content", Set(Add<CustomLayout>("lbContent", p.transform, 0, 2.5f), "orientation", Vector3.down).transform);

		var item = Prefab("dailyLBItem");
		var row = Add<DailyLBItem>(item);
		Set(row, "_rank", Text("lbRank", item.transform, "", null, -4));
		Set(row, "_name", Text("lbPlayer", item.transform));
		Set(row, "_score", Text("lbScore", item.transform, "", null, 4));
		Set(lb, "dailyLBItem", row);

		// The scene's buttons switch the two panels directly (UIManager has no route to this one).
		var levelSelect = (GameObject)Get(ui, "levelSelect");
		// Opening hides the level selection and shows this panel; the back button below does the
		// reverse.
		UnityAction open = () => { levelSelect.SetActive(false); p.SetActive(true); };
		// Relies on the level selection holding a child named "dailyGroup".
		Button("dailyRanking", levelSelect.transform.Find("dailyGroup"), open, "game_RANK", null, 0, -1);
		Button("dailyLBBack", p.transform, () => { p.SetActive(false); levelSelect.SetActive(true); }, "game_BACKTOMENU", KeyCode.Escape, -7, 4.5f);
		Set(ui, "dailyLB", p);
	}
}
