/*
 * Fills the sibling Shapes Polyline with a star outline when the object wakes; the context menu
 * can re-run it in the editor.
 */
using UnityEngine;
using Shapes;

public class StarPolyline : MonoBehaviour
{
    [SerializeField]
    private int branches = 5;

    [SerializeField]
    private float radius = 1.0f;
    [SerializeField]
    private float innerRadius = 0.5f;
    [SerializeField]
    private float angleOffset;

    [ContextMenu("Test")]
    private void Awake()
    {
        branches = Mathf.Max(3, branches);

        var script = GetComponent<Polyline>();

        script.points.Clear();

        for (int i = 0; i < branches * 2; i++)
        {
            // Example: 5 branches give 10 points 36° apart, outer at 0°, inner at 36°, outer at
            // 72°, and so on, all rotated by angleOffset.
            float angle = 360 * i / (branches * 2f);
            float d = i % 2 == 0 ? radius : innerRadius;

            var v = Quaternion.Euler(0, 0, angle + angleOffset) * (Vector3.right * d);

            script.AddPoint(v);
        }
    }
}
