/*
 * Counts a TextMeshPro number up or down to each new "ui_score" value over 0.3 s. Each step also
 * sets the FMOD Studio global parameter "SCORE" to the score as a percentage of
 * ScoreScript.targetSound.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshPro))]
public class TMP_ScoreEvent : MonoBehaviour
{
    private TextMeshPro textMeshPro;
    private long lastValue;

    public TMPEventScoreReciever ScoreScript;

    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(OnEvent);
        textMeshPro = GetComponent<TextMeshPro>();
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnEvent);
    }

    void OnEvent(StringEvent se)
    {
        if (se.id == "ui_score")
        {
            if (se.value != lastValue)
            {
                // Example: v 50 with targetSound 200 gives 25. lastValue starts at 0, so a score
                // of 0 is not animated.
                DOTween.To(() => lastValue, (v) => { lastValue = v; textMeshPro.text = lastValue.ToString(); FMODUnity.RuntimeManager.StudioSystem.setParameterByName("SCORE", v / ScoreScript.targetSound * 100f, false); }, se.value, .3f);
            }
        }
    }


}
