/*
 * Reports whether the nearest ContextSetter on this object or a parent is the active context.
 */
using UnityEngine;

public class ContextEnabler : MonoBehaviour
{
    GameObject myContext;

    private void Awake()
    {
        myContext = GetComponentInParent<ContextSetter>().gameObject;
    }

    public bool CanActivate => GameManager.instance.contextManager.IsActiveContext(myContext);
}
