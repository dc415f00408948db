/*
 * Turns mouse or touch input on a tile into picking, dragging, dropping and clicking. A press
 * records the pointer offset, time and position, then picks the tile. Each drag frame moves the
 * tile and picks the nearest acceptable collider as its anchor. Once the gesture no longer counts
 * as a click, each drag frame also raises a LetterSpacerEvent saying whether that anchor is a
 * LetterZone. Release drops the tile on the anchor and, for a brief press that stays close to its
 * start, also runs its click action.
 */
using DG.Tweening;
using FMODUnity;
using UnityEngine;

public class LetterInteractor : MonoBehaviour
{
    [SerializeField]
    private float clickTriggerDuration = 0.3f;
    [SerializeField]
    private float clickTriggerDistance = 0.3f;
    [SerializeField]
    private BoxCollider2D boxCollider;

    private Vector3 offset;
    private float clickTime;

    [SerializeField]
    private Transform anchor;
    [SerializeField]
    private Vector3 startPos;

    [SerializeField]
    private LetterScripts letterScripts;
    public Transform startParent;

    private GameManager gm => GameManager.instance;

    private void Awake()
    {
        EventBus<CleanPickedLetter>.Subscribe(OnLetterPicked);
    }

    private void OnDestroy()
    {
        EventBus<CleanPickedLetter>.Unsubscribe(OnLetterPicked);
    }

    private void OnMouseEnter()
    {
        if (!gm.party.CanInteract)
        {
            return;
        }

        // Hover pulse: the tile jumps to 110% and eases back to full size over 0.3 s.
        transform.localScale = Vector3.one * 1.1f;
        transform.DOScale(1f, 0.3f);
    }

    private void OnMouseDown()
    {
        if (!gm.party.CanInteract)
        {
            return;
        }

        Vector3 vi = gm.GetMouseOrTouchWpos();
        vi.z = 0;

        // The offset keeps the grab point under the pointer while dragging. startPos replaces the
        // serialized value so IsClick measures from this press.
        offset = transform.position - vi;
        offset.z = 0;
        clickTime = Time.time;
        startPos = vi;

        letterScripts.Pick();

        transform.localScale = Vector3.one * 1.2f;
        transform.DOScale(1f, 0.2f);
    }

    private void OnMouseUp()
    {
        if (!gm.party.CanInteract)
        {
            return;
        }

        if (anchor == null)
        {
            // With no anchor, the tile is reparented to startParent, which also becomes the drop
            // target.
            anchor = transform.parent = startParent;
        }

        if(!IsClick())
        {
            letterScripts.Drop(anchor);
            // After a drag the tile snaps to its anchor's origin; a click skips this and goes on
            // to the click action.
            transform.localPosition = Vector3.zero;
            return;
        }

        letterScripts.Drop(anchor);
        letterScripts.OnClick();       
    }

    private void OnMouseOver()
    {
        // A right click counts only while the left button is not held, so it cannot fire in the
        // middle of a drag.
        if (Input.GetMouseButtonDown(1) && !Input.GetMouseButton(0))
        {
            if (!gm.party.CanInteract)
            {
                return;
            }

            letterScripts.OnShiftClick();
        }
    }

    private void OnMouseDrag()
    {
        if (!gm.party.CanInteract)
        {
            return;
        }

        Vector3 vi = gm.GetMouseOrTouchWpos();
        vi.z = -0.75f;

        transform.position = vi + offset;

        CheckAnchor();

        if (IsClick())
        {
            return;
        }

        EventBus<LetterSpacerEvent>.Trigger(new LetterSpacerEvent(anchor != null && anchor.CompareTag("LetterZone"), transform));
    }

    private void CheckAnchor()
    {
        Vector2 p = transform.position;
        Collider2D[] cols = Physics2D.OverlapBoxAll(p, boxCollider.bounds.extents, 0);

        float distance = 0;
        anchor = null;

        foreach (var col in cols)
        {
            Transform tr = col.transform;
            // Excluded as anchors are the tile itself, buttons, tooltips, background, and other
            // tiles already inside a LetterZone; tiles elsewhere stay valid. The closest remaining
            // collider by squared distance wins, and if none is found the anchor stays null.
            bool isLetter = tr != transform && tr.CompareTag("Letter") && tr.parent.CompareTag("LetterZone");
            bool isException = tr == transform || tr.CompareTag("Button") || tr.CompareTag("Tooltip") || tr.CompareTag("Background") || isLetter;
            if(isException)
            {
                continue;
            }

            float d = (tr.position - transform.position).sqrMagnitude;
            if (anchor == null || d < distance)
            {
                anchor = tr;
                distance = d;
            }
        }
    }

    private bool IsClick()
    {
        // Both limits must hold: with the defaults, a release within 0.3 s and within 0.3 units of
        // the press counts as a click.
        if(Time.time - clickTime > clickTriggerDuration)
        {
            return false;
        }

        Vector3 position = gm.GetMouseOrTouchWpos();
        position.z = 0;
        if ((position - startPos).magnitude > clickTriggerDistance)
        {
            return false;
        }

        return true;
    }

    private void OnLetterPicked(CleanPickedLetter cpl)
    {

        // On CleanPickedLetter, any active tile left without a parent goes back to the hand and a
        // drop is announced.
        if(gameObject.activeInHierarchy && transform.parent == null)
        {
            gm.party.letter.AddLetter(letterScripts);
            EventBus<DropLetterEvent>.Trigger(new DropLetterEvent());
        }
    }
}
