/*
 * Lets the user drag this object up and down, and on release eases it back to where it was when
 * the press began. OnMouseDown captures the rest position and the starting pointer point.
 * OnMouseDrag applies only the vertical part of each pointer delta. Once the button is up, Update
 * calls Utils.ExpDecay each frame with that rest position and elasticity.
 */
using UnityEngine;

public class Scroller : MonoBehaviour
{
    [SerializeField]
    private float elasticity = 8;
    Vector3 _mouseLastPosition = Vector3.zero;

    [SerializeField]
    private VictoryPanel victoryPanel;

    private Camera _cam;
    private Vector3 targetPos;
    bool hasMove = false;
    private void Awake()
    {
        _cam = Camera.main;
    }

    private void OnMouseDown()
    {
        // Rest position for the return motion, taken again on each press.
        targetPos = transform.localPosition;
        _mouseLastPosition = _cam.ScreenToWorldPoint(Input.mousePosition);
        // Stays true after the first press; before any press, Update leaves the position alone.
        hasMove = true;
    }

    private void OnMouseDrag()
    {
        victoryPanel.AllowMove();
        Vector3 curentMousePos = _cam.ScreenToWorldPoint(Input.mousePosition);
        //Mouse pos is in WorldSpace
        Vector3 dir = curentMousePos - _mouseLastPosition;
        transform.localPosition += Vector3.up * dir.y;

        _mouseLastPosition = curentMousePos;
    }

    private void Update()
    {
        if (!Input.GetMouseButton(0) && hasMove)
        {
            transform.localPosition = Utils.ExpDecay(transform.localPosition, targetPos, elasticity, Time.deltaTime);
        }
    }
}
