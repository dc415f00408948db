/*
 * Animator state behaviour that ends the party's word-score calculation on entry.
 */
using UnityEngine;

public class FSM_EndScoring : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.EndCalcWordScore();
    }
}
