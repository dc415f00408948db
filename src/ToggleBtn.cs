/*
 * Three-state toggle driven by clicks and an Animator. Each state assignment notifies listeners
 * and fires the animator trigger matching the state.
 */
using UnityEngine;
using UnityEngine.Events;

public class ToggleBtn : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    public enum State
    {
        OFF, WAIT, ON
    }

    public UnityEvent<State> onStateChange;

    private State _state;

    /// <summary>
    /// Indexed by the enum's numeric value, so the order must stay OFF, WAIT, ON.
    /// </summary>
    string[] animTrigger = new string[3] { "GoToOff", "GoToWait", "GoToOn" };

    public State state
    {
        get => _state;
        set
        {
            // Runs even when the state is unchanged, so the event and trigger fire again.
            _state = value;
            onStateChange?.Invoke(_state);
            _animator.SetTrigger(animTrigger[(int)value]);
        }
    }
    private void OnMouseDown()
    {
        // A click from OFF goes to WAIT, and from WAIT or ON back to OFF; ON is reached only by
        // setting state from outside.
        if (_state == State.OFF)
        {
            state = State.WAIT;
        }
        else
        {
            state = State.OFF;
        }
    }
}
