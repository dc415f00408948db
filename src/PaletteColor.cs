/*
 * Stores palette colors in a list indexed by the numeric value of COLORS, so each enum member's
 * position selects its color and reordering the members changes the mapping.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PaletteColor", menuName = "PaletteColor", order = 0)]
public class PaletteColor : ScriptableObject
{
    public enum COLORS
    {
        POINTS,
        MULTS,
        MAINBG,
        FOREGROUND,
        TITLES,
        TEXTS,
        BTN_FOREGROUND_ON,
        BTN_CONTOUR_ON,
        BTN_SIDES_ON,
        BTN_BACKGROUND_ON,
        BTN_FOREGROUND_OFF,
        BTN_CONTOUR_OFF,
        BTN_SIDES_OFF,
        BTN_BACKGROUND_OFF,
    }


    public List<Color> colors = new List<Color>();

    public Color GetColor(COLORS key)
    {
        // A key past the end of the list falls back to black.
        if ((int)key < colors.Count)
        {
            return colors[(int)key];
        }

        return Color.black;
    }
}
