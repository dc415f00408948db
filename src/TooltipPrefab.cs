/*
 * Floating tooltip that sits beside a 2D collider and fades its text and two background polygons
 * in after a delay and out on Hide. It also resizes both backgrounds to fit new text. Show and
 * Hide each replace a single DOTween sequence. Update follows the target, clamps the height to
 * bounds and applies any pending resize.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using Febucci.UI;
using Shapes;
using UnityEngine;

public class TooltipPrefab : MonoBehaviour
{
    [SerializeField]
    private TMPro.TextMeshPro textMeshPro;

    [SerializeField]
    private Polygon background;

    [SerializeField]
    private PolygonCreator backgroundPC;

    [SerializeField]
    private Polygon background2;

    [SerializeField]
    private PolygonCreator backgroundPC2;

    [SerializeField]
    private Color backgroundColor;

    private TweenerCore<Color, Color, ColorOptions> thisTween;

    [SerializeField]
    private float appearDelay = 0.35f;
    [SerializeField]
    private Bounds bounds = new Bounds();

    [SerializeField]
    private Vector2 size = new Vector2(5, 2f);
    [SerializeField]
    private float borderSize = 0.25f;
    [SerializeField]
    private TargetFollower targetFollower;
    private Sequence seq;

    private bool isDirty;

    private GameManager gm => GameManager.instance;

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(bounds.center, bounds.size);
    }

    private void Awake()
    {
        // Zero-duration fades make the text and both backgrounds start transparent, with
        // background2 keeping its color.
        textMeshPro.DOFade(0f, 0f);
        background.Color = new Color(1, 1, 1, 0);
        var c = backgroundColor;
        c.a = 0;
        background2.Color = c;
    }

    public void Show(Collider2D collider2D, string t)
    {
        SetPosition(collider2D);
        gameObject.SetActive(true);
        // Killing the running sequence stops a pending Hide from deactivating the object after
        // this Show.
        if (seq.IsActive())
        {
            seq.Kill();
        }

        seq = DOTween.Sequence();
        seq.SetDelay(appearDelay);
        seq.Append(textMeshPro.DOFade(1f, 0.2f));
        seq.Join(DOTween.To(() => background.Color, x => background.Color = x, Color.white, 0.2f));
        seq.Join(DOTween.To(() => background2.Color, x => background2.Color = x, backgroundColor, 0.2f));
        textMeshPro.text = t;
        isDirty = true;
    }

    public void Hide()
    {
        if (seq.IsActive())
        {
            seq.Kill();
        }
        seq = DOTween.Sequence();
        seq.Append(textMeshPro.DOFade(0f, 0.1f));
        seq.Join(DOTween.To(() => background.Color, x => background.Color = x, new Color(1, 1, 1, 0), 0.1f));
        seq.Join(DOTween.To(() => background2.Color, x => background2.Color = x, new Color(background2.Color.r, background2.Color.g, background2.Color.b, 0), 0.1f));
        seq.OnComplete(() => gameObject.SetActive(false));
    }

    private void SetPosition(Collider2D collider2D)
    {
        var offset = Vector3.zero;
        // The tooltip goes on the side facing x = 0: a collider at x 3, 2 wide, with size.x 5,
        // gets offset.x = -(1 + 2.5) = -3.5.
        var side = collider2D.transform.position.x > 0f ? -1f : 1f;
        offset.x += side * (collider2D.bounds.size.x * 0.5f + size.x * 0.5f);
        offset.z = -20f;
        targetFollower.SetTarget(collider2D.transform);
        targetFollower.SetOffset(offset);
    }

    private void Update()
    {
        targetFollower.Follow();
        var pos = transform.position;
        // Keeps the text's half height inside bounds vertically; the background size plays no part
        // in this clamp.
        pos.y = Mathf.Clamp(pos.y, bounds.min.y + textMeshPro.bounds.extents.y, bounds.max.y - textMeshPro.bounds.extents.y);
        transform.position = pos;

        if (isDirty)
        {
            // Rebuilds the text mesh now so its bounds reflect the text set in Show before the
            // backgrounds are sized.
            textMeshPro.ForceMeshUpdate();
            var p = (Vector2)textMeshPro.bounds.size;
            p.x = Mathf.Max(p.x, 4f);
            backgroundPC.SetSize(p + borderSize * 2f * Vector2.one);
            // Width is at least 4, and background2 is one borderSize larger overall: text 3 by 1
            // with a border of 0.25 gives (4.5, 1.5) and (4.75, 1.75).
            backgroundPC2.SetSize(p + borderSize * 3f * Vector2.one);
            isDirty = false;
        }
    }


}
