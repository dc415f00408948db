/*
 * Wraps Steamworks for leaderboards, stats and achievements, and cloud files. A leaderboard name
 * must first be turned into a handle by an asynchronous lookup, and the handle is then cached. A
 * request that arrives before its handle is known passes itself as the lookup's callback and runs
 * again once the lookup succeeds. The pending-callback dictionaries, keyed by name, double as
 * in-flight guards: a second request for the same name while one is pending is dropped, not
 * queued. Most methods do nothing, or return a default, when Steam is not initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Steamworks;

public class SteamScript : MonoBehaviour
{
    /// <summary>
    /// Filled only by successful lookups; a later lookup for the same name overwrites the entry.
    /// </summary>
    private Dictionary<string, SteamLeaderboard_t> leaderboardsHandles = new Dictionary<string, SteamLeaderboard_t>();
    /// <summary>
    /// A key being present means a lookup for that name is in flight; its value may be null.
    /// </summary>
    private Dictionary<string, UnityAction> getLeaderboardHandleCallbacks = new Dictionary<string, UnityAction>();

    /// <summary>
    /// Same role as the lookup dictionary, for score downloads.
    /// </summary>
    private Dictionary<string, UnityAction<LeaderboardScoresDownloaded_t>> getLeaderboardScoreCallbacks = new Dictionary<string, UnityAction<LeaderboardScoresDownloaded_t>>();

    private CallResult<LeaderboardFindResult_t> leaderboardFindResult;
    private CallResult<LeaderboardScoresDownloaded_t> leaderboardScoresDownloaded;
    private CallResult<LeaderboardScoreUploaded_t> leaderboardScoreUploaded;

    /// <summary>
    /// typeIndex in GetLeaderboardScores indexes this array: 0 is global, 1 is friends, and any
    /// other value throws.
    /// </summary>
    private ELeaderboardDataRequest[] leaderboardType = new ELeaderboardDataRequest[] { ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal, ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends };

    private void Awake()
    {
        if (SteamManager.Initialized)
        {
            // Loads the user's stats once at startup, ahead of the stat reads and writes below.
            SteamUserStats.RequestCurrentStats();
        }
    }

    public string GetSteamLanguage()
    {
        // Returns an empty string when Steam is not running.
        if (!SteamManager.Initialized)
            return "";

        return SteamApps.GetCurrentGameLanguage();
    }


    #region LEADERBOARD

    /// <summary>
    /// Creates the leaderboard if it does not exist, sorted descending with numeric display. A
    /// request for a name that is already pending returns without ever invoking its callback.
    /// </summary>
    private void GetLeaderboardHandle(string leaderboardName, UnityAction callback = null)
    {
        if(!SteamManager.Initialized)
            return;

        if (getLeaderboardHandleCallbacks.ContainsKey(leaderboardName))
            return;

        getLeaderboardHandleCallbacks.Add(leaderboardName, callback);

        SteamAPICall_t handle = SteamUserStats.FindOrCreateLeaderboard(leaderboardName, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        // A call result per lookup, so lookups for other names don't cancel it; a failed lookup
        // frees its name for the next request.
        leaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create((result, failure) =>
        {
            if (failure || result.m_bLeaderboardFound == 0) getLeaderboardHandleCallbacks.Remove(leaderboardName);
            OnLeaderboardFindResult(result, failure);
        });
        leaderboardFindResult.Set(handle);
    }

    private void OnLeaderboardFindResult(LeaderboardFindResult_t result, bool failure)
    {
        // On failure the lambda has already removed the pending entry, so only a log is left.
        if (failure || result.m_bLeaderboardFound == 0)
        {
            Debug.LogError("Leaderboard non trouvé/créé !");
            return;
        }

        SteamLeaderboard_t leaderboardHandle = result.m_hSteamLeaderboard;

		// The name is read back from the handle so that it matches the pending entry's key.
		string leaderboardName = SteamUserStats.GetLeaderboardName(leaderboardHandle);

		if (!leaderboardsHandles.ContainsKey(leaderboardName))
            leaderboardsHandles.Add(leaderboardName, leaderboardHandle);
        else
            leaderboardsHandles[leaderboardName] = leaderboardHandle;

        // The callback runs while the name is still pending, but the handle is already cached, so
        // a re-entered download or upload goes straight to Steam.
        getLeaderboardHandleCallbacks[leaderboardName]?.Invoke();
        getLeaderboardHandleCallbacks.Remove(leaderboardName);
    }

    /// <summary>
    /// Example: the first call for a name with no cached handle starts a lookup and returns. On
    /// success this method runs again with the same arguments and downloads the entries.
    /// </summary>
    public void GetLeaderboardScores(string leaderboardName, int typeIndex, UnityAction<LeaderboardScoresDownloaded_t> callback)
    {
        if(!leaderboardsHandles.TryGetValue(leaderboardName, out SteamLeaderboard_t leaderboardHandle))
        {
            GetLeaderboardHandle(leaderboardName, () => GetLeaderboardScores(leaderboardName, typeIndex, callback));
            return;
        }

        // If a download for this leaderboard is still pending, this request and its callback are
        // dropped.
        if (getLeaderboardScoreCallbacks.ContainsKey(leaderboardName))
            return;

        getLeaderboardScoreCallbacks.Add(leaderboardName, callback);

		// Requests the rank range 0 to 10.
		SteamAPICall_t handle = SteamUserStats.DownloadLeaderboardEntries(leaderboardHandle, leaderboardType[typeIndex], 0, 10);

		// As for lookups: a call result per download, and a failed one frees its leaderboard.
		leaderboardScoresDownloaded = CallResult<LeaderboardScoresDownloaded_t>.Create((result, failure) =>
		{
			if (failure) getLeaderboardScoreCallbacks.Remove(leaderboardName);
			OnLeaderboardScoresDownloaded(result, failure);
		});
		leaderboardScoresDownloaded.Set(handle);
    }

    private void OnLeaderboardScoresDownloaded(LeaderboardScoresDownloaded_t result, bool failure)
    {
        if (failure)
        {
            Debug.LogError("Échec du téléchargement des scores !");
            return;
        }

        // The pending callback is found by the leaderboard's name as Steam reports it.
        string leaderboardName = SteamUserStats.GetLeaderboardName(result.m_hSteamLeaderboard);

        getLeaderboardScoreCallbacks[leaderboardName]?.Invoke(result);
        getLeaderboardScoreCallbacks.Remove(leaderboardName);
    }

	public void SetLeaderboard(string leaderboardName, long score) // send the local player's score to the server
	{
        // Scores above the 32-bit limit are capped, so 3,000,000,000 becomes 2,147,483,647.
        int iScore = score > int.MaxValue ? int.MaxValue : (int)score;

		if(!leaderboardsHandles.TryGetValue(leaderboardName, out SteamLeaderboard_t leaderboardHandle))
		{
			// The retry carries the already capped score; if a lookup for this name is already
			// pending, this score is dropped.
			GetLeaderboardHandle(leaderboardName, () => SetLeaderboard(leaderboardName, iScore));
			return;
		}

		// A new CallResult per upload, so an earlier pending upload keeps its callback.
		leaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

		// KeepBest leaves the stored score alone unless the new one ranks better; no details are
		// attached.
		SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(leaderboardHandle, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, iScore, null, 0);
		leaderboardScoreUploaded.Set(handle);
	}

	private void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t result, bool failure)
	{
		if (failure)
		{
            Debug.LogError("Échec de l'upload du score !");
			return;
		}

		Debug.Log($"Score uploadé ! Nouveau score : {result.m_nScore}");

		// Nonzero when the upload replaced the stored score.
		if (result.m_bScoreChanged != 0)
		{
			Debug.Log($"Score amélioré ! Ancien rang : {result.m_nGlobalRankPrevious}, Nouveau rang : {result.m_nGlobalRankNew}");
		}
		else
		{
			Debug.Log("Score non amélioré.");
		}

		// The new global rank is published even when the score did not change.
		EventBus<LeaderboardRankEvent>.Trigger(new(result.m_nGlobalRankNew));
	}

    #endregion


	#region ACHIEVEMENTS STATS



	/// <summary>
	/// Example: a stored 4 plus a value of 3 writes and returns 7. The change stays local until
	/// StoreStats sends it.
	/// </summary>
	public long AddToStat(string statName, long value)
	{
        if(!SteamManager.Initialized)
            return 0;

        float stat;
		SteamUserStats.GetStat(statName, out stat);
		// value is cast to int before being added to the float stat.
		stat += (int)value;

		SteamUserStats.SetStat(statName, stat);

		return (long)stat;
	}
	/// <summary>
	/// Uses the integer overload and widens the result to float.
	/// </summary>
	public float GetStat(string statName)
	{
        if(!SteamManager.Initialized)
            return 0;

		SteamUserStats.GetStat(statName, out int stat);
		return stat;
	}

	public long SetToStat(string statName, long value)
	{
        if(!SteamManager.Initialized)
            return 0;

        SteamUserStats.GetStat(statName, out float localValue);

		// Only raises the stat: with 8 stored, a value of 5 returns 8 and writes nothing, while a
		// value of 10 writes 10 and returns 10.
		if (value < localValue)
			return (long)localValue;

		SteamUserStats.SetStat(statName, (float)value);

		return value;
	}

	/// <summary>
	/// Clears every achievement listed by the game's achievement manager and zeroes its local
	/// value, then resets all Steam stats.
	/// </summary>
	public void ClearAchievement()
    {
        if (!SteamManager.Initialized)
            return;

		HashSet<string> checkedStat = new();

		foreach(AchievementsSO a in GameManager.instance.achievementsManager.GetAchivements())
        {
            SteamUserStats.ClearAchievement(a.ID);

            string key = a.statKey;

			if (key != System.String.Empty)
                checkedStat.Add(key);

            a.value = 0;
        }

		// The true argument also resets achievements.
		SteamUserStats.ResetAllStats(true);
	}

    public void SetAchievement(string achievementID)
    {
        if (!SteamManager.Initialized)
            return;

		SteamUserStats.SetAchievement(achievementID);
    }

	/// <summary>
	/// Sends the pending stat and achievement changes to Steam.
	/// </summary>
	public void StoreStats()
	{
		if(!SteamManager.Initialized)
			return;

		SteamUserStats.StoreStats();
	}

	#endregion


	#region REMOTE FILE

	/// <summary>
	/// Stores the string compressed by Utils; returns false when Steam is offline or the write
	/// fails.
	/// </summary>
	public bool SaveFile(string filename, string data)
    {
        if (!SteamManager.Initialized)
            return false;

        byte[] bytes = Utils.CompressStringToBytesArray(data);

		return SteamRemoteStorage.FileWrite(filename, bytes, bytes.Length);
    }

    public bool DeleteFile(string filename)
    {
        if (!SteamManager.Initialized)
            return false;

        return SteamRemoteStorage.FileDelete(filename);
    }

    /// <summary>
    /// Reverses SaveFile. It returns an empty string when Steam is offline, the file is missing, or
    /// the read comes back short.
    /// </summary>
    public string LoadFile(string filename)
    {
        if (!SteamManager.Initialized)
            return string.Empty;

        if (!SteamRemoteStorage.FileExists(filename))
            return string.Empty;

		int size = SteamRemoteStorage.GetFileSize(filename);
		byte[] data = new byte[size];
		// The buffer is exactly the reported size; any shorter read gives an empty result.
		int realSize = SteamRemoteStorage.FileRead(filename, data, size);

        if (realSize == size)
            return Utils.DecompressStringFromByte(data);

        return string.Empty;
	}

	#endregion
}
