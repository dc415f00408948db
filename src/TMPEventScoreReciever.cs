/*
 * Shows a score and a round target as one text, such as "12/40" with the default format, from two
 * StringEvent ids. Each id updates its own field, skips repeated values and rewrites the text
 * through a DOTween setter over 0.4 s. targetSound exposes the target as a float, which
 * TMP_ScoreEvent reads.
 */
using System;
using TMPro;
using UnityEngine;

public class TMPEventScoreReciever : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro textTMP;

    [SerializeField]
    private string format = "{0}/{1}";

    [SerializeField]
    private string scoreEventName = "ui_score";
    [SerializeField]
    private string roundTargetEventName = "ui_roundTarget";
    [SerializeField]
    Shapes.Disc fill;

    /// <summary>
    /// The -9999 starting values make the first real score and target count as changes.
    /// </summary>
    private long _score = -9999;
    private long _target = -9999;

    public float targetSound;

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(OnEvent);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnEvent);
    }

    void OnEvent(StringEvent se)
    {
        if (se.id == scoreEventName)
        {
            if (se.value == _score) return;
            _score = se.value;
            DG.Tweening.DOTween.To(() => _score, (v) => RefreshText(v, _target), se.value, 0.4f);
        }

        if (se.id == roundTargetEventName)
        {
            if (se.value == _target) return;
            _target = (se.value);
            // Kept as a float so readers dividing by it get float results.
            targetSound = (se.value);
            DG.Tweening.DOTween.To(() => _score, (v) => RefreshText(_score, v), (se.value), 0.4f);
        }
    }

    private void RefreshText(long a, long b)
    {
        textTMP.text = String.Format(format, a, b);
    }


}
