/*
 * Spreads the active children evenly along a line in world space, in edit mode as well. GetChilds
 * runs every Update and marks the layout dirty when the active children or their order change.
 * Rebuild then computes start and end points from orientation, space and count, clamps the span to
 * maxSize, shifts it for the pivot and lerps each child along it. The start, end and size
 * properties expose the last rebuild's result, for example for other scripts that place items by
 * ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[ExecuteAlways]
public class CustomLayout : MonoBehaviour
{
    [SerializeField] private float space;
    [SerializeField] private Vector3 orientation;
    [SerializeField] private Vector3 offset = Vector3.zero;
    [SerializeField] private Vector3 maxSize = -Vector3.one;

    [SerializeField] private Pivot pivot = Pivot.CENTER;
    [SerializeField] private Pivot pivotZ = Pivot.CENTER;
    List<Transform> childs = new List<Transform>();
    List<Transform> lastChilds = new List<Transform>();

    private Vector3 _startPosition = Vector3.zero;
    private Vector3 _endPosition = Vector3.zero;
    /// <summary>
    /// Starts true so the first Update lays the children out.
    /// </summary>
    bool _isDirty = true;

    public Vector3 startPosition => _startPosition;
    public Vector3 endPosition => _endPosition;
    public float width => Mathf.Abs(endPosition.x - startPosition.x);
    public float height => Mathf.Abs(endPosition.y - startPosition.y);
    public Vector2 size => new Vector2(width, height);
    public Vector3 itemSize => orientation * space;
    public int childCount => childs.Count;

    public Vector3 GetPositionFromRatio(float ratio)
    {
        return Vector3.Lerp(_startPosition, _endPosition, ratio);
    }
    
    public Vector3 GetPositionFromNextIndex()
    {
        // Extrapolates one spacing step past the end. With 5 children the ratio is 0.25, so the
        // point is at lerp 1.25. With one child it returns the end point, which then equals the
        // start. With none it returns the start.
        var ratio = childs.Count == 1 ? 0f : 1f / (childs.Count - 1);
        return Vector3.LerpUnclamped(_startPosition, _endPosition, ratio + 1);
    }

    int frame = 0;

    private void Update()
    {
        GetChilds();
        if(frame % 10 == 0)
        {
            _isDirty = true;
        }
        if (_isDirty == false)
            return;
        Rebuild();
    }

    [ContextMenu("Force Rebuild")]
    public void ForceRebuild()
    {
        GetChilds();
        Rebuild();
    }

    void Rebuild()
    {
        _isDirty = false;

        int count = childs.Count;
        _startPosition = transform.position;
        // The span length: orientation (1,0,0), space 2 and 4 children give an end offset of
        // (6,0,0). No children or one child give zero.
        _endPosition = orientation * space * Mathf.Max(0, count - 1);

        if (maxSize.x > 0)
        {
            // Caps the span's size on each axis while keeping its direction. A maxSize of zero or
            // below, such as the default -1, turns the cap off.
            _endPosition.x = Mathf.Min(Mathf.Abs(_endPosition.x), maxSize.x) * Mathf.Sign(_endPosition.x);
        }
        if(maxSize.y > 0)
        {
            _endPosition.y = Mathf.Min(Mathf.Abs(_endPosition.y), maxSize.y) * Mathf.Sign(_endPosition.y);
        }
        if(maxSize.z > 0)
        {
            _endPosition.z = Mathf.Min(Mathf.Abs(_endPosition.z), maxSize.z) * Mathf.Sign(_endPosition.z);
        }

        _endPosition += _startPosition;

        // CENTER moves the span back by half its length so it is centred on the transform. With
        // pivotZ EXPAND, depth is restored so it still grows from the transform.
        if(pivot == Pivot.CENTER)
        {
            Vector3 length = (_endPosition - _startPosition) * 0.5f;
            _startPosition -= length;
            _endPosition -= length;

            if(pivotZ == Pivot.EXPAND)
            {
                _startPosition.z += length.z;
                _endPosition.z += length.z;
            }
        }

        // END moves the whole span back so it ends at the transform. Any other pivot value leaves
        // it starting there.
        if(pivot == Pivot.END)
        {
            Vector3 length = (_endPosition - _startPosition);
            _startPosition -= length;
            _endPosition -= length;
        }

        for (int i = 0; i < count; i++)
        {
            // A single child sits at the start point, not in the middle.
            float ratio = count == 1 ? 0 : i / (float)(count - 1);
            Vector3 pos = GetPositionFromRatio(ratio);
            childs[i].position = pos + offset;
        }
    }

    void GetChilds()
    {
        childs.Clear();
        int id = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i);
            if (child.gameObject.activeSelf == true)
            {
                childs.Add(child);
                // Marks the layout dirty when the child at this index differs from last frame's,
                // which catches reordering and swaps.
                if(lastChilds.Count <= id || childs[id] != lastChilds[id])
                {
                    _isDirty = true;
                }
                id++;
            }
        }
        // Catches removed children, which the per-index check misses when the list only gets
        // shorter.
        if (childs.Count != lastChilds.Count)
        {
            _isDirty = true;
        }
        lastChilds.Clear();
        lastChilds.AddRange(childs);
    }

    private enum Pivot
    {
        CENTER,
        EXPAND,
        END
    }
}
