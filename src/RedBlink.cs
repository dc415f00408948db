/*
 * Makes a text blink toward blinkColor while the value of the matching StringEvent is at most 1.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class RedBlink : MonoBehaviour
{
    [SerializeField] private Color baseColor;
    [SerializeField] private Color blinkColor;
    [SerializeField] private string eventName;
    [SerializeField] private TextMeshPro textMeshPro;
    private bool blink;

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(OnChangeValue);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnChangeValue);
    }

    private void OnChangeValue(StringEvent se)
    {
        if (se.id != eventName) return;
        blink = se.value <= 1;
    }

    private void Update()
    {
        // Time.time % 1 ramps from 0 to 1 each second, so the color fades in and snaps back once
        // per second.
        float x = Time.time % 1f;
        Color c = Color.Lerp(baseColor, blinkColor, x);
        textMeshPro.color = (blink) ? c : baseColor;
    }
}
