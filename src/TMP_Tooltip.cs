/*
 * Each frame, tests whether the mouse is over a link in the world-space TextMeshPro text. Moving
 * onto a new link hides any tooltip and, if a translated description exists for the link's ID,
 * shows its title and description. Leaving all links hides the tooltip on every frame. Both events
 * carry the parent BoxCollider2D.
 */
using TMPro;
using UnityEngine;

public class TMP_Tooltip : MonoBehaviour
{
    private TMP_Text text;
    private Camera cam;

    private int overLinkIndex = -1;

    private Collider2D collider2D;

    private void Awake()
    {
        cam = Camera.main;
        text = GetComponent<TextMeshPro>();
        collider2D = GetComponentInParent<BoxCollider2D>();
    }

    void Update()
    {
        int linkIndex = TMP_TextUtilities.FindIntersectingLink(text, Input.mousePosition, cam);

        if (linkIndex < 0)
        {
            HideTooltip();
            overLinkIndex = -1;
            return;
        }

        OnHover(linkIndex);
    }

    private void OnHover(int linkIndex)
    {
        // Staying on the same link sends no events, so the tooltip is rebuilt only when the
        // hovered link changes.
        if (linkIndex == overLinkIndex)
            return;

        overLinkIndex = linkIndex;

        string id = text.textInfo.linkInfo[linkIndex].GetLinkID();

        HideTooltip();

        // A link with no translated description leaves the tooltip hidden.
        if (Translation.TryGetTrad("tooltip_desc_" + id, out string value))
            ShowTooltip(Translation.Get("tooltip_title_" + id) + "\n" + value);
    }

    private void ShowTooltip(string word)
    {
        EventBus<ShowTooltipEvent>.Trigger(new(collider2D, word));
    }

    private void HideTooltip()
    {
		EventBus<HideToolTipEvent>.Trigger(new(collider2D));
	}
}
