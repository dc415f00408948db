/*
 * Fires the serialized click event on a click on the object, on the configured key going down, or
 * on the chosen mouse button going down. Nothing fires if shift is held while blockShift is set,
 * if the context enabler refuses, or if interactable is false. A click sound follows each fired
 * event when enabled.
 */
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

public class Button3D : MonoBehaviour
{
    [SerializeField] bool useKeyCode = true;
    [SerializeField] KeyCode keyCode = KeyCode.Return;

    /// <summary>
    /// -1 turns off the mouse-button check in Update; other values are the button index that
    /// Input.GetMouseButtonDown takes.
    /// </summary>
    [SerializeField] int mouseButtonDown = -1;

    [SerializeField] bool blockShift = false;

    [SerializeField] UnityEvent onClickAction;
    [SerializeField] bool _interactable = true;
    [SerializeField] bool _clickSound = true;
    public UnityEvent clickAction => onClickAction;
    public UnityAction<bool> OnChangeInteractbility;
    [SerializeField] ContextEnabler contextEnabler;

    public bool interactable
    {
        get { return _interactable; }
        // Setting the property rather than the field is what notifies OnChangeInteractbility with
        // the new value.
        set { _interactable = value; OnChangeInteractbility?.Invoke(_interactable); }
    }
    private void Update()
    {
        if (blockShift)
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                return;
        }

        // If the key and the mouse button both go down in the same frame, OnMouseDown runs twice.
        if (useKeyCode && Input.GetKeyDown(keyCode))
            OnMouseDown();

        if (mouseButtonDown != -1 && Input.GetMouseButtonDown(mouseButtonDown))
            OnMouseDown();
    }

    public void OnMouseDown()
    {
        if (contextEnabler != null) {
            if(!contextEnabler.CanActivate)
                return;
        }

        if (!interactable)
            return;

        onClickAction?.Invoke();
        if(_clickSound)
            RuntimeManager.PlayOneShot(SoundManager.Instance.click);
    }
}
