/*
 * Animator state that shows the bonus panel on entry; on exit it hides the panel and then sets up
 * the round.
 */
using UnityEngine;

public class FSM_Bonus : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.ShowBonusPanel();
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.HideBonusPanel();
        gm.party.SetUpRound();
    }
}
