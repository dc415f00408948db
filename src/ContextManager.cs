/*
 * Keeps a stack of context GameObjects, fed by SetContext and UnsetContext events on the EventBus.
 * Each SetContext pushes its object and each UnsetContext pops the top one, so ActiveContext is
 * the object pushed most recently and not yet popped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ContextManager : MonoBehaviour
{
    private bool verbose = false;
    List<GameObject> contextList = new List<GameObject>();

    private void Awake()
    {
        contextList.Clear();
        EventBus<SetContext>.Subscribe(AddToContext);
        EventBus<UnsetContext>.Subscribe(PopFromContext);
    }

    private void OnDestroy()
    {
        EventBus<SetContext>.Unsubscribe(AddToContext);
        EventBus<UnsetContext>.Unsubscribe(PopFromContext);
    }

    /// <summary>
    /// Returns null when the stack is empty, so IsActiveContext(null) is true then.
    /// </summary>
    public GameObject ActiveContext => contextList.Count > 0 ? contextList[contextList.Count - 1] : null;

    public bool IsActiveContext(GameObject context) => context == ActiveContext;

    void PopFromContext(UnsetContext context)
    {
        // Removes the top entry whatever object the event carries, and does nothing on an empty
        // stack. It relies on contexts being unset in the reverse order they were set.
        if (contextList.Count > 0)
        {
            contextList.RemoveAt(contextList.Count - 1);
        }

        if (verbose)
        {
            if (contextList.Count > 0)
                Debug.LogError(context.gameObjectContext.name + " added. New context is " + contextList[contextList.Count - 1].name);
            else
                Debug.LogError(context.gameObjectContext.name + " added. New context is null");
        }
    }

    void AddToContext(SetContext context)
    {
        contextList.Add(context.gameObjectContext);

        if (verbose)
        {
            Debug.LogError(context.gameObjectContext.name + " pop. New context is " + contextList[contextList.Count - 1].name);
        }
    }
}
