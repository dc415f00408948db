/*
 * Asset listing the achievements the manager and panel read; its context-menu action sets each
 * listed value back to zero.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AchivementsDB", menuName = "AchivementsDB", order = 0)]
public class AchivementsDB : ScriptableObject
{
    public List<AchievementsSO> achievements;

    [ContextMenu("Clear Achievement Value")]
    public void ClearAchievementValue()
    {
        foreach(AchievementsSO a in achievements)
        {
            a.value = 0;
        }
    }
}
