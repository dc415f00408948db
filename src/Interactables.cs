/*
 * Holds a serialized array of interactive child objects, which the AutoFill context-menu command
 * fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class Interactables : MonoBehaviour
{
    [SerializeField] private GameObject[] items;
    [SerializeField] private int defautIndex;
    [SerializeField] private int activeIndex;

    [ContextMenu("AutoFill")]
    void AutoFill()
    {
        List<GameObject> l = new List<GameObject>();

        // Button3D objects are added first, then Checkbox objects. GetComponentsInChildren also
        // searches this object and skips inactive children.
        foreach (var i in GetComponentsInChildren<Button3D>())
            l.Add(i.gameObject);

        foreach (var i in GetComponentsInChildren<Checkbox>())
            l.Add(i.gameObject);

        items = l.ToArray();
    }
}
