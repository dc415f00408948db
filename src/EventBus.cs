/*
 * Keeps one static multicast delegate per event type T; Trigger calls each subscriber and does
 * nothing when there are none.
 */
using UnityEngine.Events;

public static class EventBus<T> where T : IEvent
{
    private static UnityAction<T> actions;

    public static void Subscribe(UnityAction<T> action)
    {
        actions += action;
    }

    public static void Unsubscribe(UnityAction<T> action)
    {
        actions -= action;
    }

    public static void Trigger(T arg)
    {
        actions?.Invoke(arg);
    }
}
