/*
 * Lays out a titled panel from serialized numbers: ReBuild sizes the foreground to size and the
 * background to size plus borders and title strip, places the title and content text, then applies
 * palette colours. It runs on every enable and from the context menu. RefreshColorPalette can also
 * be called alone to recolour without a relayout.
 */
using Shapes;
using TMPro;
using UnityEngine;

public class BasicContent : MonoBehaviour , IPaletteElement
{
    [SerializeField]
    private TextMeshPro title;
    
    [SerializeField]
    private TextMeshPro content;
    
    [SerializeField]
    private Rectangle backGround;
    
    [SerializeField]
    private Rectangle foreGround;
    
    [SerializeField]
    private PaletteColor paletteColor;
    
    [SerializeField]
    private Vector2 size;
    
    [SerializeField]
    private float borderSize;
    
    [SerializeField]
    private float titleAreaSize;

    [SerializeField]
    private PaletteColor.COLORS bgColor;
    
    [SerializeField]
    private PaletteColor.COLORS fgColor;
    
    [SerializeField]
    private PaletteColor.COLORS titleColor;
    
    [SerializeField]
    private PaletteColor.COLORS contentColor;
    
    [SerializeField]
    private string titleSTR;
    
    [SerializeField]
    private string contentSTR;

    private void OnEnable()
    {
        ReBuild();
    }

    public void RefreshColorPalette()
    {
        title.color = paletteColor.GetColor(titleColor);
        foreGround.Color = paletteColor.GetColor(fgColor);
        content.color = paletteColor.GetColor(contentColor);
        backGround.Color = paletteColor.GetColor(bgColor);
    }

    [ContextMenu("ReBuild")]
    public void ReBuild()
    {
        foreGround.transform.localPosition = Vector3.zero;
        foreGround.Width = size.x;

        foreGround.Height = size.y;
        content.text = contentSTR;
        // The content text box is the panel shrunk by one border width in each axis.
        content.rectTransform.sizeDelta = new Vector2(size.x - borderSize, size.y - borderSize);
        // A z of -0.1 for content and 0.1 for background keeps the three layers at distinct
        // depths.
        content.transform.localPosition = new Vector3(0,0, -0.1f);
        backGround.Width = size.x + borderSize*2;
        backGround.Height = size.y + borderSize*2 + titleAreaSize; // extra per title area
        // Worked example with size (4,3), borderSize 0.2 and titleAreaSize 0.5: background 4.4 by
        // 3.9, raised 0.25 so the extra height sits above the foreground; title at y 1.85; content
        // box 3.8 by 2.8.
        float BGPositionYOffset = titleAreaSize* 0.5f;
        backGround.transform.localPosition = new Vector3(0, BGPositionYOffset, 0.1f);
        float TitleyOffset = (size.y + titleAreaSize + borderSize)*0.5f; // align with top border
        title.transform.localPosition = new Vector3(0, TitleyOffset, 0);
        title.rectTransform.sizeDelta = new Vector2(size.x, 1);
        RefreshColorPalette();
    }
}
