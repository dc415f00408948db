/*
 * Shows a rectangle around a drop zone while a letter is dragged. Start records the rectangle's
 * size as defaultSize, enlarges it by expand and hides it. Picking a letter other than the zone
 * waits 0.15 s, shows the rectangle and shrinks it to defaultSize over 0.35 s. Dropping grows it
 * back to the enlarged size over 0.1 s and then hides it. Setting doHighlight to false ignores
 * both events.
 */
using DG.Tweening;
using Shapes;
using UnityEngine;

public class ZoneHighlight : MonoBehaviour
{
    public bool doHighlight = true;

    [SerializeField] private Rectangle highlighter = default;
    [SerializeField] Transform zone = default;
    /// <summary>
    /// Added to both width and height, so a 2 by 1 rectangle with 0.2 becomes 2.2 by 1.2 when
    /// enlarged.
    /// </summary>
    [SerializeField] float expand = 0.2f;

    Vector2 defaultSize;
    Vector2 size;

    private void Awake()
    {
        EventBus<PickLetterEvent>.Subscribe(OnPick);
        EventBus<DropLetterEvent>.Subscribe(OnDrop);
    }

    // Start is called before the first frame update
    void Start()
    {
        defaultSize = new Vector2(highlighter.Width, highlighter.Height);
        size = defaultSize + Vector2.one * expand;

        SetHighlightSize();
        highlighter.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        EventBus<PickLetterEvent>.Unsubscribe(OnPick);
        EventBus<DropLetterEvent>.Unsubscribe(OnDrop);
    }

    void SetHighlightSize()
    {
        highlighter.Width = size.x;
        highlighter.Height = size.y;
    }

    void OnPick(PickLetterEvent ple)
    {
        if (!doHighlight) return;
        if (ple.transform == zone) return;

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.15f);

        seq.AppendCallback(() =>
        {
            highlighter.gameObject.SetActive(true);
        });

        // The tween runs on the size field, and each step writes it back to the rectangle.
        seq.Append(DOTween.To(() => size, v =>
        {
            size = v;
            SetHighlightSize();
        }, defaultSize, 0.35f));

        seq.Play();

    }

    public void OnDrop(DropLetterEvent dle)
    {
        if (!doHighlight) return;
        Sequence seq = DOTween.Sequence();


        seq.Append(DOTween.To(() => size, v =>
        {
            size = v;
            SetHighlightSize();
        }, defaultSize + Vector2.one * expand, 0.1f));

        seq.AppendCallback(() =>
        {
            highlighter.gameObject.SetActive(false);
        });

        seq.AppendInterval(0.6f);

        seq.AppendCallback(() =>
        {
            highlighter.gameObject.SetActive(false);
        });
        seq.Play();
    }
}
