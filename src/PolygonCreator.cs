/*
 * Builds a randomised, roughly rectangular outline into the sibling Polygon component, centred on
 * this object's origin. Generate walks the four corners clockwise from top-right, jitters each
 * one, may chamfer it, and may cut a triangular notch into the edge that follows it, with each
 * choice rolled on its own. SetSize and Extend change the size and regenerate at once. After every
 * run, listeners on onGenerate receive the finished polygon.
 */
using Shapes;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Polygon))]
public class PolygonCreator : MonoBehaviour
{
    /// <summary>
    /// Radius of the random circle added to each corner's half-size offset before that offset is
    /// mirrored into its quadrant.
    /// </summary>
    [SerializeField] private float randomness = 0.1f;
    /// <summary>
    /// How far a chamfered corner's two points sit back from the corner along each adjacent edge.
    /// </summary>
    [SerializeField] private float angleCutSize = 0.1f;
    /// <summary>
    /// Each notch slides along its edge by a uniform amount within plus or minus this value.
    /// </summary>
    [SerializeField] private float midSizeRandom = 0.2f;
    /// <summary>
    /// Notch width along the edge and notch depth into the shape are both this value.
    /// </summary>
    [SerializeField] private float midCutSize = 0.1f;


    [SerializeField] private Vector2 size;

    [SerializeField] [Range(0f, 1f)] private float angleCutProbability;
    [SerializeField] [Range(0f, 1f)] private float midCutProbability;
    
    private Polygon polygon;
    [SerializeField] private bool generateOnEnable;

    public UnityAction<Polygon> onGenerate;
    
    public Vector2 GetSize() => size;

    void OnDrawGizmosSelected()
    {
        // Shows only the nominal box, drawn without corner jitter, chamfers or notches.
        Gizmos.DrawWireCube(transform.position, size);
    }

    void OnEnable()
    {
        if (generateOnEnable)
            Generate();
    }

    public void SetSize(Vector2 newSize)
    {
        size = newSize;
        Generate();
    }
    
    public void Extend(Vector2 s)
    {
        // Recentres on -size.y / 2 so the top edge stays at the parent's y = 0 as the shape grows;
        // for example, a new height of 3 puts the centre at -1.5 and the top at 0.
        size += s;
        Vector3 localPos = transform.localPosition;
        localPos.y = size.y * -0.5f;
        transform.localPosition = localPos;
        Generate();
    }

    [ContextMenu("Generate")]
    public void Generate()
    {
        // Cached lazily because Generate can run from OnEnable or the context menu before anything
        // else has set the field.
        if (polygon == null)
            polygon = GetComponent<Polygon>();
        
        // Every run rebuilds the outline from scratch, so previous points are dropped.
        polygon.points.Clear();
        Vector2 halfSize = size * .5f;
        Vector2 r;
        Vector2 offset;
        
        // Each corner gets a fresh jitter, and the right-side notch below reuses this corner's
        // offset.x, so the notch lies on the line through the jittered top-right corner.
        r = Random.insideUnitCircle * randomness;
        offset = halfSize + r;

        if (!IsAngleCut())
            polygon.AddPoint(new Vector2(offset.x, offset.y));
        else
        {
            // Chamfer example: with no jitter, size (2, 1) and angleCutSize 0.1, the corner (1,
            // 0.5) becomes (0.9, 0.5) then (1, 0.4), keeping the clockwise order.
            polygon.AddPoint(new Vector2(offset.x - angleCutSize, offset.y));
            polygon.AddPoint(new Vector2(offset.x, offset.y - angleCutSize));
        }

        if (IsMidCut)
        {
            float subOffset = Random.Range(-midSizeRandom, midSizeRandom);
            // Notch points run outer, inner, outer; with midCutSize 0.1 and subOffset 0 they are
            // (x, 0.05), (x - 0.1, 0) and (x, -0.05).
            polygon.AddPoint(new Vector2(offset.x, midCutSize * .5f + subOffset));
            polygon.AddPoint(new Vector2(offset.x - midCutSize, subOffset));
            polygon.AddPoint(new Vector2(offset.x, midCutSize * -.5f + subOffset));
        }
        
        r = Random.insideUnitCircle * randomness;
        offset = halfSize + r;
        if (!IsAngleCut())
            polygon.AddPoint(new Vector2(offset.x, -offset.y));
        else
        {
            polygon.AddPoint(new Vector2(offset.x, -offset.y + angleCutSize));
            polygon.AddPoint(new Vector2(offset.x - angleCutSize, -offset.y));
        }
        
        if (IsMidCut)
        {
            float subOffset = Random.Range(-midSizeRandom, midSizeRandom);
            polygon.AddPoint(new Vector2(subOffset + midCutSize * .5f, -offset.y));
            polygon.AddPoint(new Vector2(subOffset, -offset.y + midCutSize ));
            polygon.AddPoint(new Vector2(subOffset + midCutSize * -.5f, -offset.y));
        }
        
        r = Random.insideUnitCircle * randomness;
        offset = halfSize + r;
        if (!IsAngleCut())
            polygon.AddPoint(new Vector2(-offset.x, - offset.y));
        else
        {
            polygon.AddPoint(new Vector2(-offset.x + angleCutSize, - offset.y));
            polygon.AddPoint(new Vector2(-offset.x, - offset.y + angleCutSize));
        }
        
        if (IsMidCut)
        {
            float subOffset = Random.Range(-midSizeRandom, midSizeRandom);
            polygon.AddPoint(new Vector2(-offset.x, midCutSize * -.5f + subOffset));
            polygon.AddPoint(new Vector2(-offset.x + midCutSize, subOffset));
            polygon.AddPoint(new Vector2(-offset.x, midCutSize * .5f + subOffset));
        }
        
        r = Random.insideUnitCircle * randomness;
        offset = halfSize + r;
        if (!IsAngleCut())
            polygon.AddPoint(new Vector2(-offset.x, offset.y));
        else
        {
            polygon.AddPoint(new Vector2(-offset.x, offset.y - angleCutSize));
            polygon.AddPoint(new Vector2(-offset.x + angleCutSize, offset.y));
        }
        
        if (IsMidCut)
        {
            float subOffset = Random.Range(-midSizeRandom, midSizeRandom);
            polygon.AddPoint(new Vector2(subOffset + midCutSize * -.5f, offset.y));
            polygon.AddPoint(new Vector2(subOffset, offset.y - midCutSize));
            polygon.AddPoint(new Vector2(subOffset + midCutSize * .5f, offset.y));
        }
        // An outline has from 4 points, with no cuts, up to 20, with every corner chamfered and
        // every edge notched.
        onGenerate?.Invoke(polygon);
    }

    /// <summary>
    /// Each call draws a new number, so every corner and edge rolls separately, and a probability
    /// of 0 never cuts.
    /// </summary>
    bool IsAngleCut() => Random.Range(0f, 1f) < angleCutProbability;
    bool IsMidCut => Random.Range(0f, 1f) < midCutProbability;
    
}
