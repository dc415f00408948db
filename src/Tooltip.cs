/*
 * Raises tooltip show and hide events for this object's collider on pointer enter and exit, and
 * hides it when the object is disabled. The collider is what links a show to its later hide.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Tooltip : MonoBehaviour
{
    public string tipKey;
    public string arg0;
    public string arg1;
    public string arg2;
    public string arg3;

    Collider2D myCollider2D;

    private void Awake()
    {
        myCollider2D = GetComponent<Collider2D>();
    }

    void OnMouseEnter()
    {
        ShowToolTip();
    }

    void OnMouseExit()
    {
        HideTooltip();
    }

    public void ShowToolTip()
    {
        // The translated text may use {0} to {3}, which take arg0 to arg3.
        string strRes = string.Format(Translation.Get(tipKey), arg0, arg1, arg2, arg3);
        EventBus<ShowTooltipEvent>.Trigger(new ShowTooltipEvent(myCollider2D, strRes));
    }

    void HideTooltip()
    {
        EventBus<HideToolTipEvent>.Trigger(new HideToolTipEvent(myCollider2D));
    }

    private void OnDisable()
    {
        HideTooltip();
    }
}
