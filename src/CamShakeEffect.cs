/*
 * Shakes this transform's position on each ShakeEvent unless screenshake is off in the options or
 * chill mode is on.
 */
using System;
using DG.Tweening; 
using UnityEngine;

public class CamShakeEffect : MonoBehaviour
{
    [SerializeField] private float duration;
    [SerializeField] private float strengh;

    void Awake()
    {
        EventBus<ShakeEvent>.Subscribe(OnShake);
    }

    private void OnDestroy()
    {
        EventBus<ShakeEvent>.Unsubscribe(OnShake);
    }

    void OnShake(ShakeEvent se)
    {
        if (!GameManager.instance.options.screenshake)
        {
            return;
        }

        if (GameManager.instance.options.chillMode)
        {
            return;
        }

        // Uses vibrato 10, randomness 90 degrees, no snapping, fade-out, and harmonic randomness.
        // Duration and strength come from the Inspector.
        transform.DOShakePosition(duration, strengh, 10, 90f, false, true, ShakeRandomnessMode.Harmonic);
    }
}
