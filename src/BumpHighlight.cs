/*
 * Bumps the object up and back down each time the idle highlight sweep, sent as
 * IdleHighlightEvent, crosses its world x position from the left.
 */
using UnityEngine;
using DG.Tweening;

public class BumpHighlight : MonoBehaviour
{
    [SerializeField] private float bumpValue = 0.1f;

    /// <summary>
    /// Starts far to the right, so the first event can't count as a crossing unless the object sits
    /// beyond x 1000.
    /// </summary>
    private float lastX = 1000;

    private Vector3 startLocalPos;

    void Awake()
    {
        EventBus<IdleHighlightEvent>.Subscribe(OnHighLight);
        startLocalPos = transform.localPosition;
    }

    private void OnDestroy()
    {
        EventBus<IdleHighlightEvent>.Unsubscribe(OnHighLight);
    }

    void OnHighLight(IdleHighlightEvent ihe)
    {
        var posX = transform.position.x;

        // Triggers only when the sweep was left of the object and is now at or past it. For
        // example, lastX 1.9 and xPos 2.1 with posX 2 triggers. After the sweep wraps to the far
        // left, the large previous lastX blocks a false trigger.
        if (ihe.xPos >= posX && lastX < posX)
        {
            HighLight();
        }

        lastX = ihe.xPos;
    }

    void HighLight()
    {
        // Tweening bounce animation with DOTween
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMoveY(startLocalPos.y + bumpValue, 0.15f));
        seq.Append(transform.DOLocalMoveY(startLocalPos.y, 0.35f));
        
        seq.AppendCallback(() =>
        {
            // Snaps back to the stored rest position so overlapping bumps can't leave it drifted.
            transform.localPosition = startLocalPos;
        });
    }
}
