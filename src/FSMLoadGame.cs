/*
 * Animator state behaviour that loads the party's saved game on entering its state.
 */
using UnityEngine;

public class FSMLoadGame : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.party.LoadGame();
    }
}
