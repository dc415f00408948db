/*
 * Flips a boolean on each click, shows the checker object while it is true and raises onChange
 * with the new value.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

public class Checkbox : MonoBehaviour
{
    [SerializeField] GameObject checker;
    private bool _value;

    [SerializeField] UnityEvent<bool> onChange;

    public bool Value { get => _value; set { _value = value; SetChecker(); onChange?.Invoke(_value); } }

    private void Awake()
    {
        // Only syncs the visual; onChange is not raised for the starting value.
        SetChecker();
    }

    private void SetChecker()
    {
        checker.SetActive(_value);
    }

    public void OnMouseDown()
    {
        Value = !Value;
    }

}
