/*
 * Animator state behaviour with no overrides, so its state runs no code.
 */
using UnityEngine;

public class FSM_Discard : StateMachineBehaviour
{
}
