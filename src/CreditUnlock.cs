/*
 * Shows a short pop-up each time a CreditEvent is raised on the event bus.
 */
using DG.Tweening;
using UnityEngine;

public class CreditUnlock : MonoBehaviour
{
    private void Awake()
    {
        // The object hides itself at zero scale, but it stays subscribed while inactive, so it can
        // still react to the event.
        gameObject.SetActive(false);
        transform.localScale = Vector3.zero;
        EventBus<CreditEvent>.Subscribe(OnCredit);
    }

    private void OnDestroy()
    {
        EventBus<CreditEvent>.Unsubscribe(OnCredit);
    }

    private void OnCredit(CreditEvent arg0)
    {
        // It turns on, grows in 0.1 s, holds for 1 s, shrinks in 0.1 s and turns off, about 1.2 s
        // in all.
        var seq = DOTween.Sequence();
        seq.AppendCallback(() => gameObject.SetActive(true));
        seq.Append(transform.DOScale(Vector3.one, 0.1f));
        seq.AppendInterval(1f);
        seq.Append(transform.DOScale(Vector3.zero, 0.1f));
        seq.AppendCallback(() => gameObject.SetActive(false));
        seq.Play();
    }
}
