/*
 * Plain data for one leaderboard row, filled by DailyLB and read by DailyLBItem.Setup.
 */
using UnityEngine;
using UnityEngine.Events;

public class LeaderboardEntry
{
    public int rank;
    public Texture2D avatar;
    public UnityAction<Texture2D> OnAvatarLoaded;
    public string userName;
    public long score; 
}
