using UnityEngine;

public class FSMSetWord : StateMachineBehaviour
{
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The bag can be viewed only while the word-setting state is active.
        GameManager.instance.party.canSeeBag = true;
    }
    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // On leaving, both bag viewing and letter interaction are turned off.
        GameManager.instance.party.canSeeBag = false;
        GameManager.instance.party.canInteractOnLetter = false;
        
    }
}
