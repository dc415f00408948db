/*
 * Generates a random, roughly rectangular polygon centered on the object and draws it each frame
 * through Graphics.DrawMesh. CreatePoints walks the four corners clockwise from top-right,
 * jittering each one on its own. It may chamfer a corner or insert a triangular notch along the
 * side that follows it. It then reverses the points, triangulates them by ear clipping and assigns
 * UVs scaled to the vertex bounds. It runs on Awake, on each OnEnable and from the context menu,
 * and each run replaces the previous mesh.
 */
using Shapes;
using System.Collections.Generic;
using UnityEngine;

public class PolygonMaker : MonoBehaviour
{
    [SerializeField]
    private Vector2 size;
    [SerializeField]
    private float randomness = 0.1f;

    [SerializeField, Range(0, 1f)]
    private float angleCutProbability;
    [SerializeField]
    private float angleCutSize = 0.1f;

    [SerializeField]
    private float midSizeRandom = 0.2f;
    [SerializeField, Range(0, 1f)]
    private float midCutProbability;
    [SerializeField]
    private float midCutSize = 0.1f;

    private List<Vector2> points = new List<Vector2>();


    [SerializeField]
    private Material material;

    private Mesh mesh;

    private void OnDrawGizmos()
    {
        foreach (var p in points)
        {
            Gizmos.DrawSphere(transform.position + (Vector3)p, 0.1f);
        }
    }
    private void Awake()
    {
        CreatePoints();
    }
    private void OnEnable()
    {
        CreatePoints();
    }

    private void Update()
    {
        // The mesh uses the object's full transform, while the gizmos only add each point to the
        // position and ignore rotation and scale.
        Graphics.DrawMesh(mesh, transform.localToWorldMatrix, material, 0);
    }


    [ContextMenu("Generate")]
    private void CreatePoints()
    {
        points.Clear();

        Vector2 halfSize = size * 0.5f;

        // Each corner gets its own offset inside a circle of radius randomness; for example, size
        // (4, 2) with zero randomness puts the corner at (2, 1).
        var randomAdd = Random.insideUnitCircle * randomness;
        var corner = halfSize + randomAdd;

        if (!IsAngleCut())
        {
            points.Add(new Vector2(corner.x, corner.y));

        }
        else
        {
            // A chamfer replaces the corner with two points angleCutSize in along each edge:
            // corner (2, 1) with a cut of 0.1 gives (1.9, 1) and then (2, 0.9).
            points.Add(new Vector2(corner.x - angleCutSize, corner.y));
            points.Add(new Vector2(corner.x, corner.y - angleCutSize));
        }

        if (IsMidCut)
        {
            // The notch is a triangle midCutSize wide and midCutSize deep, centered at rand along
            // the side. It reuses this corner's x, so it lies on the line through that corner
            // rather than between two jittered corners. With rand 0 and size 0.1 it gives (2,
            // 0.05), (1.9, 0) and (2, -0.05).
            float rand = Random.Range(-midSizeRandom, midSizeRandom);
            points.Add(new Vector2(corner.x, midCutSize * 0.5f + rand));
            points.Add(new Vector2(corner.x - midCutSize, rand));
            points.Add(new Vector2(corner.x, midCutSize * -0.5f + rand));
        }

        randomAdd = Random.insideUnitCircle * randomness;
        corner = halfSize + randomAdd;


        if (!IsAngleCut())
        {
            points.Add(new Vector2(corner.x, -corner.y));
        }
        else
        {
            points.Add(new Vector2(corner.x, -corner.y + angleCutSize));
            points.Add(new Vector2(corner.x - angleCutSize, -corner.y));
        }

        if (IsMidCut)
        {
            float rand = Random.Range(-midSizeRandom, midSizeRandom);
            points.Add(new Vector2(rand + midCutSize * 0.5f, -corner.y));
            points.Add(new Vector2(rand, -corner.y + midCutSize));
            points.Add(new Vector2(rand + midCutSize * -0.5f, -corner.y));
        }
        randomAdd = Random.insideUnitCircle * randomness;
        corner = halfSize + randomAdd;

        if (!IsAngleCut())
        {
            points.Add(new Vector2(-corner.x, -corner.y));
        }
        else
        {
            points.Add(new Vector2(-corner.x + angleCutSize, -corner.y));
            points.Add(new Vector2(-corner.x, -corner.y + angleCutSize));
        }

        if (IsMidCut)
        {
            float rand = Random.Range(-midSizeRandom, midSizeRandom);
            points.Add(new Vector2(-corner.x, midCutSize * -0.5f + rand));
            points.Add(new Vector2(-corner.x + midCutSize, rand));
            points.Add(new Vector2(-corner.x, midCutSize * 0.5f + rand));
        }

        randomAdd = Random.insideUnitCircle * randomness;
        corner = halfSize + randomAdd;
        if (!IsAngleCut())
        {
            points.Add(new Vector2(-corner.x, corner.y));
        }
        else
        {
            points.Add(new Vector2(-corner.x, corner.y - angleCutSize));
            points.Add(new Vector2(-corner.x + angleCutSize, corner.y));
        }

        if (IsMidCut)
        {
            float rand = Random.Range(-midSizeRandom, midSizeRandom);
            points.Add(new Vector2(rand + midCutSize * -0.5f, corner.y));
            points.Add(new Vector2(rand, corner.y - midCutSize));
            points.Add(new Vector2(rand + midCutSize * 0.5f, corner.y));
        }



        // The previous shape's mesh is freed before a new one replaces it.
        if (mesh != null) Destroy(mesh);
        mesh = new Mesh();
        // Reversing turns the clockwise walk into counter-clockwise order before triangulation.
        points.Reverse();
        ShapesMeshGen.GenPolygonMesh(mesh, points, PolygonTriangulation.EarClipping);


        // UVs are built in mesh.vertices order, so each UV lines up with its vertex.
        mesh.uv = UVFromPointsAndRect(mesh.vertices).ToArray();




    }
    private Rect RectFromPoints(Vector3[] points)
    {
        // The rect starts as a zero rect at the origin and only grows, so it always contains (0,
        // 0).
        Rect rect = new Rect();
        foreach (var p in points)
        {
            if (p.x < rect.min.x)
            {
                rect.min = new Vector2(p.x, rect.min.y);
            }
            if (p.y < rect.min.y)
            {
                rect.min = new Vector2(rect.min.x, p.y);
            }
            if (p.x > rect.max.x)
            {
                rect.max = new Vector2(p.x, rect.max.y);
            }
            if (p.y > rect.max.y)
            {
                rect.max = new Vector2(rect.max.x, p.y);
            }
        }
        return rect;
    }
    private List<Vector2> UVFromPointsAndRect(Vector3[] points)
    {
        var rect = RectFromPoints(points);

        var l = new List<Vector2>();
        foreach (var p in points)
        {
            Vector2 uv = (Vector2)p - rect.min;
            // Maps the bounds to 0..1 on each axis; a zero width or height gives non-finite
            // values.
            uv.x /= rect.size.x;
            uv.y /= rect.size.y;
            l.Add(uv);
        }
        return l;
    }
    /// <summary>
    /// Draws a fresh random value on each call, so every corner decides on its own; IsMidCut does
    /// the same for every side.
    /// </summary>
    private bool IsAngleCut()
    {
        return Random.Range(0f, 1f) < angleCutProbability;
    }
    private bool IsMidCut => Random.Range(0f, 1f) < midCutProbability;
}
