using UnityEngine;

/// <summary>
/// Small tooltip kept in TooltipManager's pool.
/// </summary>
public class SmallTooltip : MonoBehaviour
{
}
