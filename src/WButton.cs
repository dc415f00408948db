/*
 * Serialized setup for a button made of a text label and four Shapes rectangles (foreground,
 * border, elevation and background), plus size and border width. Each part is paired with a
 * palette colour choice. It implements IPaletteElement, whose RefreshColorPalette has an empty
 * body here.
 */
using Shapes;
using UnityEngine;
using TMPro;

public class WButton : MonoBehaviour, IPaletteElement
{
    [SerializeField] private TextMeshPro titleTMP = default;
    public string title;
    [SerializeField] private Vector2 size = default;
    [SerializeField] float borderSize;

    [SerializeField] private Rectangle foreGround = default;
    [SerializeField] private Rectangle border = default;
    [SerializeField] private Rectangle elevation = default;
    [SerializeField] private Rectangle backGround = default;

    [SerializeField] private PaletteColor.COLORS titleColor = default;
    [SerializeField] private PaletteColor.COLORS foreGroundColor = default;
    [SerializeField] private PaletteColor.COLORS borderColor = default;
    [SerializeField] private PaletteColor.COLORS elevationColor = default;
    [SerializeField] private PaletteColor.COLORS backGroundColor = default;

    public void RefreshColorPalette()
    {
    }
}
