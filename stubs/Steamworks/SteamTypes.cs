// Stand-in for Steamworks.NET's handle structs, call-result structs and enums (only those the
// game uses), and for CallResult<T>, whose results arrive on a later frame of the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
	}
	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
	}
	public struct SteamLeaderboardEntries_t
	{
		public ulong m_SteamLeaderboardEntries;
		public SteamLeaderboardEntries_t(ulong value) { m_SteamLeaderboardEntries = value; }
	}
	public struct CSteamID
	{
		public ulong m_SteamID;
		public CSteamID(ulong id) { m_SteamID = id; }
	}

	public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestFriends = 2 }
	public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodDescending = 2 }
	public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNumeric = 1 }
	public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}
	public struct LeaderboardScoreUploaded_t
	{
		public int m_nScore;
		public byte m_bScoreChanged;
		public int m_nGlobalRankNew;
		public int m_nGlobalRankPrevious;
	}
	public struct LeaderboardScoresDownloaded_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
		public int m_cEntryCount;
	}
	public struct LeaderboardEntry_t
	{
		public CSteamID m_steamIDUser;
		public int m_nGlobalRank;
		public int m_nScore;
	}

	/// <summary>Receives the result of one API call, on a frame after the call was made.</summary>
	public sealed class CallResult<T> : SteamCalls.IPending where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);
		APIDispatchDelegate func;
		ulong handle;

		public CallResult(APIDispatchDelegate func = null) { this.func = func; }
		public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

		/// <summary>Waits for that call; a call set before and not yet delivered is forgotten.</summary>
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null) this.func = func;
			handle = hAPICall.m_SteamAPICall;
			SteamCalls.Wait(this);
		}

		ulong SteamCalls.IPending.Handle => handle;
		void SteamCalls.IPending.Deliver(object result)
		{
			handle = 0;
			// bIOFailure is always false in this stub, whereas Steamworks.NET passes true when the
			// call failed on I/O.
			func?.Invoke((T)result, false);
		}
	}

	/// <summary>Results of the calls made this frame, delivered to their CallResults on the next one.</summary>
	internal static class SteamCalls
	{
		internal interface IPending
		{
			ulong Handle { get; }
			void Deliver(object result);
		}
		static ulong next = 1;
		static readonly Dictionary<ulong, (object result, int frame)> results = new Dictionary<ulong, (object, int)>();
		static readonly List<IPending> waiting = new List<IPending>();

		static SteamCalls()
		{
			Engine.OnUpdate += Deliver;
			Engine.OnReset += () => { results.Clear(); waiting.Clear(); };
		}

		internal static SteamAPICall_t Post(object result)
		{
			results[next] = (result, Time.frameCount);
			return new SteamAPICall_t(next++);
		}
		internal static void Wait(IPending p) { if (!waiting.Contains(p)) waiting.Add(p); }

		static void Deliver()
		{
			foreach (var p in waiting.ToArray())
			{
				// A result is held back until a frame after the one it was posted in;
				// Steamworks.NET instead delivers when SteamAPI.RunCallbacks runs after Steam has
				// completed the call.
				if (!results.TryGetValue(p.Handle, out var r) || r.frame >= Time.frameCount) continue;
				waiting.Remove(p);
				results.Remove(p.Handle);
				try { p.Deliver(r.result); }
				catch (Exception e) { Debug.LogException(e); }
			}
			var stale = new List<ulong>();
			foreach (var kv in results) if (kv.Value.frame < Time.frameCount - 1) stale.Add(kv.Key);
			foreach (var h in stale) results.Remove(h);
		}
	}
}
