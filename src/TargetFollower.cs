/*
 * Keeps this object at a target's world position plus an offset, every frame or only when Follow
 * is called.
 */
using UnityEngine;

public class TargetFollower : MonoBehaviour
{
    [SerializeField]
    private Transform _target;
    [SerializeField]
    Vector3 _offset;

    [SerializeField]
    private bool followOnUpdate = true;

    public void SetTarget(Transform transform)
    {
        _target = transform;
    }

    public void SetOffset(Vector3 offset)
    {
        _offset = offset;
    }

    void Update()
    {
        if (followOnUpdate)
        {
            Follow();
        }
    }

    public void Follow()
    {
        // With no target, the object keeps its current position.
        if (_target == null) return;
        transform.position = _target.position + _offset;
    }
}
