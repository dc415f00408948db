/*
 * Each frame places rectTransform at relativeTo's local position plus offset, shifted by pivot
 * across relativeTo's size; it does nothing when relativeTo is unset.
 */
using UnityEngine;

public class UIPositionner : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private Vector3 offset;

    [SerializeField]
    private RectTransform relativeTo;
    [SerializeField]
    private Vector3 pivot;

    private void Update()
    {
        SetPosition();
    }


    private void SetPosition()
    {
        if (relativeTo == null)
        {
            return;
        }
        var p = relativeTo.localPosition;
        // A pivot of 0.5 adds nothing, while a pivot.x of 1 on a rect 200 wide adds 100.
        p.x += relativeTo.sizeDelta.x * (pivot.x - 0.5f);
        p.y += relativeTo.sizeDelta.y * (pivot.y - 0.5f);
        rectTransform.localPosition = offset + p;
    }
}
