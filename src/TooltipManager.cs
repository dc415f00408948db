/*
 * Shows and hides pooled tooltips in response to bus events and tracks the visible ones by
 * collider instance id. Show and hide events are ignored when the game options turn tooltips off.
 * A GameOverEvent, the Hide context menu or the end of the first touch hides all of them. A second
 * pool of small tooltips is handed out through GetFree.
 */
using System.Collections.Generic;
using UnityEngine;

public class TooltipManager : MonoBehaviour
{
    [SerializeField]
    GameObject tooltipPrefab;
    Pool<TooltipPrefab> tooltips;

    [SerializeField]
    SmallTooltip smallTooltip;
    Pool<SmallTooltip> smallTooltipsPool;

    [Space]
    [SerializeField]
    Collider2D testCollider;
    [SerializeField]
    string testText;

    [ContextMenu("Test")]
    void Test()
    {
        EventBus<ShowTooltipEvent>.Trigger(new ShowTooltipEvent(testCollider, testText));
    }
    [ContextMenu("Hide")]
    void HideTest()
    {
        HideAll(new GameOverEvent());
    }

    /// <summary>
    /// One visible tooltip per collider, keyed by the collider's instance id.
    /// </summary>
    Dictionary<int, TooltipPrefab> actives = new Dictionary<int, TooltipPrefab>();

    private void Awake()
    {
        tooltips = new Pool<TooltipPrefab>(tooltipPrefab, 3, transform, true);
        smallTooltipsPool = new Pool<SmallTooltip>(smallTooltip.gameObject, 8, transform, true);
        EventBus<ShowTooltipEvent>.Subscribe(ShowToolTip);
        EventBus<HideToolTipEvent>.Subscribe(HideToolTip);
        EventBus<GameOverEvent>.Subscribe(HideAll);
    }

    private void OnDestroy()
    {
        EventBus<ShowTooltipEvent>.Unsubscribe(ShowToolTip);
        EventBus<HideToolTipEvent>.Unsubscribe(HideToolTip);
        EventBus<GameOverEvent>.Unsubscribe(HideAll);
    }

    public SmallTooltip GetFree()
    {
        return smallTooltipsPool.GetFree();
    }

    void ShowToolTip(ShowTooltipEvent tte)
    {
        if (GameManager.instance != null)
        {
            if (!GameManager.instance.options.tooltip) return;
        }
        TooltipPrefab tp = tooltips.GetFree();
        tp.Show(tte.collider2D, tte.text);
        // Dictionary.Add throws if this collider already has an entry.
        actives.Add(tte.collider2D.GetInstanceID(), tp);
    }

    void HideToolTip(HideToolTipEvent tte)
    {
        if (GameManager.instance != null)
        {
            if (!GameManager.instance.options.tooltip) return;
        }

        int id = tte.collider2D.GetInstanceID();
        if (actives.ContainsKey(id))
        {
            actives[id].Hide();
            actives.Remove(id);
        }
    }

    /// <summary>
    /// Hides every visible tooltip and then clears the map; the event argument is not read.
    /// </summary>
    void HideAll(GameOverEvent goe)
    {
        foreach (var a in actives)
        {
            a.Value.Hide();
        }
        actives.Clear();
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            // On touch screens, lifting the first finger closes every tooltip.
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                HideAll(new GameOverEvent());
            }
        }
    }
}
