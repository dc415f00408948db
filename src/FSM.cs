/*
 * State machine whose int, float, bool and trigger parameters sit in dictionaries keyed by name,
 * and whose states each hold an ordered list of transitions. Evaluate asks the current state for
 * its first transition whose conditions all pass, then looks up that transition's target name in
 * states to set the next state. A dirty flag gates the work, so Evaluate does nothing until
 * something marks the machine dirty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FSM
{
    private Dictionary<string, int> intParameters;
    private Dictionary<string, float> floatParameters;
    private Dictionary<string, bool> boolParameters;
    private Dictionary<string, bool> triggers;



    private FSMState _currentState;
    private FSMState _nextState;


    private Dictionary<string, FSMState> states;
    private bool _isDirty;
    #region Parameters
    /// <summary>
    /// Adding a name that already exists keeps the old value, logs an error and returns false;
    /// every other Add method behaves the same way.
    /// </summary>
    public bool AddIntParameter(string name, int value = 0)
    {
        if (intParameters.TryAdd(name, value))
        {
            return true;
        }
        Debug.LogError(name + " parameter already exist");
        return false;
    }
    /// <summary>
    /// Only updates a name that was already added; an unknown name returns false and is not
    /// created. SetFloat and SetBool follow the same rule.
    /// </summary>
    public bool SetInt(string name, int value)
    {
        if (intParameters.ContainsKey(name))
        {
            intParameters[name] = value;
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool TryGetInt(string name, out int value)
    {
        return intParameters.TryGetValue(name, out value);
    }

    public bool AddFloatParameter(string name, float value = 0)
    {
        if (floatParameters.TryAdd(name, value))
        {
            return true;
        }
        Debug.LogError(name + " parameter already exist");
        return false;
    }
    public bool SetFloat(string name, float value)
    {
        if (floatParameters.ContainsKey(name))
        {
            floatParameters[name] = value;
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool TryGetFloat(string name, out float value)
    {
        return floatParameters.TryGetValue(name, out value);
    }
    public bool AddBoolParameter(string name, bool value = false)
    {
        if (boolParameters.TryAdd(name, value))
        {
            return true;
        }
        Debug.LogError(name + " parameter already exist");
        return false;
    }
    public bool SetBool(string name, bool value)
    {
        if (boolParameters.ContainsKey(name))
        {
            boolParameters[name] = value;
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool TryGetBool(string name, out bool value)
    {
        return boolParameters.TryGetValue(name, out value);
    }

    public bool AddTriggerParameter(string name, bool value = false)
    {
        if (triggers.TryAdd(name, value))
        {
            return true;
        }
        Debug.LogError(name + " trigger already exist");
        return false;
    }
    /// <summary>
    /// Triggers are bools that SetTrigger raises and ResetTrigger lowers; neither one adds a
    /// missing name.
    /// </summary>
    public bool SetTrigger(string name)
    {
        if (triggers.ContainsKey(name))
        {
            triggers[name] = true;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool ResetTrigger(string name)
    {
        if (triggers.ContainsKey(name))
        {
            triggers[name] = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool TryGetTrigger(string name, out bool value)
    {
        return triggers.TryGetValue(name, out value);
    }
    #endregion



    public void Evaluate()
    {
        if (!_isDirty)
        {
            return;
        }

        // The flag is cleared before evaluating and set again only when a transition fires. A
        // fired transition therefore causes one more pass on the next call, while a pass with no
        // match stops work until the flag is set again.
        _isDirty = false;

        if (_currentState.Evaluate(out string nextStateName))
        {
            // Throws KeyNotFoundException if the target name was never registered in states.
            _nextState = states[nextStateName];
            _isDirty = true;
        }
    }

    private void SetDirty()
    {
        _isDirty = true;
    }


}
public class FSMState
{
    public string name;
    public UnityAction OnEnter;
    public UnityAction OnUpdate;
    public UnityAction OnExit;
    public List<FSMTransition> transitions;

    /// <summary>
    /// Transitions are tried in list order and the first one that passes wins; if none passes,
    /// nextState is the empty string.
    /// </summary>
    public bool Evaluate(out string nextState)
    {
        for (int i = 0; i < transitions.Count; i++)
        {
            if (transitions[i].TrySwitchState(out nextState))
            {
                return true;
            }
        }
        nextState = string.Empty;
        return false;
    }


}
public class FSMTransition
{
    public List<FSMCondition> conditions = new List<FSMCondition>();
    public string targetState;

    /// <summary>
    /// Every condition must pass, so a transition with an empty condition list passes at once and
    /// returns targetState.
    /// </summary>
    public bool TrySwitchState(out string nextState)
    {
        nextState = string.Empty;

        for (int i = 0; i < conditions.Count; i++)
        {
            if (!conditions[i].Evaluate())
            {
                return false;
            }
        }

        nextState = targetState;
        return true;
    }
}
public class FSMCondition
{
    public bool Evaluate()
    {
        return false;
    }
}
