/*
 * Animator state behaviour that runs the party's game-over handling on entering its state.
 */
using UnityEngine;

public class FSM_GameOver : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.GameOver();
    }
}
