// Stand-in for the Steam client's data for the one local player: stats, achievements and
// leaderboards kept in steam/steam.json under Application.persistentDataPath (System.Text.Json).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Steamworks
{
	internal static class SteamLocal
	{
		public const ulong LocalUser = 76561198000000001UL;
		public const string LocalName = "Player";

		internal class Entry
		{
			public ulong user;
			public string name;
			public int score;
			public int[] details = new int[0];
		}
		internal class Board
		{
			public string name;
			public ELeaderboardSortMethod sort;
			public ELeaderboardDisplayType display;
			public List<Entry> entries = new List<Entry>();
		}
		internal class Store
		{
			public Dictionary<string, double> stats = new Dictionary<string, double>();
			public List<string> achievements = new List<string>();
			public List<Board> leaderboards = new List<Board>();
		}

		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, Converters = { new JsonStringEnumConverter() } };
		static Store store;
		static string loadedFrom;

		static SteamLocal() { Engine.OnReset += () => store = null; }

		internal static string Folder
		{
			get
			{
				string dir = Path.Combine(Application.persistentDataPath, "steam");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		static string FilePath => Path.Combine(Folder, "steam.json");

		/// <summary>The player's data, read again when the persistent folder changed or after an engine reset.</summary>
		internal static Store Data
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path)
				{
					store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
					loadedFrom = path;
				}
				return store;
			}
		}
		internal static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, options));

		/// <summary>Sorts the board best score first (ties keep their order) and returns the ranked entries.</summary>
		internal static List<Entry> Ranked(Board b) => b.entries.OrderByDescending(e => e.score).ToList();
	}
}
