/*
 * One slot of the word row. It holds at most one letter, which it parents under itself, and owns a
 * list of bonuses; for each one except IMPROVEMULT it builds a full animated label and a small
 * icon. The full labels show while the slot has a letter or is hovered, and the small icons show
 * otherwise. ShowBonuses and HideBonuses each hand off to the other when that condition calls for
 * it. SetMultValue gives the slot its base IMPROVEMULT and ADDMULT bonuses, and the bonus list can
 * be saved to and loaded from JSON.
 */
using System.Collections.Generic;
using DG.Tweening;
using Febucci.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class CasesScript : MonoBehaviour
{
    LetterScripts _ls;
    List<BonusSO> bonuses = new List<BonusSO>();

    [SerializeField]
    private CaseBonusAnimation bonusPrefab;
    /// <summary>
    /// BuildBonusList rebuilds the full labels and the icons together, one of each per displayed
    /// bonus.
    /// </summary>
    List<CaseBonusAnimation> bonusesTMP = new List<CaseBonusAnimation>();
    [SerializeField]
    Transform bonusContent;
    [SerializeField]
    CaseContent caseContent;
    [SerializeField]
    Collider2D myCollider;

    [SerializeField]
    Transform miniBonusContent;
    [SerializeField]
    SpriteRenderer miniBonusPrefab;
    List<SpriteRenderer> miniBonuses = new List<SpriteRenderer>();
    [SerializeField]
    TextMeshPro helpLetter;
    [SerializeField]
    bool showTooltip = true;
    /// <summary>
    /// Set while the pointer is over the slot; it keeps the labels open on an empty slot.
    /// </summary>
    bool tooltip;
    public ZoneHighlight zoneHighlight;
    public ZoneHighlight insertHighlight;
    /// <summary>
    /// Bonus whose activation throws this slot's particle effect; it is replaced when a saved
    /// IMPROVEMULT bonus is loaded.
    /// </summary>
    BonusSO improveMultSO;
    public LetterScripts ls { get { return _ls; } }
    public LetterData letterData { get { return _ls.letterData; } }
    public string letter { get { return _ls.letterData.GetLetter(); } }
    public bool _gotLetter { get { return _ls != null; } }

    Sequence seq;

    private void Awake()
    {
        caseContent.ReBuild();
        insertHighlight.doHighlight = false;
    }

    private void OnDestroy()
    {
        improveMultSO.OnBonusActivate -= OnImproveCase;
    }

    /// <summary>
    /// Takes the letter by reparenting and centring it, then opens the labels. It disables the
    /// collider, so this slot's OnMouseEnter and OnMouseExit stop firing while it is filled. The
    /// insert highlight turns on because the slot is now occupied.
    /// </summary>
    public void AssignLetter(LetterScripts ls)
    {
        _ls = ls;
        ls.transform.SetParent(transform);
        ls.transform.localPosition = Vector3.zero;
        ShowBonuses();
        myCollider.enabled = false;
        zoneHighlight.OnDrop(default(DropLetterEvent));
        insertHighlight.doHighlight = _gotLetter;
    }

    /// <summary>
    /// With desactivateGO, the letter is sent to the bag; otherwise the letter object stays where
    /// it is for the caller to move. The labels close unless the pointer is over the slot, and the
    /// collider and insert highlight return to their empty-slot state.
    /// </summary>
    public void RemoveLetter(bool desactivateGO = false)
    {
        if (desactivateGO) _ls.SendToBag();
        _ls = null;
        HideBonuses();
        myCollider.enabled = true;
        zoneHighlight.OnDrop(default(DropLetterEvent));
        insertHighlight.doHighlight = _gotLetter;
    }

    public void AddBonus(BonusSO bso)
    {
        bonuses.Add(bso);
        BuildBonusList();
    }

    public void RemoveBonus(BonusSO bso)
    {
        // Removing a bonus the slot does not have leaves the display untouched.
        if (!bonuses.Remove(bso)) return;
        BuildBonusList();
    }

    void ClearBonusesTMP()
    {
        foreach (CaseBonusAnimation cb in bonusesTMP)
            Destroy(cb.gameObject);
        bonusesTMP.Clear();
        foreach(SpriteRenderer sr in miniBonuses)
            Destroy(sr.gameObject);
        miniBonuses.Clear();
    }

    /// <summary>
    /// Destroys the old labels and icons, then builds one of each for every bonus except
    /// IMPROVEMULT. Labels start hidden and appear through ShowBonuses.
    /// </summary>
    void BuildBonusList()
    {
        ClearBonusesTMP();
        for (int i = 0; i < bonuses.Count; i++)
        {
            if (bonuses[i].bonus == BonusSO.Bonus.IMPROVEMULT) continue;
            CaseBonusAnimation cba = Instantiate(bonusPrefab, bonusContent);
            cba.Setup(bonuses[i]);
            cba.gameObject.SetActive(true);
            bonusesTMP.Add(cba);
            cba.InstantHide();

            SpriteRenderer sp = Instantiate(miniBonusPrefab, miniBonusContent);
            sp.sprite = bonuses[i].miniSprite;
            sp.gameObject.SetActive(true);
            miniBonuses.Add(sp);
        }
        caseContent.ReBuild();
    }

    public void SetHelpLetter(string s)
    {
        helpLetter.text = s;
    }

    /// <summary>
    /// Adds to every ADDMULT bonus on this slot; with the base +1 bonus, a value of 1 makes it +2.
    /// </summary>
    public void AddMultValue(int value)
    {
        for (int i = 0; i < bonuses.Count; i++)
        {
            if (bonuses[i].bonus == BonusSO.Bonus.ADDMULT)
            {
                bonuses[i].value += value;
            }
        }
    }

    /// <summary>
    /// Creates the base bonuses: IMPROVEMULT with value 2, wired to the particle effect, and
    /// ADDMULT with the given value, shown as "+{0}" with the mult sprite. AddCase calls it once
    /// per slot with 1.
    /// </summary>
    public void SetMultValue(int value)
    {
        improveMultSO = ScriptableObject.CreateInstance<BonusSO>();
        improveMultSO.bonus = BonusSO.Bonus.IMPROVEMULT;
        improveMultSO.value = 2;
        improveMultSO.trigger = BonusSO.Trigger.ONACTIVATION;
        improveMultSO.trigger2 = BonusSO.Trigger.NULL;
        improveMultSO.OnBonusActivate += OnImproveCase;
        AddBonus(improveMultSO);

        BonusSO multBonus = ScriptableObject.CreateInstance<BonusSO>();
        multBonus.bonus = BonusSO.Bonus.ADDMULT;
        multBonus.value = value;
        multBonus.shortDesc = "+{0}<sprite=0>";
        multBonus.trigger = BonusSO.Trigger.ONACTIVATION;
        multBonus.miniSprite = GameManager.instance.gameData.multSprite;
        AddBonus(multBonus);
    }

    /// <summary>
    /// Fires ONACTIVATION on every bonus with this slot as the source, whether or not the slot
    /// holds a letter.
    /// </summary>
    public void ActivateBonuses(List<BonusSO> l)
    {
        for (int i = 0; i < bonuses.Count; i++)
        {
            bonuses[i].OnTrigger(new TriggerBonusEvent(BonusSO.Trigger.ONACTIVATION, l, null, this, null, null));
        }
    }


    void OnMouseEnter()
    {
        tooltip = true;
        if(showTooltip)
            EventBus<ShowTooltipEvent>.Trigger(new ShowTooltipEvent(myCollider, "Test"));
        ShowBonuses();
    }

    void OnMouseExit()
    {
        tooltip  = false;
        if(showTooltip)
            EventBus<HideToolTipEvent>.Trigger(new HideToolTipEvent(myCollider));
        HideBonuses();
    }
    /// <summary>
    /// With no letter and no hover, it hides instead. Otherwise it hides the icons, activates the
    /// labels and relays them out. It then scales each label in from 0 over 0.1 seconds, one after
    /// another, punches the background and resets its scale.
    /// </summary>
    [ContextMenu("Show Bonuses")]
    public void ShowBonuses()
    {
        if (!_gotLetter && !tooltip) 
        {
            HideBonuses(); 
            return; 
        }
        Transform trans = caseContent.backGround.transform;
        // Completing the old sequence, rather than dropping it, runs its final callbacks, such as
        // the scale reset, before the new one starts.
        seq.Kill(true);
        seq = DOTween.Sequence();
        seq.AppendCallback(() => miniBonusContent.gameObject.SetActive(false));
        for(int i = 0; i < bonusesTMP.Count; i++)
        {
            int index = i;
            seq.AppendCallback(() => bonusesTMP[index].gameObject.SetActive(true));
        }
        seq.AppendCallback(() => caseContent.ReBuild());
        for (int i = 0; i < bonusesTMP.Count; i++)
        {
            int index = i;
            seq.Append(bonusesTMP[index].transform.DOScale(1, 0.1f).From(0, true));
        }
        seq.Append(trans.DOPunchScale(Vector3.one * 0.05f, 0.2f, 10, 1));
        seq.AppendCallback(() => trans.localScale = Vector3.one);

        seq.Play();
    }

    /// <summary>
    /// Hands off to ShowBonuses while a letter is held or the pointer is over the slot. Otherwise
    /// it works in reverse: labels shrink right to left and are deactivated, the background punches
    /// inward, and the icons return.
    /// </summary>
    [ContextMenu("Hide Bonuses")]
    public void HideBonuses()
    {
        if(_gotLetter || tooltip)
        {
            ShowBonuses();
            return;
        }
        Transform trans = caseContent.backGround.transform;
        seq.Kill(true);
        seq = DOTween.Sequence();
        for (int i = bonusesTMP.Count - 1; i >= 0; i--)
        {
            int index = i;
            seq.Append(bonusesTMP[index].transform.DOScale(0, 0.1f));
        }
        for (int i = bonusesTMP.Count - 1; i >= 0; i--)
        {
            int index = i;
            seq.AppendCallback(() => bonusesTMP[index].gameObject.SetActive(false));
        }
        seq.AppendCallback(() => caseContent.ReBuild());
        seq.Append(trans.DOPunchScale(Vector3.one * -0.05f, 0.2f, 10, 1));
        seq.AppendCallback(() => trans.localScale = Vector3.one);
        seq.AppendCallback(() => miniBonusContent.gameObject.SetActive(true));

        seq.Play();
    }

    void StartSeq()
    {
        if (seq.IsPlaying()) seq.Kill();
        seq = DOTween.Sequence();
    }

    void OnImproveCase(BonusSO.EffectType type, float value)
    {
        // The effect spawns half a unit above the slot, offset by -1 on z.
        GameManager.instance.particleManager.ThrowEffect(type, transform.position + new Vector3(0, 0.5f, -1), value);
    }

    /// <summary>
    /// Produces a JSON array of each bonus's own saved string, in list order.
    /// </summary>
    public string SaveToString()
    {
        List<string> l = new List<string>();

        foreach(BonusSO bonus in bonuses)
        {
            l.Add(bonus.SaveToString());
        }

        string ret = GameDevWare.Serialization.Json.SerializeToString(l);

        return ret;
    }

    /// <summary>
    /// Replaces the whole bonus list with the saved bonuses, then rebuilds the labels and icons.
    /// </summary>
    public void LoadFromString(string loadString)
    {
        bonuses.Clear();
        List<string> l = GameDevWare.Serialization.Json.Deserialize<List<string>>(loadString);
        foreach(string s in l)
        {
            BonusSO bonus = ScriptableObject.CreateInstance<BonusSO>();
            bonus.LoadFromString(s);
            bonuses.Add(bonus);
            // The loaded IMPROVEMULT bonus takes the place of the one that throws this slot's
            // effect.
            if (bonus.bonus == BonusSO.Bonus.IMPROVEMULT)
            {
                improveMultSO.OnBonusActivate -= OnImproveCase;
                improveMultSO = bonus;
                improveMultSO.OnBonusActivate += OnImproveCase;
            }
        }
        BuildBonusList();
    }
}
