/*
 * Flashes a polygon: unless chill mode is on, its color is set at once to flashColor and tweened
 * back to baseColor over duration, with a final set so it ends exactly on baseColor.
 */
using DG.Tweening;
using Shapes;
using UnityEngine;

public class PolygonFlash : MonoBehaviour
{
    [SerializeField] private Color baseColor;
    [SerializeField] private Color flashColor;
    [SerializeField] private float duration;
    [SerializeField] private Polygon polygon;

    public void Flash()
    {
        if (GameManager.instance.options.chillMode) return;

        DOTween.To(() => polygon.Color, (Color c) => { ChangeColor(c); }, baseColor, duration)
            .From(flashColor, true)
            .OnComplete(() => { ChangeColor(baseColor); });
    }

    private void ChangeColor(Color c)
    {
        polygon.Color = c;
    }
}
