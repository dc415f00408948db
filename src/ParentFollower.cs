/*
 * Makes a child lag behind its parent and tilt while it catches up, in play mode and, through
 * ExecuteAlways, in the editor. Each LateUpdate it subtracts the parent's movement since the last
 * frame from the local offset, moves that offset toward zero around globalOffset, and derives a
 * tilt from how far it moved this frame.
 */
using UnityEngine;

[ExecuteAlways]
public class ParentFollower : MonoBehaviour
{
    [SerializeField] private float lerpMovingSpeedMult = 18;
    [SerializeField] private float angleRotation = -45;
    [SerializeField] private float minSqrDistanceLock = 0.001f;
    Vector3 _parentLastPosition;
    [SerializeField] private bool _hasToMove = true;
    Vector3 _targetRotation;
    [SerializeField] private Vector3 globalOffset;

    void OnEnable()
    {
        _parentLastPosition = transform.parent.position;
    }

    private void LateUpdate()
    {
        Vector3 startPosition = transform.parent.position;
        Vector3 deltaParent = startPosition - _parentLastPosition;
        Vector3 posLocal = transform.localPosition - globalOffset;
        Vector3 startRotation = transform.rotation.eulerAngles;

        // Work is skipped only when the offset, the parent's movement and the current rotation are
        // all within minSqrDistanceLock, so any leftover tilt keeps the update running.
        _hasToMove = posLocal.sqrMagnitude > minSqrDistanceLock;
        _hasToMove |= deltaParent.sqrMagnitude > minSqrDistanceLock;
        _hasToMove |= startRotation.sqrMagnitude > minSqrDistanceLock;

        if (!_hasToMove)
            return;

        // Subtracting the parent's movement makes the object trail the parent before it returns to
        // its offset.
        Vector3 zPos = posLocal - deltaParent;
        Vector3 dst = Utils.ExpDecay(zPos, Vector3.zero, lerpMovingSpeedMult, Time.deltaTime);

        transform.localPosition = dst + globalOffset;

        Vector3 deltaPos = dst - posLocal;

        // Tilt is angleRotation times this frame's movement clamped to -1 to 1. For example, a
        // move of 0.5 on x with -45 gives a z target of -22.5 degrees.
        _targetRotation.x = angleRotation * Mathf.Clamp(deltaPos.y, -1, 1);
        _targetRotation.z = angleRotation * Mathf.Clamp(deltaPos.x, -1, 1);
        float rz = startRotation.z;
        // eulerAngles run from 0 to 360. Mapping values above 180 to negative ones, such as 350 to
        // -10, lets the rotation head back to 0 the short way.
        if (rz > 180)
            rz -= 360;
        float rx = startRotation.x;
        if (rx > 180)
            rx -= 360;

        float targetRotZ = Utils.ExpDecay(rz, _targetRotation.z, lerpMovingSpeedMult, Time.deltaTime);
        float targetRotX = Utils.ExpDecay(rx, _targetRotation.x, lerpMovingSpeedMult, Time.deltaTime);

        transform.rotation = Quaternion.Euler(targetRotX, 0, targetRotZ);

        _parentLastPosition = startPosition;
    }
}
