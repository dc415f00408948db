/*
 * Copies points from the source's generated polygon to the target and flags the target's mesh for
 * rebuilding, each time onGenerate fires.
 */
using UnityEngine;
using Shapes;
using UnityEngine.Events;
public class PolygonCopy : MonoBehaviour
{
    [SerializeField]
    PolygonCreator source;
    [SerializeField]
    Polygon target;

    private void Awake()
    {
        source.onGenerate += OnGenerate;
    }

    private void OnDestroy()
    {
        source.onGenerate -= OnGenerate;
    }

    private void OnGenerate(Polygon sourcePolygon)
    {
        target.points = sourcePolygon.points;
        target.meshOutOfDate = true;
    }
}
