// Stand-in for Steamworks.NET's SteamUserStats, SteamRemoteStorage, SteamFriends, SteamApps and
// SteamUtils, as a local service for one player (see SteamLocal). Only the calls the game makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly Dictionary<ulong, List<(LeaderboardEntry_t entry, int[] details)>> downloads = new Dictionary<ulong, List<(LeaderboardEntry_t, int[])>>();
		static ulong nextDownload = 1;

		static SteamUserStats() { Engine.OnReset += downloads.Clear; }

		public static bool RequestCurrentStats() => SteamLocal.Data != null;
		/// <summary>
		/// Writes the local data at once and returns true; unlike Steam, it posts no
		/// UserStatsStored_t callback.
		/// </summary>
		public static bool StoreStats() { SteamLocal.Save(); return true; }
		public static bool ResetAllStats(bool bAchievementsToo)
		{
			SteamLocal.Data.stats.Clear();
			if (bAchievementsToo) SteamLocal.Data.achievements.Clear();
			SteamLocal.Save();
			return true;
		}

		/// <summary>
		/// Any name reads as 0 with true, and int and float reads share one stored value (2.7 set,
		/// then read as int, gives 2). Steam returns false for an undefined stat or one of the
		/// other type.
		/// </summary>
		public static bool GetStat(string pchName, out int pData)
		{
			pData = SteamLocal.Data.stats.TryGetValue(pchName, out double v) ? (int)v : 0;
			return true;
		}
		public static bool GetStat(string pchName, out float pData)
		{
			pData = SteamLocal.Data.stats.TryGetValue(pchName, out double v) ? (float)v : 0;
			return true;
		}
		public static bool SetStat(string pchName, float fData) { SteamLocal.Data.stats[pchName] = fData; return true; }

		public static bool SetAchievement(string pchName)
		{
			if (!SteamLocal.Data.achievements.Contains(pchName)) SteamLocal.Data.achievements.Add(pchName);
			return true;
		}
		public static bool ClearAchievement(string pchName) { SteamLocal.Data.achievements.Remove(pchName); return true; }

		static SteamLocal.Board Board(SteamLeaderboard_t h)
		{
			var boards = SteamLocal.Data.leaderboards;
			int i = (int)h.m_SteamLeaderboard - 1;
			return i >= 0 && i < boards.Count ? boards[i] : null;
		}

		public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
		{
			var boards = SteamLocal.Data.leaderboards;
			int i = boards.FindIndex(b => b.name == pchLeaderboardName);
			if (i < 0)
			{
				boards.Add(new SteamLocal.Board { name = pchLeaderboardName, sort = eLeaderboardSortMethod, display = eLeaderboardDisplayType });
				i = boards.Count - 1;
			}
			return SteamCalls.Post(new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)i + 1), m_bLeaderboardFound = 1 });
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard) => Board(hSteamLeaderboard)?.name ?? "";

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			var board = Board(hSteamLeaderboard);
			var result = new LeaderboardScoreUploaded_t { m_nScore = nScore };
			if (board == null) return SteamCalls.Post(result);
			var mine = board.entries.Find(e => e.user == SteamLocal.LocalUser);
			result.m_nGlobalRankPrevious = mine == null ? 0 : SteamLocal.Ranked(board).IndexOf(mine) + 1;
			// The upload method and the board's sort order are ignored: the score is kept only if
			// it is higher than the stored one, so ForceUpdate and ascending boards behave like
			// KeepBest on a descending board.
			if (mine == null || nScore > mine.score)
			{
				if (mine == null) board.entries.Add(mine = new SteamLocal.Entry { user = SteamLocal.LocalUser, name = SteamLocal.LocalName });
				mine.score = nScore;
				mine.details = (pScoreDetails ?? new int[0]).Take(cScoreDetailsCount).ToArray();
				result.m_bScoreChanged = 1;
				SteamLocal.Save();
			}
			result.m_nGlobalRankNew = SteamLocal.Ranked(board).IndexOf(mine) + 1;
			return SteamCalls.Post(result);
		}

		/// <summary>Global: ranks nRangeStart..nRangeEnd; friends: the local player only (his own
		/// friend), with his global rank.</summary>
		public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
		{
			var rows = new List<(LeaderboardEntry_t, int[])>();
			var board = Board(hSteamLeaderboard);
			if (board != null)
			{
				var ranked = SteamLocal.Ranked(board);
				for (int rank = 1; rank <= ranked.Count; rank++)
				{
					var e = ranked[rank - 1];
					// Every request other than Global, GlobalAroundUser included, gives only the
					// local player's row; the rank range applies to Global alone.
					bool take = eLeaderboardDataRequest switch
					{
						ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal => rank >= nRangeStart && rank <= nRangeEnd,
						_ => e.user == SteamLocal.LocalUser,
					};
					if (take)
						rows.Add((new LeaderboardEntry_t { m_steamIDUser = new CSteamID(e.user), m_nGlobalRank = rank, m_nScore = e.score }, e.details));
				}
			}
			ulong id = nextDownload++;
			downloads[id] = rows;
			return SteamCalls.Post(new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(id), m_cEntryCount = rows.Count });
		}

		public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
		{
			pLeaderboardEntry = default;
			if (!downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out var rows) || index < 0 || index >= rows.Count) return false;
			pLeaderboardEntry = rows[index].entry;
			if (pDetails != null) Array.Copy(rows[index].details, pDetails, Math.Min(Math.Min(cDetailsMax, pDetails.Length), rows[index].details.Length));
			return true;
		}
	}

	/// <summary>Cloud files, as plain files in steam/remote under the persistent folder.</summary>
	public static class SteamRemoteStorage
	{
		static string PathOf(string file)
		{
			string dir = Path.Combine(SteamLocal.Folder, "remote");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, file);
		}
		public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
		{
			using (var f = File.Create(PathOf(pchFile))) f.Write(pvData, 0, cubData);
			return true;
		}
		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
		{
			if (!FileExists(pchFile)) return 0;
			using (var f = File.OpenRead(PathOf(pchFile))) return f.Read(pvData, 0, Math.Min(cubDataToRead, pvData.Length));
		}
		public static bool FileExists(string pchFile) => File.Exists(PathOf(pchFile));
		public static int GetFileSize(string pchFile) => FileExists(pchFile) ? (int)new FileInfo(PathOf(pchFile)).Length : 0;
		public static bool FileDelete(string pchFile)
		{
			if (!FileExists(pchFile)) return false;
			File.Delete(PathOf(pchFile));
			return true;
		}
	}

	public static class SteamFriends
	{
		/// <summary>The local player's name, or the name stored with another player's leaderboard entry.</summary>
		public static string GetFriendPersonaName(CSteamID steamIDFriend)
		{
			if (steamIDFriend.m_SteamID == SteamLocal.LocalUser) return SteamLocal.LocalName;
			foreach (var b in SteamLocal.Data.leaderboards)
				foreach (var e in b.entries)
					if (e.user == steamIDFriend.m_SteamID && e.name != null) return e.name;
			return "[unknown]";
		}
	}

	public static class SteamApps
	{
		/// <summary>
		/// Fixed to english, whereas Steam returns the language the player picked for the game.
		/// </summary>
		public static string GetCurrentGameLanguage() => "english";
	}

	/// <summary>No avatar images exist here: both calls fail, as for an image not loaded.</summary>
	public static class SteamUtils
	{
		public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
		{
			pnWidth = pnHeight = 0;
			return false;
		}
		public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) => false;
	}
}
