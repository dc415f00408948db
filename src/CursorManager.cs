/*
 * Moves this object toward the current target each frame while keeping its own z. Space steps to
 * the next target, and C sends OnMouseDown to the current target as if it were clicked.
 */
using TMPro;
using UnityEngine;

public class CursorManager : MonoBehaviour
{
    [SerializeField] private Transform[] target;

    int index = 0;
    void Update()
    {
        if (target == null || target.Length == 0)
            return;

        // index only grows and the modulo wraps it, so with 3 targets an index of 4 selects target
        // 1.
        var pos = target[index % target.Length].position;
        pos.z = transform.position.z;
        transform.position = Utils.ExpDecay(transform.position, pos, 15, Time.deltaTime);

        if (Input.GetKeyDown(KeyCode.Space))
            index++;

        if (Input.GetKeyDown(KeyCode.C))
            target[index % target.Length].SendMessage("OnMouseDown");
    }
}
