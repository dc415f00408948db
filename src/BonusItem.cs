/*
 * Card view for one BonusSO. Setup stores the bonus, may subscribe ActivateBonus to its
 * OnBonusActivate, and fills name, sprite, description and trigger tooltips; it must run before
 * hover, toggle or Kill, which all read the bonus. Each activation plays a sound and, when a
 * background is assigned, a scale and colour animation with a particle effect. Tooltips go out as
 * EventBus show and hide events keyed by the card's collider, from hover or from ToggleTooltip.
 */
using FMODUnity;
using Shapes;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class BonusItem : MonoBehaviour
{
    [SerializeField]
    private bool registerBonus = true;
    [SerializeField]
    private TextMeshPro bonusNameTMP;
    [SerializeField]
    private GameObject tipsGO;
    [SerializeField]
    private TextMeshPro tipsTMP;
    [SerializeField]
    private BoxCollider2D myCollider2D;
    [SerializeField]
    private SpriteRenderer bonusSprite;
    [SerializeField]
    private Polygon background;
    [SerializeField]
    private GameObject upgradable;
    [SerializeField]
    private Tooltip triggerTooltip;
    [SerializeField]
    private Tooltip triggerTooltip2;
    [SerializeField]
    private Color baseColor;
    [SerializeField]
    private Color deactivatdColor;
    [SerializeField]
    private GameObject deactivatedSprite;
    [SerializeField] private bool changeDesc;

    private BonusSO _bonusSO;
    public BonusSO BonusSO => _bonusSO;
    /// <summary>
    /// With changeDesc, double line breaks become one and single ones become spaces: "a\nb\n\nc"
    /// gives "a b\nc". Any "###" already in the text also turns into a line break.
    /// </summary>
    string desc => changeDesc? _bonusSO.translatedDesc.Replace("\n\n","###").Replace("\n"," ").Replace("###","\n") : _bonusSO.translatedDesc;

    /// <summary>
    /// Open state for ToggleTooltip only; hover show and hide leave it unchanged.
    /// </summary>
    private bool toggleTooltip;

    private GameManager gm => GameManager.instance;

    public void Setup(BonusSO bonusSO)
    {
        _bonusSO = bonusSO;
        if (registerBonus)
        {
            _bonusSO.OnBonusActivate += ActivateBonus;
        }

        if (bonusNameTMP != null) bonusNameTMP.text = Translation.Get(_bonusSO.nameKey).Replace("\n","");
        if (bonusSprite != null) bonusSprite.sprite = _bonusSO.sprite;
        if (tipsGO != null) tipsGO.SetActive(true);
        if (tipsTMP != null) tipsTMP.text = desc;
        if (background != null)
        {
            background.Color = baseColor;
            // The background starts as an outline in baseColor, with the fill off.
            background.UseFill = false;
        }
        if (triggerTooltip != null)
        {
            triggerTooltip.tipKey = $"game_bonus_{bonusSO.trigger}";
        }
        if (triggerTooltip2 != null)
        {
            // The second trigger badge is hidden when trigger2 is NULL or ONACTIVATION, though its
            // tipKey is still set.
            triggerTooltip2.gameObject.SetActive(bonusSO.trigger2 != BonusSO.Trigger.NULL && bonusSO.trigger2 != BonusSO.Trigger.ONACTIVATION);
            triggerTooltip2.tipKey = $"game_bonus_{bonusSO.trigger2}";
        }
        if (upgradable != null)
        {
            upgradable.SetActive(bonusSO.evolutif);
        }
        if (deactivatedSprite != null)
        {
            // The deactivated marker follows trigger == NULL here and again after each activation.
            deactivatedSprite.SetActive(_bonusSO.trigger == BonusSO.Trigger.NULL);
        }
    }

    public void Kill()
    {
        if (registerBonus)
        {
            // Unsubscribing comes before the BonusSO is destroyed; the card destroys that bonus
            // instance together with its own GameObject.
            _bonusSO.OnBonusActivate -= ActivateBonus;
        }
        Destroy(_bonusSO);
        Destroy(gameObject);
    }

    private void ActivateBonus(BonusSO.EffectType et, float v)
    {
        // The sound plays on every activation; the animation runs only when a background is
        // assigned.
        RuntimeManager.PlayOneShot(SoundManager.Instance.countBonus);
        if (background != null)
        {
            // Timeline: shrink to zero in 0.1s with the particle effect fired as it starts, a 0.1s
            // pause, a random tilt of up to 5 degrees either way, regrow in 0.1s, a 0.4s punch of
            // the background, colour from white back to baseColor in 0.2s, then the final colour;
            // about 0.9s in all.
            var seq = DOTween.Sequence();
            seq.Append(transform.DOScale(0.0f, 0.1f));
            seq.JoinCallback(() =>
            {
                // The effect spawns 0.2 units along negative z from the card.
                gm.particleManager.ThrowEffect(et, this.transform.position + Vector3.back * 0.2f, v);
            });
            seq.AppendInterval(0.1f);
            seq.AppendCallback(() =>
            {
                this.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-5.0f, 5.0f));
            });
            seq.Append(transform.DOScale(1.0f, 0.1f));
            seq.Append(background.transform.DOPunchScale(Vector3.one * 0.25f, 0.4f, 10));
            seq.AppendCallback(() =>
            {
                this.background.transform.localScale = Vector3.one;
            });
            seq.Append(DOTween.To(() => background.Color, (Color c) => background.Color = c, baseColor, 0.2f).From(new Color(1, 1, 1, 1)));
            seq.AppendCallback(() =>
            {
                // Ends on deactivatdColor if the trigger is NULL at this point, otherwise on
                // baseColor.
                background.Color = _bonusSO.trigger != BonusSO.Trigger.NULL ? baseColor : deactivatdColor;
            });
            seq.Play();
        }
        if (deactivatedSprite != null)
        {
            deactivatedSprite.SetActive(_bonusSO.trigger == BonusSO.Trigger.NULL);
        }
    }

    private void OnMouseEnter()
    {
        if (myCollider2D != null)
        {
            EventBus<ShowTooltipEvent>.Trigger(new ShowTooltipEvent(myCollider2D, _bonusSO.translatedName + "\n" + desc));
        }
    }

    /// <summary>
    /// Hides the tooltip when the card is hidden under the pointer, as OnMouseExit will not fire.
    /// </summary>
    private void OnDisable()
    {
        OnMouseExit();
    }

    private void OnMouseExit()
    {
        if (myCollider2D != null)
        {
            EventBus<HideToolTipEvent>.Trigger(new HideToolTipEvent(myCollider2D));
        }
    }

    public void ToggleTooltip()
    {
        toggleTooltip = !toggleTooltip;
        if (toggleTooltip)
        {
            EventBus<ShowTooltipEvent>.Trigger(new ShowTooltipEvent(myCollider2D, _bonusSO.translatedName + "\n" + desc));
        }
        else
        {
            EventBus<HideToolTipEvent>.Trigger(new HideToolTipEvent(myCollider2D));
        }
    }
    
    public void ForceCloseTooltip()
    {
        // Only a tooltip opened by ToggleTooltip is closed here; clearing the flag makes the next
        // toggle show it again.
        if (toggleTooltip)
        {
            EventBus<HideToolTipEvent>.Trigger(new HideToolTipEvent(myCollider2D));
            toggleTooltip = false;
        }
    }
}
