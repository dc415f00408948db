/*
 * Awake captures the local position; VBump punches upward by strengh over 0.15s, then snaps back
 * to that captured position.
 */
using UnityEngine;
using DG.Tweening;

public class TransformVBump : MonoBehaviour
{
    [SerializeField]
    private float strengh = 0.2f;
    private Vector3 startPosition;
    private void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void VBump()
    {
        transform.DOPunchPosition(Vector3.up * strengh, 0.15f, 10).OnComplete(ReinitPosition);
    }

    private void ReinitPosition()
    {
        transform.localPosition = startPosition;
    }
}
