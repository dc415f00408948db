/*
 * Colours a button's four rectangles from a shared palette, based on whether its collider is
 * enabled. SetInteractable sets the collider and Button3D to the same value, then recolours. Awake
 * applies the colours once for the starting collider state.
 */
using DG.Tweening;
using Shapes;
using UnityEngine;

public class ButtonItem : MonoBehaviour, IPaletteElement
{
    [SerializeField] PaletteColor palette;
    [SerializeField] Rectangle foreground;
    [SerializeField] Rectangle contour;
    [SerializeField] Rectangle side;
    [SerializeField] Rectangle background;
    [SerializeField] Collider2D myCollider;
    [SerializeField] Button3D button;

    /// <summary>
    /// The collider's enabled flag is the only state read for colouring. button.interactable is
    /// written but never read here.
    /// </summary>
    bool isInteractable => myCollider.enabled;

    [SerializeField] PaletteColor.COLORS foregroundColorOn;
    [SerializeField] PaletteColor.COLORS foregroundColorOff;
    [SerializeField] PaletteColor.COLORS contourColorOn;
    [SerializeField] PaletteColor.COLORS contourColorOff;
    [SerializeField] PaletteColor.COLORS sideColorOn;
    [SerializeField] PaletteColor.COLORS sideColorOff;
    [SerializeField] PaletteColor.COLORS backgroundColorOn;
    [SerializeField] PaletteColor.COLORS backgroundColorOff;

    void Awake()
    {
        RefreshColorPalette();
    }

    public void SetInteractable(bool value)
    {
        // The collider must change before RefreshColorPalette runs, because the refresh reads it
        // through isInteractable.
        myCollider.enabled = value;
        button.interactable = value;
        RefreshColorPalette();
    }

    public void RefreshColorPalette()
    {
        // Each part picks its On or Off palette entry. For example, a disabled collider gives
        // foregroundColorOff for the foreground.
        foreground.Color = palette.GetColor(isInteractable ? foregroundColorOn : foregroundColorOff);
        contour.Color = palette.GetColor(isInteractable ? contourColorOn : contourColorOff);
        side.Color = palette.GetColor(isInteractable ? sideColorOn : sideColorOff);
        background.Color = palette.GetColor(isInteractable ? backgroundColorOn : backgroundColorOff);
    }
}
