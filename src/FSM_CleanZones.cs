/*
 * Animator state behaviour that clears the party's zones on entering its state.
 */
using UnityEngine;

public class FSM_CleanZones : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.instance.party.ClearZones();
    }
}
