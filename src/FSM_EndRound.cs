/*
 * Animator state behaviour that completes the party's current step on entry.
 */
using UnityEngine;

public class FSM_EndRound : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.instance.party.CompleteStep();
    }
}
