/*
 * A draggable slider that maps a pointer position between two local points, minPosition and
 * maxPosition, to a value between min and max. It reports each change through onValueChange.
 * Setting Value always moves the handle through SetSlider, using the same linear mapping in
 * reverse. UpSound, DownSound and MuteSound change the value in code and report it the same way.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

public class Slider : MonoBehaviour
{
    [SerializeField]
    private Transform slider;

    [SerializeField]
    private Vector2 minPosition;
    [SerializeField]
    private Vector2 maxPosition;

    public enum SliderDirection
    {
        HORIZONTAL, VERTICAL
    }

    [SerializeField]
    private float min = 0;
    [SerializeField] private float max = 1;

    [SerializeField]
    SliderDirection sliderDirection = SliderDirection.HORIZONTAL;

    [SerializeField]
    private string VcaName;
    [SerializeField]
    private UnityEvent<float> onValueChange;

    private float _value;

    /// <summary>
    /// Last pointer position in local space, written on each press or drag.
    /// </summary>
    [SerializeField]
    private Vector2 mpos;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.TransformPoint(minPosition), 0.5f);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.TransformPoint(maxPosition), 0.5f);
    }

    public float Value
    {
        get { return _value; }
        set { _value = value; SetSlider(); }
    }

    public void UpSound()
    {
        // Steps by 0.1 and then clamps. Example: 0.95 becomes 1.05, which is clamped to 1 when max
        // is 1.
        _value += 0.1f;
        Value = Mathf.Clamp(_value, min, max);
        onValueChange?.Invoke(Value);
    }

    public void DownSound()
    {
        _value -= 0.1f;
        Value = Mathf.Clamp(_value, min, max);
        onValueChange?.Invoke(Value);
    }

    public void MuteSound()
    {
        _value = 0;
        // Lerp at t 0 gives min, so mute sets the value to min rather than to zero.
        Value = Mathf.Lerp(min, max, _value);
        onValueChange?.Invoke(Value);
    }

    void SetSlider()
    {
        // InverseLerp clamps t to 0..1, so a value outside min..max holds the handle at the nearer
        // end.
        float t = Mathf.InverseLerp(min, max, _value);
        Vector2 localLerpPos = Vector2.Lerp(minPosition, maxPosition, t);
        slider.position = transform.TransformPoint(localLerpPos);
    }

    private void OnMouseDown()
    {
        OnChangeFromInput();
    }

    private void OnMouseDrag()
    {
        OnChangeFromInput();
    }

    /// <summary>
    /// Projects the pointer onto the slider axis in local space. Example: minPosition.x -2,
    /// maxPosition.x 2 and a pointer at x 1 give t 0.75, which is Value 0.75 when min is 0 and max
    /// is 1. A pointer beyond either end is clamped to that end.
    /// </summary>
    void OnChangeFromInput()
    {
        Vector2 mousePos = GameManager.instance.GetMouseOrTouchWpos();
        mousePos = transform.InverseTransformPoint(mousePos);
        mpos = mousePos;

        float t = 0;
        if (sliderDirection == SliderDirection.HORIZONTAL)
        {
            t = Mathf.InverseLerp(minPosition.x, maxPosition.x, mousePos.x);
        }

        else
        {
            t = Mathf.InverseLerp(minPosition.y, maxPosition.y, mousePos.y);
        }

        Value = Mathf.Lerp(min, max, t);

        onValueChange?.Invoke(Value);
    }
}
