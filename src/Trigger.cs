/*
 * Reports through action, on every pointer enter, exit, press and release, whether the object is
 * interactable, pressed and under the pointer all at once.
 */
using UnityEngine;
using UnityEngine.Events;

public class Trigger : MonoBehaviour
{

    bool mouseIn = false;
    bool mouseDown = false;
    [SerializeField] bool interactable = true;

    public UnityEvent<bool> action;

    void Show(){
        action?.Invoke(interactable && mouseDown && mouseIn);
    }


    void OnMouseEnter()
    {
        mouseIn = true;
        Show();
    }

    void OnMouseExit()
    {
        mouseIn = false;
        Show();
    }

    void OnMouseDown()
    {
        mouseDown = true;
        Show();
    }

    void OnMouseUp()
    {
        mouseDown = false;
        Show();
    }
}
