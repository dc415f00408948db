/*
 * Runs a TCP listener on a loopback port and passes that port to the game through the
 * TWITCH_IRC_PORT environment variable. The test then plays the chat server by hand, reading the
 * game's IRC lines and writing chat messages back. Frames are stepped while the client reads on
 * its own thread. The tests connect from the options panel and check suggested words, bonus votes,
 * disconnection, and a refused connection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using TMPro;
using Xunit;

/// <summary>Twitch chat through a chat server on loopback: the test plays the server.</summary>
public class TwitchTests : GameTest
{
	/// <summary>
	/// Port 0 lets the system pick a free port, which Listen reads back from LocalEndpoint.
	/// </summary>
	readonly TcpListener server = new TcpListener(IPAddress.Loopback, 0);
	StreamReader fromGame;
	StreamWriter toGame;

	/// <summary>Runs frames until the chat's lines have come in: the client reads on its own thread.</summary>
	void Until(Func<bool> done)
	{
		var clock = Stopwatch.StartNew();
		// Sleeping gives the client's reader thread time, and each pass also runs 0.05 s of
		// frames. After five seconds of wall time the final assert fails.
		while (!done() && clock.ElapsedMilliseconds < 5000)
		{
			Thread.Sleep(10);
			player.Wait(0.05f);
		}
		Assert.True(done());
	}

	void Listen()
	{
		server.Start();
		Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", ((IPEndPoint)server.LocalEndpoint).Port.ToString());
	}

	TcpClient Accept()
	{
		var accept = server.AcceptTcpClientAsync();
		Assert.True(accept.Wait(5000));
		return accept.Result;
	}

	/// <summary>
	/// Writes a PRIVMSG line in IRC form, with the login as nick, user and host, to channel mychan.
	/// </summary>
	void Chat(string login, string message) => toGame.WriteLine($":{login}!{login}@{login}.tmi.twitch.tv PRIVMSG #mychan :{message}");

	/// <summary>
	/// Reads the helper letter above each of the nine slots and trims null padding.
	/// </summary>
	string HelpLetters() => string.Concat(Enumerable.Range(1, 9).Select(i => Player.Find($"case{i}/helpLetter").GetComponent<TextMeshPro>().text.Trim('\0')));

	[Fact]
	public void ChatConnectsSuggestsWordsVotesAndDisconnects()
	{
		Listen();
		ToMainMenu();
		// A first toggle with no channel, turned off again: connecting once more must not count each chat line twice.
		foreach (var line in new[] { "click options", "click tabTwitch", "click twitchToggle", "click twitchToggle", "click twitchChannel", "type MyChan", "click twitchToggle" })
			player.Execute(line);
		// The first toggle, made with no channel, also opened a connection. It is accepted and
		// closed, so the second connection is the one tested.
		Accept().Dispose();
		var client = Accept();
		client.ReceiveTimeout = 5000;
		fromGame = new StreamReader(client.GetStream());
		toGame = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
		// Lines are read until the join for the lowercased channel; then a 366 end-of-names reply
		// is sent, after which the manager reports connected.
		while (fromGame.ReadLine() != "JOIN #mychan") { }
		toGame.WriteLine(":tmi.twitch.tv 366 justinfan1 #mychan :End of /NAMES list");
		Until(() => gm.twitchManager.isConnected);
		Assert.Equal(ToggleBtn.State.ON, Player.Find("twitchToggle").GetComponent<ToggleBtn>().state);
		Assert.Equal("MyChan", gm.options.twitchChannel);

		player.Execute("click optionsBack");
		StartClassic();
		Assert.Contains("twitchIconStatus: " + Translation.Get("game_CONNECTED"), player.Show());

		// "r" outside the bonus panel is ignored; "gedorz" fits the hand but is no word.
		Chat("bob", "r");
		Chat("bob", "gedorz");
		Chat("ann", "smudge");
		Chat("cat", "smudge");
		// Two chatters sent smudge, and it is counted as one valid word; the proposal credits the
		// first sender.
		Until(() => player.Show().Contains("1 " + Translation.Get("game_VALIDWORD")));
		player.Execute("click twitchWord");
		Assert.Contains(string.Format(Translation.Get("game_TWITCH_PROPOSAL"), "<color=#000>ann</color>", 1, "SMUDGE"), player.Show());
		// Clicking the suggestion writes it letter by letter above the slots.
		Assert.Equal("smudge", HelpLetters());

		PlayWord("smudge");
		WaitFor("EndRound");
		player.Wait(10);
		player.Execute("click next");
		WaitFor("Bonus");
		// Four votes from one login (1, 1, 2 and R) split into 50%, 25%, 0% and 25%, so each
		// message counts.
		foreach (var vote in new[] { "1", "1", "2", "R" })
			Chat("bob", vote);
		Until(() => Player.Find("percentReroll").GetComponent<TextMeshPro>().text.EndsWith("25%"));
		string shown = player.Show();
		Assert.Contains("percentLeft: <color=#FFF>(1)</color> <wave>50%</wave>", shown);
		Assert.Contains("percentMiddle: <color=#FFF>(2)</color> 25%", shown);
		Assert.Contains("percentRight: <color=#FFF>(3)</color> 0%", shown);

		foreach (var line in new[] { "click twitchIcon", "click twitchToggle" })
			player.Execute(line);
		// Turning the toggle off closes the socket, so the server side reads end of stream.
		Assert.False(gm.twitchManager.isConnected);
		Assert.Null(fromGame.ReadLine());
	}

	[Fact]
	public void ARefusedConnectionTurnsTheToggleBackOff()
	{
		Listen();
		// Stopping the listener before the toggle leaves nothing on the port, so the connection is
		// refused.
		server.Stop();
		ToMainMenu();
		foreach (var line in new[] { "click options", "click tabTwitch", "click twitchToggle" })
			player.Execute(line);
		var toggle = Player.Find("twitchToggle").GetComponent<ToggleBtn>();
		Until(() => toggle.state == ToggleBtn.State.OFF);
		Assert.False(gm.twitchManager.isConnected);
	}

	public override void Dispose()
	{
		// The environment variable is process-wide, so it is cleared before the next test runs.
		Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", null);
		server.Stop();
		base.Dispose();
	}
}
