// Stand-in for Lexone's Unity Twitch Chat (Lexone.UnityTwitchChat): the IRC component, Chatter
// and IRCReply. A small working IRC client: it connects over TCP to TWITCH_IRC_HOST:TWITCH_IRC_PORT
// (default 127.0.0.1:6667) on a background thread, and its events are raised on the engine's frame
// loop (Engine.OnUpdate), not on the socket thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Lexone.UnityTwitchChat
{
	public enum IRCReply { NO_CONNECTION, BAD_LOGIN, MISSING_LOGIN_INFO, JOINED_CHANNEL, CONNECTION_INTERRUPTED }

	public class IRCTags
	{
		public string displayName;
	}

	public class Chatter
	{
		public string login;
		public string message;
		public IRCTags tags = new IRCTags();
	}

	public class IRC : MonoBehaviour
	{
		public static IRC Instance { get; private set; }

		public event Action<Chatter> OnChatMessage;
		public event Action<IRCReply> OnConnectionAlert;

		readonly ConcurrentQueue<Action> events = new ConcurrentQueue<Action>();
		readonly object sendLock = new object();
		readonly List<string> outbox = new List<string>();
		readonly HashSet<string> joined = new HashSet<string>();
		TcpClient client;
		StreamWriter writer;
		Thread thread;
		volatile bool stopping;
		string nick;

		void Awake()
		{
			Instance = this;
			Engine.OnUpdate += RaiseEvents;
		}

		void OnDestroy()
		{
			Disconnect();
			Engine.OnUpdate -= RaiseEvents;
			if (ReferenceEquals(Instance, this)) Instance = null;
		}

		void RaiseEvents()
		{
			while (events.TryDequeue(out var raise))
			{
				try { raise(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		void Alert(IRCReply reply) => events.Enqueue(() => OnConnectionAlert?.Invoke(reply));

		/// <summary>Starts connecting and logging in anonymously (justinfan&lt;number&gt;); lines sent before the login go out right after it.</summary>
		public void Connect()
		{
			if (thread != null && thread.IsAlive) return;
			// Logs in anonymously, with no password line sent; on Twitch a justinfan login can
			// only read chat.
			nick = "justinfan" + System.Random.Shared.Next(1000, 90000);
			stopping = false;
			var c = client = new TcpClient();
			thread = new Thread(() => Run(c)) { IsBackground = true, Name = "IRC" };
			thread.Start();
		}

		/// <summary>Closes the socket and waits for the client's thread to end; no event follows.</summary>
		public void Disconnect()
		{
			stopping = true;
			lock (sendLock)
			{
				outbox.Clear();
				writer = null;
			}
			client?.Close();
			thread?.Join(2000);
			client = null;
			thread = null;
			events.Clear();
		}

		public void JoinChannel(string channel) => Send("JOIN #" + channel.TrimStart('#').ToLower());
		public void LeaveChannel(string channel) => Send("PART #" + channel.TrimStart('#').ToLower());

		void Send(string line)
		{
			lock (sendLock)
			{
				if (writer == null) { outbox.Add(line); return; }
				try { writer.WriteLine(line); }
				catch (Exception) { }
			}
		}

		void Run(TcpClient c)
		{
			// The server defaults to the local machine, not Twitch's irc.chat.twitch.tv, and the
			// connection is plain TCP with no TLS.
			string host = Environment.GetEnvironmentVariable("TWITCH_IRC_HOST") ?? "127.0.0.1";
			int port = int.TryParse(Environment.GetEnvironmentVariable("TWITCH_IRC_PORT"), out int p) ? p : 6667;
			try { c.Connect(host, port); }
			catch (Exception)
			{
				if (!stopping) Alert(IRCReply.NO_CONNECTION);
				return;
			}
			StreamWriter w = null;
			try
			{
				var stream = c.GetStream();
				var reader = new StreamReader(stream, new UTF8Encoding(false));
				joined.Clear();
				lock (sendLock)
				{
					if (stopping) return;
					w = writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
					w.WriteLine("CAP REQ :twitch.tv/tags twitch.tv/commands");
					w.WriteLine("NICK " + nick);
					foreach (var line in outbox) w.WriteLine(line);
					outbox.Clear();
				}
				string l;
				while (!stopping && (l = reader.ReadLine()) != null)
					if (l.Length > 0) Handle(l);
			}
			catch (Exception) { }
			lock (sendLock) if (writer == w) writer = null;
			c.Close();
			if (!stopping) Alert(IRCReply.CONNECTION_INTERRUPTED);
		}

		/// <summary>One server line: [@tags] [:prefix] COMMAND params [:trailing].</summary>
		void Handle(string line)
		{
			var tags = new Dictionary<string, string>();
			if (line[0] == '@')
			{
				int sp = line.IndexOf(' ');
				foreach (var kv in line.Substring(1, sp - 1).Split(';'))
				{
					int eq = kv.IndexOf('=');
					if (eq > 0) tags[kv.Substring(0, eq)] = kv.Substring(eq + 1);
				}
				line = line.Substring(sp + 1).TrimStart();
			}
			string login = null;
			if (line[0] == ':')
			{
				int sp = line.IndexOf(' ');
				login = line.Substring(1, sp - 1).Split('!')[0];
				line = line.Substring(sp + 1).TrimStart();
			}
			string trailing = null;
			int t = line.IndexOf(" :");
			if (t >= 0) { trailing = line.Substring(t + 2); line = line.Substring(0, t); }
			string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (args[0])
			{
				case "PING":
					Send("PONG :" + (trailing ?? (args.Length > 1 ? args[1] : "tmi.twitch.tv")));
					break;
				case "PRIVMSG":
					var chatter = new Chatter { login = login, message = trailing ?? "" };
					chatter.tags.displayName = tags.TryGetValue("display-name", out var dn) && dn != "" ? dn : login;
					events.Enqueue(() => OnChatMessage?.Invoke(chatter));
					break;
				case "JOIN":
					if (login == nick) Joined(args.Length > 1 ? args[1] : trailing);
					break;
				case "366":
					if (args.Length > 2) Joined(args[2]);
					break;
				case "PART":
					if (login == nick && args.Length > 1) joined.Remove(args[1].ToLower());
					break;
			}
		}

		void Joined(string channel)
		{
			if (channel != null && joined.Add(channel.ToLower())) Alert(IRCReply.JOINED_CHANNEL);
		}
	}
}
