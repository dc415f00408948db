/*
 * Sizes and places a framed panel around a laid-out content block. After forcing the layout to
 * rebuild, it stretches the background to the content plus padding, borders and a title strip,
 * positions the title above, and applies palette colors. It rebuilds on every enable.
 */
using UnityEngine;
using TMPro;
using Shapes;

public class ListContent : MonoBehaviour, IPaletteElement
{
    [SerializeField] private TextMeshPro title;
    [SerializeField] private CustomLayout content;
    [SerializeField] private Rectangle backGround;
    [SerializeField] private PaletteColor paletteColor;
    public Vector2 contentSize;
    [SerializeField] private float borderSize;
    [SerializeField] private float titleAreaSize;
    [SerializeField] private PaletteColor.COLORS bgColor;
    [SerializeField] private PaletteColor.COLORS titleColor;
    [SerializeField] private string titleSTR;
    [SerializeField] private float zDirection; 

    private void OnEnable()
    {
        ReBuild();
    }

    [ContextMenu("ReBuild")]
    public void ReBuild()
    {
        content.ForceRebuild();
        // contentSize is extra padding on top of the measured layout. The background is offset so
        // its title strip sits above the content: with titleAreaSize 1 and a layout 3 tall,
        // bgPos.y = (1 - 3) / 2 = -1, and z 0.1 separates it from the content in depth.
        Vector2 contentActualSize = content.size + contentSize;
        backGround.Width = contentActualSize.x + (borderSize * 2);
        backGround.Height = contentActualSize.y + (borderSize *2)+ titleAreaSize;
        Vector3 bgPos = new Vector3(0, 0, .1f);
        bgPos.y = (titleAreaSize - contentActualSize.y + contentSize.y) * .5f;
        backGround.transform.localPosition = bgPos;
        content.transform.localPosition = Vector3.zero;
        if (title != null)
        {
            float y = (contentSize.y + titleAreaSize + borderSize )* .5f;
            title.transform.localPosition = new Vector3(0, y, 0);
            title.rectTransform.sizeDelta = new Vector2(contentSize.x,1);
        }
        RefreshColorPalette();
    }

    public void RefreshColorPalette()
    {
        if (title != null)
        {
            title.color = paletteColor.GetColor(titleColor);
        }
        backGround.Color = paletteColor.GetColor(bgColor);
    }
    
}
