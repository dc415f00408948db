/*
 * Fits a polygon background to the size of a text block.
 */
using Shapes;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TxtBackground : MonoBehaviour
{
    [SerializeField] private float border;
    [SerializeField] private TextMeshPro tmp;
    [SerializeField] private PolygonCreator pc;

    private void Start()
    {
        Resize();
    }

    [ContextMenu("resize")]
    public void Resize()
    {
        StartCoroutine(CResize());
    }

    private IEnumerator CResize()
    {
        // Waits until the frame ends so textBounds reflect the current text. Border is added once
        // per axis, so bounds of 4 by 1 with border 0.5 give 4.5 by 1.5.
        yield return new WaitForEndOfFrame();
        pc.SetSize((Vector2)tmp.textBounds.size + Vector2.one * border);
    }
}
