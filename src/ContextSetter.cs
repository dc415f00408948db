/*
 * Announces its GameObject as a context while the component is enabled: enabling pushes it onto
 * the ContextManager stack through SetContext, and disabling pops the stack through UnsetContext.
 */
using UnityEngine;

public class ContextSetter : MonoBehaviour
{
    private void OnEnable()
    {
        EventBus<SetContext>.Trigger(new SetContext(this.gameObject));     
    }

    private void OnDisable()
    {
        EventBus<UnsetContext>.Trigger(new UnsetContext(this.gameObject));
    }
}

public struct SetContext : IEvent
{
    public GameObject gameObjectContext;

    public SetContext(GameObject go)
    {
        this.gameObjectContext = go;
    }
}

public struct UnsetContext : IEvent
{
    public GameObject gameObjectContext;

    public UnsetContext(GameObject go)
    {
        this.gameObjectContext = go;
    }
}
