/*
 * Animator state behaviour that starts the party's round on entering its state.
 */
using UnityEngine;

public class FSM_StartRound : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.StartRound();
    }
}
