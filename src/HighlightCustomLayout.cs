/*
 * Lays out the active children each frame, in edit mode too, along a line from this transform in
 * the direction of orientation. The gap after the fractional highlighted index is widened by
 * highlightPower while the other gaps shrink, so the span is kept. Running sums of gap sizes
 * become positions along the line.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteAlways]
public class HighlightCustomLayout : MonoBehaviour
{
    [SerializeField] Vector3 orientation;
    [SerializeField] float highlightPower = 2f;
    [SerializeField] Pivot pivot = default;
    public float highlighted = 0;

    Vector3 _startPosition = default;
    Vector3 _endPosition = default;
    Dictionary<float, float> ratios = new Dictionary<float, float>();
    enum Pivot { CENTER, EXPAND }

    List<Transform> childs = new List<Transform>();

    public Vector3 GetPositionFromRatio(float ratio)
    {
        // Vector3.Lerp clamps ratio to 0..1, so sums past 1 land on the end position.
        Vector3 pos = Vector3.Lerp(_startPosition, _endPosition, ratio);
        return pos;
    }

    void Update()
    {
        GetChilds();
        int childCount = childs.Count;

        highlighted = Mathf.Clamp(highlighted, 0.1f, (childCount - 1.1f));

        _startPosition = transform.position;
        _endPosition = _startPosition + orientation * Mathf.Max(0, childCount - 1);

        if (pivot == Pivot.CENTER)
        {
            // CENTER moves both ends back by half the span so the line is centred on the
            // transform.
            Vector3 delta = (_endPosition - _startPosition) * 0.5f;
            _startPosition -= delta;
            _endPosition -= delta;
        }

        ratios.Clear();
        float totalRatio = 0;
        float mediumRatio = (childCount > 1 ? 1f / (childCount - 1) : 1f);

        for (int i = 0; i < childCount; i++)
        {
            // Example with 4 children, power 1 and highlighted 1.5: the base gap is 1/3 and the
            // other gaps are 1/6. The gap between children 1 and 2 gets 2/3, so the ratios are 0,
            // 1/6, 5/6 and 1.
            bool isHigNeighbour = (i > highlighted && highlighted > i - 1);
            float r = (childCount > 1 ? ((float)i / (childCount - 1)) : 0);
            float value = isHigNeighbour ? mediumRatio * (highlightPower + 1f) : mediumRatio * (1 - highlightPower / (childCount - 2));
            if (i != 0) totalRatio += value;

            ratios.Add(r, totalRatio);
        }

        for (int i = 0; i < childCount; i++)
        {
            float rat = (childCount == 1) ? 0 : (i / (float)(childCount - 1));
            // The key is built with the same expression as in the first loop, so each lookup finds
            // its entry.
            Vector3 pos = GetPositionFromRatio(ratios[rat]);
            childs[i].position = pos;
        }
    }

    void GetChilds()
    {
        childs.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf)
                childs.Add(t);
        }
    }
}
