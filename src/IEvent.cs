/// <summary>
/// Marker for the messages carried by EventBus.
/// </summary>
public interface IEvent
{
}
