/*
 * Animator state behaviour: entering the state starts the progression panel's intro via
 * GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FSMIntroProgression : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.instance.party.progressionPanel.Intro();
    }
}
