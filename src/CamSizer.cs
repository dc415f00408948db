/*
 * Picks the first orthographic size, stepping by 0.01 from 5 up to below 6.5, at which top's
 * viewport y and left's viewport x are both non-negative. It reapplies that choice on each
 * ResizeWindowEvent.
 */
using UnityEngine;

public class CamSizer : MonoBehaviour
{
    [SerializeField]
    private Vector3 top;
    [SerializeField]
    private Vector3 left;

    private void OnDrawGizmos()
    {
        Gizmos.DrawCube(top, Vector3.one);
        Gizmos.DrawCube(left, Vector3.one);
    }

    private void Awake()
    {
        // Paired with Unsubscribe in OnDestroy, so the static bus drops this handler when the
        // object goes.
        EventBus<ResizeWindowEvent>.Subscribe(OnResizeEvent);
        SetSize();
    }
    private void OnDestroy()
    {
        EventBus<ResizeWindowEvent>.Unsubscribe(OnResizeEvent);
    }
    private void OnResizeEvent(ResizeWindowEvent rwe)
    {
        SetSize();
    }

    [ContextMenu("SetSize")]
    public void SetSize()
    {
        var cam = GetComponent<Camera>();

        for (float i = 5; i < 6.5f; i += 0.01f)
        {
            cam.orthographicSize = i;
            if (cam.WorldToViewportPoint(top).y >= 0f && cam.WorldToViewportPoint(left).x >= 0f)
            {
                break;
            }
        }
    }
}
