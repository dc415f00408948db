/*
 * Sizes a polygon backdrop to fit its text and tells listeners through onChange after each
 * SetText, so a layout such as BonusContentLayout can re-stack.
 */
using UnityEngine;
using TMPro;

public class BonusDescContainer : MonoBehaviour
{
    [SerializeField] private TextMeshPro desc;
    [SerializeField] private string s = "";
    [SerializeField] private PolygonCreator polygonCreator;
    public UnityEngine.Events.UnityAction onChange;

    public float GetHeight()
    {
        return polygonCreator.GetSize().y;
    }

    [ContextMenu("Test")]
    private void Test()
    {
        SetText(s);
    }

    private void SetText(string text)
    {
        desc.text = text;
        desc.ForceMeshUpdate();
        // Width is the larger of the rect width and the text width, plus 0.1. Height is at least
        // 0.8 before its own 0.1 margin.
        float x = Mathf.Max(desc.rectTransform.sizeDelta.x, desc.textBounds.size.x) + 0.1f;
        float y = Mathf.Max(0.8f, desc.textBounds.size.y) + 0.1f;

        if (string.IsNullOrEmpty(text))
        {
            // Empty text gives a height of -1, which the layout treats as a box to hide.
            y = -1;
        }

        polygonCreator.SetSize(new Vector2(x, y));

        onChange?.Invoke();
    }
}
