/*
 * Adds what the other builders leave out. BuildGameExtras reads the party's end panel and its
 * VictoryPanel fields, so it must follow the game panel's build. BuildDemo runs last in BuildUI
 * and then builds the word checker and the window parts, which need the level selection's
 * dictionary pop-up and gm.cam.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rest of the surface: pad cursor, debug menu and results picture on the game panel; the
/// demo panel and the main menu's demo intro; the word checker in the dictionary pop-up; the
/// window's size keeper and the camera sizer.
/// </summary>
public partial class SceneBuilder
{
	partial void BuildGameExtras(GameObject game)
	{
		Set(Add<PadManager>(game), "fakeCursor", Obj("padCursor", game.transform).transform);
		BuildDebugMenu(game);

		var end = ((GameObject)Get(party, "endPanel")).GetComponent<VictoryPanel>();
		var picture = Add<ScreenToClipboard>(end.gameObject);
		// Reuses the victory panel's own layout content and endless button for the picture
		// component.
		Set(picture, "content", Get(end, "customLayoutContent"));
		Set(picture, "endlessBtn", Get(end, "endlessButton"));
		Set(picture, "offsetStart", new Vector3(-2.5f, 1.5f, 0));
		// The capture corners are offset by ±2.5 in x and ±1.5 in y.
		Set(picture, "offsetEnd", new Vector3(2.5f, -1.5f, 0));
		Text("pictureLabel", Button("picture", end.transform, picture.Take, null, null, -4, -4).transform, "Picture");
	}

	void BuildDebugMenu(GameObject game)
	{
		var menu = Add<DebugMenu>("debugMenu", game.transform);
		var content = Obj("debugContent", menu.transform);
		Set(menu, "content", content);
		Set(menu, "bonusDB", gm.gameData.bonusDB);
		Set(menu, "bonusDD", Add<TMP_Dropdown>("debugBonusList", content.transform));
		// Shared with Field: each call puts an input and its Set button on row y and then moves
		// down one, giving rows 4, 3, 2 and 1, so the remaining controls sit at 0, -1 and -2.
		float y = 4;
		void Field(string field, string name, UnityEngine.Events.UnityAction action)
		{
			var input = Add<TMP_InputField>(name, content.transform, 6, y);
			Add<BoxCollider2D>(input.gameObject);
			// Each input gets its own text object to display the typed value.
			input.textComponent = Text(name + "Text", input.transform);
			Set(menu, field, input);
			Button(name + "Set", content.transform, action, null, null, 8, y);
			y -= 1;
		}
		Field("scoreIF", "debugScore", menu.SetScore);
		Field("energyIF", "debugLives", menu.SetEnergy);
		Field("rerollIF", "debugRerolls", menu.SetReroll);
		Field("letterIF", "debugLetters", menu.SetLetter);
		Button("debugAddBonus", content.transform, menu.AddBonus, null, null, 8, y);
		Button("debugCopy", content.transform, menu.SaveToClipboard, null, null, 6, y - 1);
		Button("debugLoad", content.transform, menu.LoadFromClipbloard, null, null, 8, y - 1);
		Set(menu, "letterContent", Obj("debugHand", content.transform, 6, y - 2).transform);

		var letter = Prefab("debugLetter");
		var dl = Add<DebugLetter>(letter);
		Set(dl, "btnImg", Add<Image>(letter));
		Set(dl, "letterTmp", Add<TextMeshProUGUI>("letter", letter.transform));
		Set(dl, "button", Add<UnityEngine.UI.Button>(letter));
		Set(menu, "debugLetterPrefab", dl);
	}

	partial void BuildDemo()
	{
		var p = Panel("Demo");
		var wishlist = Add<WishlistPanel>(p);
		Set(wishlist, "urlToOpen", "https://store.example.com/EXAMPLE");
		// The second button's link comes from GameData.
		Set(wishlist, "urlToDiscord", gm.gameData.discordURL);
		Text("demoThanks", p.transform, "DEMO", null, 0, 3);
		Text("wishlistLabel", Button("wishlist", p.transform, wishlist.OnClickWishlist, null, null, -3, -2).transform, "Wishlist");
		Button("demoDiscord", p.transform, wishlist.OnClickDiscord, "game_CFBDISCORD", null, 0, -2);
		Button("demoQuit", p.transform, wishlist.QuitApp, "game_BACKTOMENU", KeyCode.Escape, 3, -2);
		Set(ui, "Demo", p);

		// The main menu's demo intro: the DEMO letters and the wishlist button, shown in a demo build only.
		var main = (GameObject)Get(ui, "mainMenu");
		var menu = main.GetComponent<MainMenuPanel>();
		var title = Obj("demoTitle", main.transform, 0, 2);
		Set(Add<DemoDesactivator>(title), "demoState", false);
		// Steps of 1.25 from -1.875 give -1.875, -0.625, 0.625 and 1.875, centring the four
		// letters on x 0.
		float x = -1.875f;
		foreach (var l in new[] { "d", "e", "m", "o" })
		{
			// Fills the menu fields "letterd" through "lettero" with objects named "demoD" through
			// "demoO".
			Set(menu, "letter" + l, Text("demo" + l.ToUpper(), title.transform, l.ToUpper(), null, x).transform);
			x += 1.25f;
		}
		var button = Button("menuWishlist", main.transform, wishlist.OnClickWishlist, null, null, 6.5f, 2);
		Text("menuWishlistLabel", button.transform, "Wishlist");
		Set(Add<DemoDesactivator>(button.gameObject), "demoState", false);
		Set(menu, "wishlistBTN", button.transform);

		// Built here because BuildDemo is the last builder BuildUI calls.
		BuildWordChecker();
		BuildWindow();
	}

	/// <summary>The word checker inside the level selection's dictionary pop-up.</summary>
	void BuildWordChecker()
	{
		// Goes from the level selection panel to its LevelSelect component and then to that
		// component's dictPopup field.
		var popup = (GameObject)Get(((GameObject)Get(ui, "levelSelect")).GetComponent<LevelSelect>(), "dictPopup");
		Text("checkerTitle", popup.transform, "", "game_WORDCHECKER", 0, -1);
		var canvas = Add<Canvas>("checkerCanvas", popup.transform, 0, -2);
		var tester = Add<WordTester>(canvas.gameObject);
		Set(tester, "canvas", canvas);
		var input = Add<TMP_InputField>("checker", canvas.transform);
		Add<BoxCollider2D>(input.gameObject);
		input.textComponent = Text("checkerText", input.transform);
		// Every edit of the input calls tester.OnTextUpdate.
		input.onValueChanged.AddListener(tester.OnTextUpdate);
		// The check and cross marks both sit at x 2 on the checker canvas.
		Set(tester, "check", Text("checkMark", canvas.transform, "\u2714", null, 2).transform);
		Set(tester, "cross", Text("crossMark", canvas.transform, "\u2718", null, 2).transform);
	}

	/// <summary>The window's aspect keeper and the camera sizer (the camera frames x -8.8..8.8 and y down to -4.9).</summary>
	void BuildWindow()
	{
		Add<ResizeWindow>(gm.gameObject);
		// The camera sizer is given a point at y -4.9 and another at x -8.8.
		Set(Set(Add<CamSizer>(gm.cam.gameObject), "top", new Vector3(0, -4.9f, 0)), "left", new Vector3(-8.8f, 0, 0));
	}
}
