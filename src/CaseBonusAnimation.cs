/*
 * Drives the on-board visual of one bonus. Setup stores the BonusSO and subscribes to its
 * value-change and activation events, and OnDestroy removes both. A value change plays a
 * grow-and-fade sequence that swaps the text while the shape is faded out. Activation plays punch
 * and shake tweens and asks the particle manager for an effect. Hovering raises a show-tooltip
 * event, and leaving, lifting a touch, hiding or disabling raises a hide event keyed by this
 * collider.
 */
using DG.Tweening;
using Shapes;
using TMPro;
using UnityEngine;

public class CaseBonusAnimation : MonoBehaviour
{
    [SerializeField] private TextMeshPro textMeshPro;
    [SerializeField] private Transform bgBonus;
    [SerializeField] private Polygon polygon;
    private BoxCollider2D myCollider2D;

    private BonusSO _bonusSO;
    public void Setup(BonusSO bonusSO)
    {
        // The collider is read here, so tooltip events sent before Setup carry null. OnDestroy
        // also expects Setup to have run, since it uses _bonusSO.
        myCollider2D = GetComponent<BoxCollider2D>();
        _bonusSO = bonusSO;

        // Refreshes once at once, so the label is right before the first change event fires.
        Refresh(_bonusSO.value);
        _bonusSO.OnValueChange += Refresh;
        _bonusSO.OnBonusActivate += ActivateBonus;
    }

    private void OnDestroy()
    {
        _bonusSO.OnValueChange -= Refresh;
        _bonusSO.OnBonusActivate -= ActivateBonus;
    }

    private void ActivateBonus(BonusSO.EffectType et, float v)
    {
        // Each punch or shake tween ends by snapping back to identity scale or rotation, so
        // overlapping activations cannot leave the card drifted.
        transform.DOPunchScale(Vector3.one * 1.2f, 0.2f, 10).OnComplete(() =>
        {
            transform.localScale = Vector3.one;
        });

        transform.DOShakeRotation(0.2f, 15).OnComplete(() =>
        {
            transform.localRotation = Quaternion.identity;
        });

        textMeshPro.transform.DOShakeRotation(0.2f, 30).OnComplete(() =>
        {
            textMeshPro.transform.localRotation = Quaternion.identity;
        });
        
        // The effect spawns one unit above the card and one unit toward negative Z, and gets the
        // effect type and value passed to the activation.
        GameManager.instance.particleManager.ThrowEffect(et, transform.position + new Vector3(0,1,-1), v);
    }

    private void Refresh(float value)
    {
        var seq = DOTween.Sequence();
        // The background grows to 1.25 while the polygon fades to clear. The text is swapped while
        // the polygon is invisible, then the scale returns to 1 and the polygon fades back in.
        seq.Append(bgBonus.DOScale(Vector3.one * 1.25f, 0.2f).SetEase(Ease.OutElastic));
        seq.Join(DOTween.To(() => polygon.Color, v => polygon.Color = v, new Color(1,1,1,0), 0.2f));
        seq.AppendCallback(() =>
        {
            textMeshPro.text = _bonusSO.coockedShortDesc;
        });
        seq.Append(bgBonus.DOScale(Vector3.one * 1, 0.1f));
        seq.Join(DOTween.To(() => polygon.Color, v => polygon.Color = v, new Color(1,1,1,1), 0.2f));
        seq.Play();
    }

    [ContextMenu("show")]
    public void Show(float delay = 0)
    {
        gameObject.SetActive(true);
        // Appear
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.1f).SetDelay(delay);
    }

    [ContextMenu("Hide")]
    public void Hide(float delay = 0)
    {
        // The object is turned off only after the shrink ends, but the tooltip hides at once.
        transform.DOScale(Vector3.zero, 0.1f).SetDelay(delay).OnComplete(() => {
            gameObject.SetActive(false);
        });
        
        HideTooltip();
    }

    public void InstantHide()
    {
        gameObject.SetActive(false);
        HideTooltip();
    }

    private void OnMouseEnter()
    {
        EventBus<ShowTooltipEvent>.Trigger(new ShowTooltipEvent(myCollider2D, _bonusSO.translatedDesc));
    }

    private void OnMouseExit()
    {
        HideTooltip();
    }

    private void Update()
    {
        // Touch input has no mouse-exit event, so the end of the first touch hides the tooltip
        // instead.
        if (Input.touchCount <= 0) return;
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            HideTooltip();
        }
    }

    private void OnDisable()
    {
        HideTooltip();
    }

    private void HideTooltip()
    {
        EventBus<HideToolTipEvent>.Trigger(new HideToolTipEvent(myCollider2D));
    }
}
