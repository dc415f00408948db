/*
 * Draws a curved arrow: SetLine samples a cubic Bezier through four control points into the
 * Polyline and puts the triangle head at its end; any other point count clears the line and hides
 * the head.
 */
using Shapes;
using System.Collections.Generic;
using UnityEngine;

public class ArrowShape : MonoBehaviour
{
    [SerializeField] int resolution = 8;
    [SerializeField] Polyline line;
    [SerializeField] RegularPolygon triangle;
    
    public void SetLine(List<Vector3> v)
    {
        line.points.Clear();
        triangle.gameObject.SetActive(v.Count == 4);
        if (v.Count == 4)
        {
            // With resolution 8 this adds 9 points at t = 0, 0.125 ... 1, and the last point, at t
            // = 1, equals v[3].
            for (int i = 0; i <= resolution; i++)
            {
                float t = (float)i / (float)resolution;
                Vector3 pos = Evaluate(v[0], v[1], v[2], v[3], t);
                line.AddPoint(new PolylinePoint(pos));
                if (i == resolution)
                {
                    triangle.transform.position = pos;
                }
            }
        }
        // Flagged even when the line was only cleared, so the emptied point list is also redrawn.
        line.meshOutOfDate = true;
    }

    /// <summary>
    /// De Casteljau evaluation: three rounds of Lerp reduce the four control points to one point on
    /// the curve.
    /// </summary>
    private Vector3 Evaluate(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
    {
        Vector3 ab = Vector3.Lerp(a, b, t);
        Vector3 bc = Vector3.Lerp(b, c, t);
        Vector3 cd = Vector3.Lerp(c, d, t);
        Vector3 abc = Vector3.Lerp(ab, bc, t);
        Vector3 bcd = Vector3.Lerp(bc, cd, t);
        return Vector3.Lerp(abc, bcd, t);
    }
}
