/*
 * Builds the options panel: an Options component bound to the game's OptionsSO, a TabSelector with
 * five buttons and their panels, and the controls on each tab. Each control is wired through a
 * UnityEvent to either an Options method or an OptionsSO setter, as a scene would store it.
 * Checkbox, VolumeSlider and LanguageOption are the shared row builders, each placing its title or
 * label next to the control on the given row.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The options panel: Options and its TabSelector over five OptionsTab tabs (game, audio, video,
/// controls, Twitch: TwitchIconConnection opens index 4), the back button, and the controls wired
/// to Options and to the OptionsSO asset as the scene's events would be.
/// </summary>
public partial class SceneBuilder
{
	partial void BuildOptions()
	{
		var p = Panel("options");
		Add<ContextSetter>(p);
		var so = gm.options;
		var opt = Add<Options>(p);
		Set(opt, "optionsSO", so);
		var tabs = Add<TabSelector>(p);
		ui.optionsTab = tabs;
		Set(ui, "options", p);
		Text("optionsTitle", p.transform, "", "game_OPTIONS", 0, 4.3f);
		Set(opt, "version", Text("version", p.transform, "", null, 7.5f, -4.6f));

		string[] tabKeys = { "game_SETTINGS", "game_AUDIOSETTINGS", "game_VIDEOSETTINGS", "game_CONTROLS", "game_TWITCH" };
		string[] tabNames = { "tabGame", "tabAudio", "tabVideo", "tabControls", "tabTwitch" };
		var tabButtons = new System.Collections.Generic.List<Button3D>();
		var tabPanels = new System.Collections.Generic.List<GameObject>();
		OptionsTab first = null;
		for (int i = 0; i < tabNames.Length; i++)
		{
			// A fresh copy of the counter for the lambda; the for variable is shared across
			// iterations, so capturing i directly would make every button call SetPanel(5).
			int index = i;
			// Buttons run along y 3.3 from x -6 in steps of 3, so index 0 sits at -6 and index 4
			// at 6.
			tabButtons.Add(Button(tabNames[i], p.transform, () => tabs.SetPanel(index), tabKeys[i], null, -6 + 3 * i, 3.3f));
			var tab = Add<OptionsTab>(tabNames[i] + "Panel", p.transform);
			// Keeps the first tab; the back button below calls its GoToMenu.
			first = first ?? tab;
			tabPanels.Add(tab.gameObject);
		}
		// Buttons and panels are added in the same order, so index i names the same tab in both
		// lists.
		Set(tabs, "tabButtons", tabButtons);
		Set(tabs, "tabPanel", tabPanels);
		// Index 4 is the Twitch tab, following the order of tabNames.
		Add<TwitchOptionBtn>(tabButtons[4].gameObject);
		Button("optionsBack", p.transform, first.GoToMenu, "game_BACKTOMENU", KeyCode.Escape, 0, -4.3f);

		// Game: speed, letter font, screen shake, chill mode, languages.
		var game = tabPanels[0].transform;
		Text("speedTitle", game, "", "game_SPEED", -4, 2);
		// Text with a key already adds TMPTranslate, so Add returns that same component and
		// gameSpeed gets the translator keyed game_NORMAL.
		Set(opt, "gameSpeed", Add<TMPTranslate>(Text("gameSpeed", game, "", "game_NORMAL", 1.5f, 2).gameObject));
		Button("speedPrev", game, opt.PreviousGameSpeed, null, null, -1, 2);
		Button("speedNext", game, opt.NextGameSpeed, null, null, 4, 2);
		Text("fontTitle", game, "", "game_LETTERS", -4, 1);
		Set(opt, "letterFont", Text("letterFont", game, "Aa", null, 1.5f, 1));
		Button("fontPrev", game, opt.PreviousLetterFont, null, null, -1, 1);
		Button("fontNext", game, opt.NextLetterFont, null, null, 4, 1);
		// Screen shake and chill mode write straight to OptionsSO, while Options keeps the
		// Checkbox reference.
		Set(opt, "screenShake", Checkbox("screenShake", game, "game_SCREENSHAKE", so.SetScreenShake, -4, 0));
		Set(opt, "chillMode", Checkbox("chillMode", game, "game_CHILLMODE", so.SetChillMode, 2, 0));
		LanguageOption("uiLanguage", game, LanguageButton.LanguageType.UI, "game_UILANGUAGE", -1);
		LanguageOption("gameLanguage", game, LanguageButton.LanguageType.GAME, "game_GAMELANGUAGE", -2);

		// Audio: the sliders drive the FMOD VCAs through OptionsSO.
		var audio = tabPanels[1].transform;
		// Slider rows sit at y 2, 0.5 and -1, each paired with an FMOD VCA path.
		Set(opt, "masterSlider", VolumeSlider("masterVolume", audio, "game_VOLUMEMASTER", "vca:/Master", so.SetMasterVolume, 2));
		Set(opt, "musicSlider", VolumeSlider("musicVolume", audio, "game_VOLUMEMUSIC", "vca:/Music", so.SetMusicVolume, 0.5f));
		Set(opt, "sfxSlider", VolumeSlider("soundVolume", audio, "game_VOLUMESFX", "vca:/SFX", so.SetSoundVolume, -1));

		var video = tabPanels[2].transform;
		// Fullscreen goes through Options, not OptionsSO.
		Set(opt, "fullscreenCB", Checkbox("fullscreen", video, "game_FULLSCREEN", opt.ChangeFullScreenValue, -2, 2));
		Set(opt, "movingBackground", Checkbox("movingBackground", video, "game_MOVINGBG", so.SetMovingBackground, -2, 1));

		Text("controlsTitle", tabPanels[3].transform, "", "game_CONTROLS", 0, 2);

		// Twitch: the channel field and the connection toggle (their behaviour is "Twitch chat").
		var twitch = tabPanels[4].transform;
		Text("twitchTitle", twitch, "", "game_TWITCHINTEGRATION", 0, 2);
		Text("twitchChannelTitle", twitch, "", "game_TWITCHCHANNEL", -4, 1);
		var channel = Obj("twitchChannel", twitch, 0, 1);
		Add<BoxCollider2D>(channel);
		var field = Add<TMP_InputField>("twitchChannelField", channel.transform);
		// The input field uses a sibling text as its text component, and each edit calls
		// OnSetTwitchChannel.
		field.textComponent = Text("twitchChannelText", channel.transform);
		field.onValueChanged.AddListener(opt.OnSetTwitchChannel);
		Set(opt, "channelTwitch", Set(Add<InputText3D>(channel), "uiInput", field));
		var toggle = Add<ToggleBtn>("twitchToggle", twitch, 0, -0.5f);
		Add<BoxCollider2D>(toggle.gameObject);
		Text("twitchToggleLabel", toggle.transform, "", "game_CONNECTTWITCH");
		// The event is created here so the listener can be attached now; the final fill pass only
		// touches fields still null, so it keeps this one.
		toggle.onStateChange = new UnityEvent<ToggleBtn.State>();
		toggle.onStateChange.AddListener(opt.OnClickTwitch);
		Set(opt, "twitchConnection", toggle);
		Set(opt, "twitchStatus", Obj("twitchStatus", twitch, 0, -1.5f).transform);
	}

	static Checkbox Checkbox(string name, Transform parent, string key, UnityAction<bool> action, float x, float y)
	{
		// Checkbox with a collider; its action is wrapped in a UnityEvent<bool> stored as
		// onChange, the label sits 1.5 to the right, and the [x] text object serves as the
		// checker.
		var cb = Add<Checkbox>(name, parent, x, y);
		Add<BoxCollider2D>(cb.gameObject);
		var e = new UnityEvent<bool>();
		e.AddListener(action);
		Set(cb, "onChange", e);
		Text(name + "Label", cb.transform, "", key, 1.5f, 0);
		Set(cb, "checker", Text(name + "Tick", cb.transform, "[x]").gameObject);
		return cb;
	}

	/// <summary>A slider from local x -3 to 3, with markers NAME0, NAME50 and NAME100 to drag onto.</summary>
	static Slider VolumeSlider(string name, Transform parent, string key, string vca, UnityAction<float> action, float y)
	{
		Text(name + "Title", parent, "", key, -6, y);
		var s = Add<Slider>(name, parent, 0, y);
		Add<BoxCollider2D>(s.gameObject);
		Set(s, "slider", Obj(name + "Handle", s.transform).transform);
		Set(s, "minPosition", new Vector2(-3, 0));
		Set(s, "maxPosition", new Vector2(3, 0));
		Set(s, "VcaName", vca);
		var e = new UnityEvent<float>();
		e.AddListener(action);
		Set(s, "onValueChange", e);
		foreach (var pc in new[] { 0, 50, 100 })
			Obj(name + pc, s.transform, -3 + 6 * pc / 100f, 0);
		return s;
	}

	/// <summary>
	/// Uses the same columns as the speed and font rows: title at -4, name at 1.5, previous at -1
	/// and next at 4.
	/// </summary>
	static void LanguageOption(string name, Transform parent, LanguageButton.LanguageType type, string key, float y)
	{
		Text(name + "Title", parent, "", key, -4, y);
		var lb = Add<LanguageButton>(name + "Option", parent, 1.5f, y);
		Set(lb, "languageType", type);
		Set(lb, "languageName", Text(name + "Name", lb.transform));
		Button(name + "Prev", parent, lb.PreviousLanguage, null, null, -1, y);
		Button(name + "Next", parent, lb.NextLanguage, null, null, 4, y);
	}
}
