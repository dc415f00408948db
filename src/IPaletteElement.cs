/// <summary>
/// An element that recolours itself when the colour palette changes.
/// </summary>
public interface IPaletteElement
{
    void RefreshColorPalette();
}
