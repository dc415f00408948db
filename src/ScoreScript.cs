/*
 * On a ui_score StringEvent, fires the ScoringFinish trigger on the party's animator, but only
 * while layer 0 is in the Scoring state; otherwise the event is ignored.
 */
using TMPro;
using UnityEngine;

public class ScoreScript : MonoBehaviour
{
    GameManager gm => GameManager.instance;
    private void Awake()
    {
        EventBus<StringEvent>.Subscribe(OnAddScore);
    }

    private void OnDestroy()
    {
        EventBus<StringEvent>.Unsubscribe(OnAddScore);
    }

    private void OnAddScore(StringEvent se)
    {
        if (se.id != "ui_score")
            return;

        CompleteScoreRefresh();
    }

    private void CompleteScoreRefresh()
    {
        if (!gm.party.fsm.GetCurrentAnimatorStateInfo(0).IsName("Scoring")) 
            return;

        gm.party.fsm.SetTrigger("ScoringFinish");
    }
}
