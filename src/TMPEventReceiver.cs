/*
 * Displays a numeric StringEvent whose id matches this component's id, formatting it into a TMP
 * text through model. It also fires a UnityEvent. A repeated value is ignored. Otherwise the
 * update is applied directly or through a DOTween animation chosen by effectType, and the
 * animations swap the text partway through. The component subscribes in Awake and unsubscribes in
 * OnDestroy.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class TMPEventReceiver : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro textMeshPro;
    [SerializeField]
    private TextMeshProUGUI textMeshProUI;

    [SerializeField]
    private UnityEvent unityEvent;

    [SerializeField]
    private string model = "{0}";
    [SerializeField]
    private string id = "";
    /// <summary>
    /// Starting value, so a first event is shown unless its value is -9999.
    /// </summary>
    private long lastValue = -9999;

    private Vector3 baseScale;
    private Vector3 basePos;

    private TMP_Text _Text;

    [SerializeField]
    EffectType effectType = EffectType.NONE;

    public enum EffectType
    {
        NONE,
        PUNCH,
        BUMPLEFT,
        BUMPRIGHT
    }

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(OnEvent);
        baseScale = transform.localScale;
        basePos = transform.localPosition;

        if (textMeshProUI != null)
        {
            _Text = textMeshProUI;
        }

        // When both text fields are set, the world-space TextMeshPro is the one used.
        if (textMeshPro != null)
        {
            _Text = textMeshPro;
        }
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnEvent);
    }

    void OnEvent(StringEvent se)
    {
        if (se.id == id)
        {
            if (lastValue == se.value) return;
            UpdateValue(se);
            // Recorded at once, even when the text itself changes only later in the animation.
            lastValue = se.value;
        }
    }

    void UpdateValue(StringEvent se)
    {
        switch (effectType)
        {
            case EffectType.NONE:
                ChangeValue(se.value);
                break;
            case EffectType.PUNCH:
                PunchSeq(se.value).Play();
                break;
            case EffectType.BUMPLEFT:
                BumpSeq(se.value, -1);
                break;
            case EffectType.BUMPRIGHT:
                BumpSeq(se.value, 1);
                break;
            default:
                break;
        }
    }

    Sequence BumpSeq(long value, int direction)
    {
        // BUMPLEFT (-1) starts 0.5 units to the right and slides left to basePos; BUMPRIGHT starts
        // 0.5 to the left.
        var dir = Vector3.right * -Mathf.Sign(direction) * .5f;
        transform.localPosition = basePos + dir;

        // Hides the text during the slide; it shows again with the new value.
        _Text.alpha = 0;
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOLocalMove(basePos, 0.25f));
        seq.AppendCallback(() => { ChangeValue(value); _Text.alpha = 1; });

        return seq;
    }


    /// <summary>
    /// Grows the scale by 0.2 over 0.25 s, swaps the text at its peak, then returns to baseScale in
    /// 0.1 s.
    /// </summary>
    Sequence PunchSeq(long value)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(transform.DOScale(baseScale + Vector3.one * 0.2f, 0.25f));
        seq.AppendCallback(() => { ChangeValue(value); });
        seq.Append(transform.DOScale(baseScale, .1f));
        return seq;
    }

    void ChangeValue(long value)
    {
        // Resets the scale in case an earlier animation left it enlarged.
        transform.localScale = baseScale;

        if (_Text != null)
        {
            // model takes the value as {0}; for example, "x{0}" with 5 shows "x5".
            _Text.text = String.Format(model, value);
        }

        unityEvent.Invoke();
    }
}
