using UnityEngine;

/// <summary>
/// The Twitch chat parts of the game panel: the chat's word suggestions (TwitchWordHelper
/// collects them, TwitchWords lists them and its button shows one in the slots) and the
/// connection icon (TwitchIconConnection, a click opens the options' Twitch tab).
/// </summary>
public partial class SceneBuilder
{
	partial void BuildTwitch(GameObject game)
	{
		Add<TwitchWordHelper>("twitchWordHelper", game.transform);
		var words = Add<TwitchWords>("twitchWords", game.transform, 7, 1);
		Set(words, "chatInfo", Text("twitchChatInfo", words.transform));
		var btn = Button("twitchWord", game.transform, words.OnClick, null, null, 7, 0);
		Add<ButtonInteractor>(btn.gameObject);
		Set(words, "twitchBtn", btn.gameObject);
		Set(words, "btnTxt", Text("twitchWordLabel", btn.transform));

		TwitchIconConnection icon = null;
		var iconBtn = Button("twitchIcon", game.transform, () => icon.GoToOptions(), null, null, 8, 4.5f);
		icon = Add<TwitchIconConnection>(iconBtn.gameObject);
		Set(icon, "twitchIcon", icon.transform);
		Set(icon, "connectionStatus", Text("twitchIconStatus", icon.transform, "", null, 0, -0.5f));
	}
}
