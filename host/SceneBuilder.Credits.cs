/*
 * Builds the credits panel: three section anchors stacked at y 0, -5 and -10 inside an
 * autoscrolling window that runs from the content to an end marker at y -20. CreditsPanel and
 * CreditMaker both receive these section transforms and the one item prefab. It also places a
 * credit-unlock pop on the game panel.
 */
using TMPro;
using UnityEngine;

/// <summary>The credits panel (hidden names until found), its item prefab, and the pop shown in a run when a name is found.</summary>
public partial class SceneBuilder
{
	partial void BuildCredits()
	{
		var p = Panel("Credits");
		Text("creditsTitle", p.transform, "", "game_CREDITS", 0, 4.5f);
		Button("creditsBack", p.transform, ui.GoToMainMenu, "game_BACKTOMENU", KeyCode.Escape, -7, 4.5f);

		var (scroll, content) = ScrollWindow("creditsScroll", p.transform, 8, "creditsContent", 3);
		var special = Obj("creditsSpecial", content.transform);
		var early = Obj("creditsEarly", content.transform, 0, -5);
		var thanks = Obj("creditsThanks", content.transform, 0, -10);
		Set(scroll, "autoscroll", true);
		scroll.start = content.transform;
		scroll.end = Obj("creditsEnd", content.transform, 0, -20).transform;

		var item = Prefab("CreditItem");
		var ci = Add<CreditItem>(item);
		Set(ci, "text", Text("creditText", item.transform));
		ci.anchor = Obj("anchor", item.transform, 0, -0.8f).transform;
		// Nested credit items stack downward below the anchor, 0.6 apart.
		Set(Set(Add<CustomLayout>(ci.anchor.gameObject), "orientation", Vector3.down), "space", 0.6f);
		// The four arrays are read in parallel: entry 0 is bold, size 8, on black; entry 3 is
		// normal, size 4, on a clear background.
		Set(ci, "textColor", new[] { Color.white, Color.white, Color.white, Color.white });
		Set(ci, "textStyle", new[] { FontStyles.Bold, FontStyles.Bold, FontStyles.Bold, FontStyles.Normal });
		Set(ci, "fontSize", new[] { 8f, 6f, 5f, 4f });
		Set(ci, "bgColor", new[] { Color.black, Color.black, Color.black, Color.clear });

		var panel = Add<CreditsPanel>(p);
		Set(panel, "specialContent", special.transform);
		Set(panel, "earlyContent", early.transform);
		Set(panel, "thanksContent", thanks.transform);
		Set(panel, "prefab", ci);
		var maker = Add<CreditMaker>(content);
		Set(maker, "prefab", ci);
		Set(maker, "content", content.transform);
		Set(maker, "love", special.transform);
		Set(maker, "early", early.transform);
		Set(maker, "special", thanks.transform);
		Set(ui, "Credits", p);

		// Placed on the game panel, so BuildGame has to have run first; BuildUI calls it before
		// BuildCredits.
		var unlock = Add<CreditUnlock>("creditUnlock", ((GameObject)Get(ui, "game")).transform, 0, 2);
		Text("creditUnlockLabel", unlock.transform, "", "game_CREDITS");
	}
}
