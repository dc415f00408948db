/*
 * Turns mouse drags and the scroll wheel into movement of a child transform, the scroller, inside
 * a viewport given by a BoxCollider2D. It can also drift on its own after a period with no input.
 * The content extent is the rectangle spanned by the start and end transforms, read in world
 * space. Each move goes through OnMove, which shifts the scroller along the axes allowed by
 * scrollType and then, when clamp is on, calls Clamp. Clamp pushes the content back so it covers
 * the viewport edges. OnEnable can restore the position captured in Awake, so Awake must run
 * first.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider2D))]
public class ScrollContent : MonoBehaviour
{
    public enum ScrollType
    {
        NONE, VERTICAL, HORIZONTAL, FREE
    }

    [SerializeField]
    private Transform scroller;
    [SerializeField]
    ScrollType scrollType = ScrollType.VERTICAL;
    [SerializeField]
    private bool clamp = true;
    public Transform start;
    public Transform end;

    [SerializeField]
    private float scrollSpeed = 10f;
    [SerializeField]
    private BoxCollider2D boxCollider2D;

    [SerializeField]
    private bool autoscroll = false;
    /// <summary>
    /// Scroll amount per second once autoscroll starts; the default negative value moves the
    /// content down.
    /// </summary>
    [SerializeField]
    private float autoscrollSpeed = -0.1f;
    /// <summary>
    /// Time.time of the last drag, wheel or enable, so autoscroll waits 3 seconds after any of
    /// them.
    /// </summary>
    [SerializeField]
    private float lastAction = 0;

    [SerializeField]
    private bool reinitEnable = true;

    private Camera _cam;
    private Vector3 initPos;
    private void Awake()
    {
        _cam = Camera.main;
        initPos = scroller.localPosition;
    }

    /// <summary>
    /// Viewport rectangle in world space, centred on the collider offset transformed by this
    /// object. Example: a size of (4,6) with an offset that maps to (1,2) gives min (-1,-1) and max
    /// (3,5).
    /// </summary>
    Rect Bounds
    {
        get
        {
            return new Rect((Vector2)boxCollider2D.bounds.size * -.5f + (Vector2)transform.TransformPoint(boxCollider2D.offset), boxCollider2D.bounds.size);
        }
    }

    public Vector3 _mouseLastPosition = Vector3.zero;

    void OnDrawGizmos()
    {
        //Bounds
        Rect scrollerRect = Bounds;
        Gizmos.DrawWireCube(scrollerRect.center, scrollerRect.size);
        //Content

        Gizmos.color = Color.red;
        Rect contentRect = GetRectFromPosition();
        Gizmos.DrawWireCube(contentRect.center, contentRect.size);
    }

    private void OnEnable()
    {
        // Restarts the idle timer, so autoscroll waits a further 3 seconds after each enable.
        lastAction = Time.time;

        if (reinitEnable)
        {
            // Restores the Awake position and clamps it even when the clamp flag is off.
            scroller.localPosition = initPos;
            Clamp();
        }
    }

    private void OnMouseDown()
    {
        _mouseLastPosition = _cam.ScreenToWorldPoint(Input.mousePosition);
    }

    private void OnMouseDrag()
    {
        Vector3 curentMousePos = _cam.ScreenToWorldPoint(Input.mousePosition);
        //Mouse pos is in WorldSpace
        Vector3 dir = curentMousePos - _mouseLastPosition;

        // Stores the current point so the next drag frame moves only by its own delta, not by the
        // total since the press.
        _mouseLastPosition = curentMousePos;

        OnMove(dir);

        lastAction = Time.time;
    }

    private void OnMove(Vector2 dir)
    {
        Rect contentRect = GetRectFromPosition();
        Rect scrollerRect = Bounds;

        switch (scrollType)
        {
            case ScrollType.VERTICAL:
                // Content shorter than the viewport does not scroll vertically at all, and it is
                // not clamped either.
                if (contentRect.size.y < scrollerRect.size.y)
                {
                    return;
                }
                scroller.localPosition += Vector3.up * dir.y;
                break;
            case ScrollType.HORIZONTAL:
                scroller.localPosition += Vector3.right * dir.x;
                break;
            case ScrollType.FREE:
                scroller.localPosition += (Vector3)dir;
                break;
            case ScrollType.NONE:
                break;
            default:
                break;
        }

        if (clamp) Clamp();
    }

    private void Update()
    {
        //Mouse wheel
        if (Input.mouseScrollDelta != Vector2.zero)
        {
            lastAction = Time.time;
            // The wheel delta is scaled; with scrollSpeed 10, a delta of (0,1) moves the scroller
            // up 10 units.
            OnMove(Input.mouseScrollDelta * scrollSpeed);
        }

        //Autoscoll down
        if (autoscroll && Time.time > lastAction + 3f)
        {
            // Example: with speed -0.1 at 60 fps, each frame moves the content about 0.0017 units
            // down.
            OnMove(Time.deltaTime * autoscrollSpeed * Vector2.up);
        }
    }

    /// <summary>
    /// Builds the content rectangle from start and end; min and max make their order irrelevant. If
    /// either is null it returns an empty rect at the origin.
    /// </summary>
    Rect GetRectFromPosition()
    {
        Rect rect = new Rect();
        if (start == null) return rect;
        if (end == null) return rect;

        rect.min = new Vector2(Mathf.Min(start.position.x, end.position.x), Mathf.Min(start.position.y, end.position.y));
        rect.max = new Vector2(Mathf.Max(start.position.x, end.position.x), Mathf.Max(start.position.y, end.position.y));

        return rect;
    }

    [ContextMenu("Clamp")]
    public void Clamp()
    {
        Rect contentRect = GetRectFromPosition();
        Rect scrollerRect = Bounds;


        switch (scrollType)
        {
            case ScrollType.NONE:
                break;
            case ScrollType.VERTICAL:
                ClampVertical(contentRect, scrollerRect, scroller);
                break;
            case ScrollType.HORIZONTAL:
                ClampHorizontal(contentRect, scrollerRect, scroller);
                break;
            case ScrollType.FREE:
                ClampVertical(contentRect, scrollerRect, scroller);
                ClampHorizontal(contentRect, scrollerRect, scroller);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Moves the scroller in world space so the content edge meets the viewport edge. When the
    /// content is shorter than the viewport, both tests pass and the top-edge shift wins. Example:
    /// content min.y 0 with bound min.y -2 gives newDist -2, which moves the content down 2.
    /// </summary>
    void ClampVertical(Rect content, Rect bound, Transform scroller)
    {
        float newDist = 0;
        if (content.min.y > bound.min.y)
        {
            newDist = bound.min.y - content.min.y;
        }

        if (content.max.y < bound.max.y)
        {
            newDist = bound.max.y - content.max.y;
        }

        scroller.Translate(Vector3.up * newDist, Space.World);
    }



    /// <summary>
    /// Same rule as ClampVertical on the x axis; when the content is narrower, the right-edge
    /// alignment wins.
    /// </summary>
    void ClampHorizontal(Rect content, Rect bound, Transform scroller)
    {
        float newDist = 0;
        if (content.min.x > bound.min.x)
        {
            newDist = bound.min.x - content.min.x;
        }

        if (content.max.x < bound.max.x)
        {
            newDist = bound.max.x - content.max.x;
        }

        scroller.Translate(Vector3.right * newDist, Space.World);
    }
}
