/*
 * Drives one letter tile. It redraws the visual and tooltip from its LetterData on Setup and on
 * each RefreshLetter event, and turns clicks into LetterScriptAction events while the party allows
 * interaction. Pick and Drop share letterInteractor.startParent as the tile's home slot: Pick
 * records it, and Drop lands the tile, swaps it with another tile or returns it there. SendToBag
 * retires the tile.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LetterScripts : MonoBehaviour
{
    private LetterData _letterData;
    public LetterData letterData { get { return _letterData; } }
    public KeyCode _keycode { get { return _letterData.keyCode; } }
    /// <summary>
    /// Any vertical offset over 0.1 local units from the parent's origin counts as moving.
    /// </summary>
    public bool IsMoving { get { return Mathf.Abs(transform.localPosition.y) > 0.1f; } }

    [SerializeField] private LetterVisual letterVisual;
    [SerializeField] private LetterInteractor letterInteractor;
    public Tooltip tooltip;

    private GameManager gm { get { return GameManager.instance; } }
    private PartyData pd { get { return GameManager.instance.partyData; } }

    private void OnEnable()
    {
        EventBus<RefreshLetter>.Subscribe(OnRefresh);
    }

    private void OnDisable()
    {
        EventBus<RefreshLetter>.Unsubscribe(OnRefresh);
    }

    /// <summary>
    /// Re-runs Setup with the current data, so Setup must have run once before a RefreshLetter
    /// event arrives.
    /// </summary>
    private void OnRefresh(RefreshLetter rl)
    {
        Setup(_letterData);
    }

    private void SetTooltip()
    {
        // The Translation tables are indexed by the LetterBonus integer value, so their order has
        // to follow the enum. A bonus letter adds a line naming the bonus with its upper-case
        // letter, plus a hint line.
        tooltip.tipKey = Translation.Get("tooltip_letter");

        if (_letterData.letterBonus != LetterData.LetterBonus.NONE)
        {
            tooltip.tipKey += "\n" + string.Format(Translation.Get(Translation.letterBonusKey[(int)_letterData.letterBonus]), _letterData.GetLetter().ToUpper());
            tooltip.tipKey += "\n" + Translation.Get(Translation.tooltipKey[(int)_letterData.letterBonus]);
        }
            

        tooltip.arg0 = _letterData.points.ToString();
        // arg1 and arg2 are cleared first so a tile without a bonus shows no stale values.
        tooltip.arg1 = "";
        tooltip.arg2 = "";

        switch (_letterData.letterBonus)
        {
            case (LetterData.LetterBonus.BOLD):
                tooltip.arg1 = pd.boldBonus.ToString();
                break;
            case (LetterData.LetterBonus.ITALIC):
                tooltip.arg1 = pd.italicBonus.ToString();
                break;
            case (LetterData.LetterBonus.UNDERLINE):
                // Shown divided by 100, so a stored 150 becomes 1.5.
                tooltip.arg1 = (pd.underlineBonus * 0.01f).ToString();
                break;
            case (LetterData.LetterBonus.SPECIALLETTER):
                tooltip.arg1 = pd.specialLetterBonus.ToString();
                tooltip.arg2 = letterData.GetLetter().ToUpper();
                break;
            default:
                break;
        }
        
    }

    public void Setup(LetterData letter)
    {
        _letterData = letter;
        letterVisual.Setup(letter, true);
        SetTooltip();
    }

    public bool IsTheSameAs(LetterData ld)
    {
        return _letterData == ld;
    }

    public void OnClick()
    {
        if (!gm.party.CanInteract) { return; }
        // Listeners tell a plain click from a shift click only by the shift flag.
        EventBus<LetterScriptAction>.Trigger(new LetterScriptAction() { ls= this, shift = false });
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.tileOnFastClick);
    }

    public void OnShiftClick()
    {
        if (!gm.party.CanInteract) { return; }
        EventBus<LetterScriptAction>.Trigger(new LetterScriptAction() { ls = this, shift = true });
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.tileOnFastClick);
    }

    public void SetSiblingIndex(int i)
    {
        transform.SetSiblingIndex(i);
    }

    public void Pick()
    {
        // Records the current slot before announcing the pick, so Drop can send the tile back.
        letterInteractor.startParent = transform.parent;
        EventBus<PickLetterEvent>.Trigger(new PickLetterEvent(this, transform.parent));
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.tilePick);
    }

    public void Drop(Transform anchor)
    {
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.tileDrop);
        // When dropped on another tile, this one either joins that tile's enabled discard zone or
        // swaps with it: the other tile goes to this tile's home slot, then this tile drops into
        // the other's former parent. That order matters, since the other tile's Drop reads
        // startParent before SetParent here overwrites it.
        if (anchor != null && anchor.CompareTag("Letter"))
        {
            LetterScripts ls = anchor.GetComponent<LetterScripts>();
            Transform anchorParent = anchor.parent;
            if (anchorParent.tag == "DiscardZone" && anchorParent.GetComponent<Collider2D>().enabled)
            {
                SetParent(anchorParent);
                EventBus<DropLetterEvent>.Trigger(new DropLetterEvent(this, anchorParent));
            }
            else
            {
                ls.Pick();
                ls.Drop(letterInteractor.startParent);
                Drop(anchorParent);
            }
        }
        else
        {
            if (anchor == null)
            {
                // With no target the tile returns to the slot recorded by Pick or SetParent.
                anchor = letterInteractor.startParent;
            }
            SetParent(anchor);
            EventBus<DropLetterEvent>.Trigger(new DropLetterEvent(this, anchor));
        }

    }

    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
        letterInteractor.startParent = parent;
    }

    public void SendToBag()
    {
        // Non-special tiles jump to the bag position under the party and hide 0.4 s later. Invoke
        // finds Desactivate by its name string, so renaming that method stops the hiding.
        if (_letterData.IsSpecial)
        {
            AnimBreak();
        }
        else
        {
            transform.parent = gm.party.transform;
            transform.position = gm.party.bagPos;
            Invoke("Desactivate", 0.4f);
        }
    }

    private void AnimBreak()
    {
        // Grows the visual to 1.25 times over 0.3 s, hides the tile, snaps the scale back to 1,
        // then spawns the explosion effect at the tile's position.
        Sequence animExplode = DOTween.Sequence();

        animExplode.Append(letterVisual.transform.DOScale(Vector3.one*1.25f, 0.3f));
        animExplode.AppendCallback(Desactivate);
        animExplode.Append(letterVisual.transform.DOScale(Vector3.one, 0f));
        animExplode.AppendCallback(() =>
        {
            gm.particleManager.ThrowEffect(BonusSO.EffectType.SPECIALEXPLODE, transform.position);
        });

        animExplode.Play();
    }

    private void Desactivate()
    {
        gameObject.SetActive(false);
    }
    #region test
    [ContextMenu("Set bold")]
    private void SetBold()
    {
        _letterData.SetLetterBonus(LetterData.LetterBonus.BOLD);
    }
    [ContextMenu("Set underline")]
    private void SetUnderline()
    {
        _letterData.SetLetterBonus(LetterData.LetterBonus.UNDERLINE);
    }
    [ContextMenu("Set italic")]
    private void SetItalic()
    {
        _letterData.SetLetterBonus(LetterData.LetterBonus.ITALIC);
    }
    [ContextMenu("Set Special")]
    private void SetSpecial()
    {
        _letterData.SetLetterBonus(LetterData.LetterBonus.SPECIALLETTER);
    }
    [ContextMenu("TestJSON")]
    private void TestJson()
    {
        letterData.ToSaveString();
    }
    #endregion
}
