/*
 * Formats one credit line from its CreditType by picking the text colour, font style, size and
 * background colour from four parallel arrays. Setup sets the text and type, then applies them.
 */
using DG.Tweening;
using Shapes;
using TMPro;
using UnityEngine;

public class CreditItem : MonoBehaviour
{
    [SerializeField] private TextMeshPro text;
    [SerializeField] private Polygon polygon;
    [SerializeField] private PolygonCreator polygonCreator;
    public Transform anchor;
    
    [SerializeField] private CreditType creditType;

    [SerializeField] private Color[] textColor;
    [SerializeField] private FontStyles[] textStyle;
    [SerializeField] private float[] fontSize;
    [SerializeField] private Color[] bgColor;
    
    public enum CreditType
    {
        H1,
        H2,
        H3,
        P
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {
        // The enum's integer value is the index, so each array needs entries in the order H1, H2,
        // H3, P, at least four long.
        text.color = textColor[(int)creditType];
        text.fontStyle = textStyle[(int)creditType];
        text.fontSize = fontSize[(int)creditType];
        polygon.Color = bgColor[(int)creditType];
    }
    
    public void Setup(string textValue, CreditType type)
    {
        text.text = textValue;
        creditType = type;
        Refresh();
    }
}
