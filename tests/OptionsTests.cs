/*
 * Changes settings on several tabs of the options panel, then restarts the game on the same
 * persistent folder. It checks that each setting came back in the options values and wherever it
 * shows: the menu's Play label, the FMOD music VCA, the gameplay labels, and the fullscreen tick.
 */
using FMODUnity;
using Xunit;

public class OptionsTests : GameTest
{
	[Fact]
	public void OptionsSetInThePanelAreKeptAfterARestart()
	{
		ToMainMenu();
		var db = gm.gameData.languageDB;
		// Expected indices wrap around: one step past the last language returns to 0, and with a
		// single font 1 % 1 keeps index 0.
		int language = (gm.options.gameLanguage + 1) % db.languages.Count;
		int font = 1 % gm.gameData.letterFonts.Length;
		player.Execute("click options");
		player.Execute("click speedNext");
		player.Execute("click fontNext");
		player.Execute("click uiLanguageNext");
		player.Execute("click gameLanguageNext");
		player.Execute("click tabAudio");
		player.Execute("drag musicVolume musicVolume0");
		player.Execute("click tabVideo");
		player.Execute("click fullscreen");
		// The UI language and the translated Play label are read after the change, so the
		// restarted game can be compared with them.
		int ui = Translation.language;
		string play = Translation.Get("game_PLAY");
		player.Execute("click optionsBack");
		Assert.Contains("playLabel: " + play, player.Show());

		Start();
		Assert.True(Active("MainMenu"));
		Assert.Contains("playLabel: " + play, player.Show());
		Assert.Equal(ui, Translation.language);
		// One speedNext press gives a GameSpeed of 0.25, which the panel shows with the fast
		// label.
		Assert.Equal(0.25f, gm.options.GameSpeed);
		Assert.Equal(0f, gm.options.musicVolume);
		RuntimeManager.GetVCA("vca:/Music").getVolume(out float volume);
		Assert.Equal(0f, volume);
		Assert.Equal(font, gm.options.letterFontIndex);
		Assert.Equal(language, gm.options.gameLanguage);
		player.Execute("click options");
		string shown = player.Show();
		Assert.Contains("gameSpeed: " + Translation.Get("game_FAST"), shown);
		Assert.Contains("gameLanguageName: " + db.languages[language].languageName, shown);
		player.Execute("click tabVideo");
		Assert.Contains("fullscreenTick: [x]", player.Show());
	}
}
