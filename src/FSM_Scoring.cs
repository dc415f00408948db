/*
 * Animator state behaviour that starts the party's score calculation on entry.
 */
using UnityEngine;

public class FSM_Scoring : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.StartCalcScore();
    }
}
