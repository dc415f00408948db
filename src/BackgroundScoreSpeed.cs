/*
 * Keeps the latest point and multiplier values from score events and tweens the background
 * material's _SpeedMult toward their product over 0.1 seconds.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class BackgroundScoreSpeed : MonoBehaviour
{

    [SerializeField] private MeshRenderer meshRenderer;


    private long points;
    private long mult;

    private void OnEnable()
    {
        EventBus<StringEvent>.Subscribe(OnAddScore);
    }

    private void OnDisable()
    {
        EventBus<StringEvent>.Unsubscribe(OnAddScore);
    }

    void OnAddScore(StringEvent se)
    {
        if (se.id == "ui_point")
        {
            points = se.value;
        }

        if (se.id == "ui_mult")
        {
            mult = se.value;
        }

        // Each event updates only one of the two values. For example, points 30 and mult 4 give
        // 120 * 0.1 = 12. Any product below 10, including 0 before both have arrived, clamps to 1.
        meshRenderer.material.DOFloat(Mathf.Max(1, (points * mult) * 0.1f), "_SpeedMult", 0.1f);
    }
}
