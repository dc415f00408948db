/*
 * Animator state that initializes the game manager and only then starts a new party game.
 */
using UnityEngine;

public class FSM_InitGame : StateMachineBehaviour
{
    GameManager gm => GameManager.instance;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gm.InitGame();
        gm.party.NewGame();
    }
}
