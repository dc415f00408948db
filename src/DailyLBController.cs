/*
 * Shows the daily leaderboard. On enable and on each type toggle it updates the type logo and
 * requests scores for the daily seed and the selected type, with DailyLB.OnRefreshLB as the
 * callback.
 */
using UnityEngine;

public class DailyLBController : MonoBehaviour
{
    [SerializeField] private DailyLB dailyLB;
    [SerializeField] private Sprite[] logoLBType;
    [SerializeField] private SpriteRenderer lbTypeSpriteRenderer;
    private int lbTypeIndex = 0;
    
    GameManager  gm { get { return GameManager.instance; } }
    
    private void OnEnable()
    {
        SetSpriteOnLBType();
        RefreshLB();
    }

    private void SetSpriteOnLBType()
    {
        lbTypeSpriteRenderer.sprite = logoLBType[lbTypeIndex];
    }

    public void ChangeLBType()
    {
        // Flips between types 0 and 1, so logoLBType must hold at least two sprites.
        lbTypeIndex = (lbTypeIndex == 0) ? 1 : 0;
        
        RefreshLB();
        SetSpriteOnLBType();
    }
    
    private void RefreshLB()
    {
        GameManager.instance.steam.GetLeaderboardScores(gm.gameData.dailySeed, lbTypeIndex, dailyLB.OnRefreshLB);
    }
}
