/*
 * Builds the persistent objects first and then every UI panel. BuildManagers must run before
 * BuildUI, because panel builders read gm, for example gm.gameData and gm.cam. Inside BuildUI the
 * order matters as well: later builders fetch earlier panels through Get(ui, …), Credits needing
 * "game", DailyLB needing "levelSelect" and Demo needing "mainMenu". Any panel that is still unset
 * gets an empty placeholder, and every panel but the first in panels is then hidden.
 */
using System.Linq;
using Lexone.UnityTwitchChat;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

/// <summary>The managers, the splash, the transition, the language selection and the main menu.</summary>
public partial class SceneBuilder
{
	void BuildManagers()
	{
		var cam = Add<Camera>("Main Camera", root.transform);
		cam.gameObject.tag = "MainCamera";
		// The MainCamera tag lets Camera.main find this camera, and Player uses Camera.main for
		// all its pointer positions.
		cam.transform.localPosition = new Vector3(0, 0, -10);

		var go = Obj("GameManager", root.transform);
		gm = Add<GameManager>(go);
		gm.cam = cam;
		// Each asset is looked up by name through DataLoader.Get; a missing, non-abstract
		// ScriptableObject type is created blank there.
		gm.version = data.Get<VersionSO>("VersionSO");
		gm.credits = data.Get<CreditsSO>("CreditsSO");
		gm.gameData = data.Get<GameData>("GameData");
		gm.options = data.Get<OptionsSO>("OptionsSO");
		gm.partyData = data.Get<PartyData>("PartyData");
		Add<SoundManager>(go);
		gm.steam = Add<SteamScript>(go);
		Add<IRC>(go);
		gm.twitchManager = Add<TwitchIRCManager>(go);
		gm.contextManager = Add<ContextManager>(go);
		// Set returns the component it filled, so the assignment and the wiring fit in one
		// expression.
		gm.achievementsManager = Set(Add<AchievementsManager>(go), "achivementsDB", data.Get<AchivementsDB>("AchivementsDB"));
		gm.particleManager = Add<ParticleManager>("Particles", go.transform);
		gm.tooltipManager = Add<TooltipManager>("Tooltips", go.transform);
		BuildTooltips(gm.tooltipManager);
		gm.wordy = Add<Wordy>("Wordy", root.transform);
		// The tutorials are ordered by asset name, that is, by the names of their data files.
		Set(gm.wordy, "tutos", data.All<WordyTutoSO>().OrderBy(w => w.name).ToList());
	}

	void BuildTooltips(TooltipManager tm)
	{
		var tip = Prefab("Tooltip");
		var tp = Add<TooltipPrefab>(tip);
		Set(tp, "textMeshPro", Text("tooltipText", tip.transform));
		Set(tp, "bounds", new Bounds(Vector3.zero, new Vector3(20, 10, 100)));
		Set(tp, "backgroundPC", Add<PolygonCreator>("background", tip.transform));
		Set(tp, "backgroundPC2", Add<PolygonCreator>("background2", tip.transform));
		Set(tp, "targetFollower", Add<TargetFollower>(tip));
		Set(tm, "tooltipPrefab", tip);
		Set(tm, "smallTooltip", Add<SmallTooltip>(Prefab("SmallTooltip")));
	}

	void BuildUI()
	{
		ui = Add<UIManager>("UI", root.transform);
		gm.uiManager = ui;

		var splash = Panel("Splash");
		Set(Add<PouletTitle>(splash), "videoPlayer", Add<VideoPlayer>(splash));
		Set(ui, "pouletVideo", splash);

		var transition = Add<Transition>("Transition", ui.transform);
		var anim = Add<Animation>(transition.gameObject);
		// A one-second clip with an event at 0.5 s that calls OnSwitch, halfway through the
		// transition.
		anim.clip = new AnimationClip { name = "transition", length = 1f };
		anim.clip.AddEvent(new AnimationEvent { time = 0.5f, functionName = "OnSwitch" });
		Set(transition, "anim", anim);
		Set(ui, "transition", transition);

		BuildLanguageSelection();
		BuildMainMenu();
		BuildGame();
		BuildLevelSelect();
		BuildOptions();
		BuildAchievements();
		BuildCredits();
		BuildDailyLB();
		BuildDemo();
		// Panels whose builders assigned nothing get an empty named panel, so the UIManager field
		// is never left null.
		foreach (var name in new[] { "options", "game", "levelSelect", "dailyLB", "Achievements", "Credits", "Demo" })
			if (Get(ui, name) == null) Set(ui, name, Panel(name));
		// Only the first panel recorded stays active.
		foreach (var p in panels.Skip(1)) p.SetActive(false);
	}

	// Each panel is built in its own file.
	partial void BuildLevelSelect();
	/// <summary>
	/// A partial method with no body anywhere compiles to nothing and its call in BuildUI is
	/// dropped, so the placeholder loop covers that panel.
	/// </summary>
	partial void BuildOptions();
	partial void BuildAchievements();
	partial void BuildCredits();
	partial void BuildDailyLB();
	partial void BuildDemo();

	/// <summary>
	/// Two rows with previous and next arrows at x ±3: interface language at y 2 and game language
	/// at y 0; Return starts the game.
	/// </summary>
	void BuildLanguageSelection()
	{
		var p = Panel("LanguageSelection");
		Add<ContextSetter>(p);
		var flc = Add<FirstLanguageChoice>(p);
		Text("title", p.transform, "", "game_UILANGUAGE", 0, 3);
		Set(flc, "interfaceLanguageName", Text("interfaceLanguage", p.transform, "", null, 0, 2));
		Button("prevInterface", p.transform, flc.PrevInterfaceLN, null, null, -3, 2);
		Button("nextInterface", p.transform, flc.NextInterfaceLN, null, null, 3, 2);
		Text("gameLanguageTitle", p.transform, "", "game_GAMELANGUAGE", 0, 1);
		Set(flc, "languageName", Text("gameLanguage", p.transform, "", null, 0, 0));
		Button("prevLanguage", p.transform, flc.PreviousLanguage, null, null, -3, 0);
		Button("nextLanguage", p.transform, flc.NextLanguage, null, null, 3, 0);
		Button("select", p.transform, flc.OnClickSelect, "game_START", KeyCode.Return, 0, -2);
		Set(ui, "LanguageSelection", p);
	}

	void BuildMainMenu()
	{
		var p = Panel("MainMenu");
		Add<ContextSetter>(p);
		var menu = Add<MainMenuPanel>(p);
		// Five buttons along y -4, from x -4 to x 4 in steps of 2; btn receives them in this
		// order.
		var buttons = new[]
		{
			Button("play", p.transform, ui.GoToLevelSelection, "game_PLAY", null, -4, -4),
			Button("options", p.transform, ui.GoToOptions, "game_OPTIONS", null, -2, -4),
			Button("achievements", p.transform, menu.OpenAchievements, "game_ACHIVEMENTS", null, 0, -4),
			Button("credits", p.transform, menu.OpenCredits, "game_CREDITS", null, 2, -4),
			Button("quit", p.transform, menu.OnQuit, "game_QUIT", null, 4, -4),
		};
		Set(menu, "btn", buttons.Select(b => b.transform).ToArray());
		Set(menu, "discordBTN", Button("discord", p.transform, menu.OnClickDiscord, "game_CFBDISCORD", null, 6.5f, 0).transform);
		Set(menu, "language", Button("language", p.transform, ui.GoToLanguageSelect, "game_UILANGUAGE", null, 6.5f, -2).transform);
		Set(ui, "mainMenu", p);
	}
}
