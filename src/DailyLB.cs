/*
 * Fills a pooled list of rows from a downloaded Steam leaderboard. It clears the pool, sets the
 * current language's culture, shows the date and dictionary name, then reads each downloaded
 * entry, looks up the player's persona name and hands it to a DailyLBItem row. DailyLBController
 * passes OnRefreshLB as the download callback.
 */
using Steamworks;
using System;
using System.Threading;
using TMPro;
using UnityEngine;

public class DailyLB : MonoBehaviour
{
    [SerializeField] private DailyLBItem dailyLBItem;
    [SerializeField] private Transform content;
    [SerializeField] private TextMeshPro lbName; 
    [SerializeField] private TextMeshPro dictionaryName;

    private Pool<DailyLBItem> pool; 

    GameManager  gm { get { return GameManager.instance; } }

    private void Awake()
    {
        // Built in Awake so the pool exists before any leaderboard callback arrives.
        pool = new Pool<DailyLBItem>(dailyLBItem.gameObject, 11, content, true); 
    }

    public void OnRefreshLB(LeaderboardScoresDownloaded_t scores)
    {
        // Clearing first drops rows from an earlier refresh, such as before switching leaderboard
        // type.
        pool.Clear();
        
        var languageSO = gm.gameData.languageDB.languages[gm.options.gameLanguage];
        
        // Set culture to current languge
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(languageSO.culture);
        
        // The short date format follows the culture set above; the date itself is UTC.
        lbName.text = System.DateTime.UtcNow.ToShortDateString();
        dictionaryName.text = languageSO.languageName;
        
        for (int i = 0; i < scores.m_cEntryCount; i++)
        {
            LeaderboardEntry_t entry;
            // One-element details buffer whose contents are not read.
            int[] pDetails = new int[1]; 
            SteamUserStats.GetDownloadedLeaderboardEntry(scores.m_hSteamLeaderboardEntries, i, out entry, pDetails, pDetails.Length);
            
            LeaderboardEntry le = new LeaderboardEntry();
            le.rank = entry.m_nGlobalRank;
            le.userName = SteamFriends.GetFriendPersonaName(entry.m_steamIDUser);
            le.score = entry.m_nScore;
            // No avatar is set, so the row clears any texture left from a previous use.
            le.avatar = null;
            AddScore(le);
        }
    }

    private void AddScore(LeaderboardEntry entry)
    {
        var item = pool.GetFree();
        
        item.gameObject.SetActive(true);
        item.Setup(entry);
    }
}
