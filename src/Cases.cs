/*
 * Keeps a row of letter slots (CasesScript) that form the player's word, read left to right with a
 * space for each gap. Letters come in by click into the slot at preferedIndex, by a drop on a
 * slot, or by an insertion that pushes later letters to the right. Each of these paths ends in
 * CheckValidity, which publishes word validity and the filled count on the EventBus and moves
 * preferedIndex to the first empty slot. Clear rebuilds the slots from the party data's case
 * count. AddCase gives each slot its fixed bonuses and a position bonus, which SetScoreList fires.
 * Slot bonuses can be saved to and loaded from JSON.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Cases : MonoBehaviour
{
    [SerializeField]
    private CasesScript casePrefab;
    private GameManager gm { get { return GameManager.instance; } }
    private PartyManager partyManager { get { return GameManager.instance.party; } }
    private PartyData pd { get { return GameManager.instance.partyData; } }
    /// <summary>
    /// Slots in display order; index i is slot number i+1 in the 1-based indices held by the party
    /// data.
    /// </summary>
    List<CasesScript> _cases = new List<CasesScript>();
    /// <summary>
    /// Holds one position bonus per slot, created in AddCase and read at the same index in
    /// SetScoreList.
    /// </summary>
    List<BonusSO> caseNumberBonus = new List<BonusSO>();
    [SerializeField]
    private string loadingString;
    /// <summary>
    /// Marks the slot that the next clicked letter goes into. AddLetter increments it, and
    /// CheckValidity then resets it to the first empty slot.
    /// </summary>
    float preferedIndex = 0;

    void OnEnable()
    {
        EventBus<RefreshCaseBonuses>.Subscribe(RefreshBonus);
        EventBus<HelpWord>.Subscribe(SetHelp);
    }

    void OnDisable()
    {
        EventBus<RefreshCaseBonuses>.Unsubscribe(RefreshBonus);
        EventBus<HelpWord>.Unsubscribe(SetHelp);
    }

    /// <summary>
    /// Joins the slot letters with a space for each empty slot and trims only the end. For example,
    /// slots [A, empty, B, empty] read as "A B", so leading and inner gaps remain.
    /// </summary>
    public string text {
        get {
            string value = "";
            for(int i = 0; i < _cases.Count; i++)
            {
                if (_cases[i]._gotLetter) value += _cases[i].letter;
                else value += " ";
            }
            return value.TrimEnd();
        }
    }

    /// <summary>
    /// Destroys every slot and position bonus, then builds pd.caseCount fresh slots and reports
    /// zero filled slots.
    /// </summary>
    public void Clear()
    {
        foreach (CasesScript caseScript in _cases)
            Destroy(caseScript.gameObject);
        _cases.Clear();

        foreach (BonusSO bso in caseNumberBonus)
            Destroy(bso);
        caseNumberBonus.Clear();

        for (int i = 0; i < pd.caseCount; i++)
            AddCase();

        EventBus<CasesAmount>.Trigger(new CasesAmount(0));
        preferedIndex = 0;
    }

    /// <summary>
    /// True when at least one slot is empty; false when there are no slots.
    /// </summary>
    public bool HaveEnoughSpace()
    {
        for (int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i]._gotLetter) continue;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Calls OnClick on the letter in the rightmost filled slot, then republishes validity. With no
    /// letters, it only republishes.
    /// </summary>
    public void UndoRightLetter()
    {
        if (!gm.party.CanInteract) return;
        for(int i = _cases.Count - 1; i >= 0; i--)
        {
            if (_cases[i]._gotLetter)
            {
                _cases[i].ls.OnClick();
                CheckValidity();
                return;
            }
        }
        CheckValidity();
    }

    public void UndoAllLetters()
    {
        if (!gm.party.CanInteract) return;
        for (int i = _cases.Count - 1; i >= 0; i--)
        {
            if (_cases[i]._gotLetter)
            {
                _cases[i].ls.OnClick();
            }
        }
    }

    /// <summary>
    /// Shows the hint word one slot at a time, 0.1 seconds apart. Slots past the end of the word
    /// receive the string of '\0'.
    /// </summary>
    public void SetHelp(HelpWord hw)
    {
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < _cases.Count; i++)
        {
            bool haveLetter = i < hw.word.Length;
            char c = haveLetter ? hw.word[i] : '\0';
            // This per-iteration copy makes each callback set its own slot instead of the final
            // loop value.
            int j = i;
            seq.AppendCallback(() => _cases[j].SetHelpLetter(c.ToString()));
            seq.AppendInterval(0.1f);
        }
            seq.Play();
    }

    public bool Contain(LetterScripts ls)
    {
        for(int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i].ls == ls) return true;
        }
        return false;
    }

    /// <summary>
    /// Empties the slot holding this letter without sending the letter to the bag, so the letter
    /// object is left to the caller.
    /// </summary>
    public void RemoveLetter(LetterScripts ls)
    {
        for(int i = 0; i < _cases.Count; i++)
        {
            if (ls == _cases[i].ls)
            {
                _cases[i].RemoveLetter();
                CheckValidity();
                return;
            }
        }
    }

    /// <summary>
    /// Takes the rightmost letter out, sends it to the bag through RemoveLetter(true) and returns
    /// its data. Returns null when every slot is empty.
    /// </summary>
    public LetterData RemoveRightLetter()
    {
        for (int i = _cases.Count - 1; i >= 0; i--)
        {
            CasesScript cs = _cases[i];
            if (cs._gotLetter)
            {
                LetterData ld = cs.letterData;
                cs.RemoveLetter(true);
                CheckValidity();
                return ld;
            }
        }
        return null;
    }

    /// <summary>
    /// Runs after each change. It publishes whether the current text is a valid word and how many
    /// slots hold a letter, then moves preferedIndex to the first empty slot. When all slots are
    /// full, preferedIndex is left unchanged.
    /// </summary>
    public void CheckValidity()
    {
        EventBus<WordValidity>.Trigger(new WordValidity() { value = partyManager.IsWordValid(text) });
        int caseNb = 0;
        for (int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i]._gotLetter) caseNb++;
        }
        EventBus<CasesAmount>.Trigger(new CasesAmount(caseNb));
        CheckPreferedIndex();
    }

    /// <summary>
    /// Makes the given slot the target of the next clicked letter; a slot not in the row leaves the
    /// index as it was.
    /// </summary>
    public void SetPreferedIndex(CasesScript cs)
    {
        for(int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i] == cs)
            {
                preferedIndex = i;
                break;
            }
        }
    }

    void CheckPreferedIndex()
    {
        for(int i = 0; i < _cases.Count; i++)
        {
            if (!_cases[i]._gotLetter)
            {
                preferedIndex = i;
                return;
            }
        }
    }

    /// <summary>
    /// With fromClick, fills the preferred slot and advances past it. For example, with slots 0 and
    /// 1 filled the letter lands in slot 2, then CheckValidity picks the next empty slot. Without
    /// fromClick, only the validity events are refreshed.
    /// </summary>
    public void AddLetter(LetterScripts ls, bool fromClick = true)
    {
        if (fromClick)
        {
            _cases[(int)preferedIndex].AssignLetter(ls);
            preferedIndex++;
        }
        CheckValidity();
    }

    /// <summary>
    /// Assigns the letter to the slot whose transform is the drop target. If no slot matches,
    /// nothing is assigned but validity is still republished.
    /// </summary>
    public void AddLetterAtCase(LetterScripts ls, Transform _case)
    {
        for(int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i].transform == _case)
            {
                _cases[i].AssignLetter(ls);
                break;
            }
        }
        CheckValidity();
    }

    /// <summary>
    /// Drops ls on the target slot. An empty target simply takes it. An occupied target takes ls,
    /// and its old letter is carried right: each later slot takes the carried letter and passes its
    /// own on, stopping at the first empty slot. At the last slot, any letter there is clicked off
    /// and the carried letter placed. Example: [A,B,C,D] with X dropped on slot 1 gives [A,X,B,C];
    /// [A,B,_,_] with X on slot 0 gives [X,A,B,_].
    /// </summary>
    public void InsertLetter(LetterScripts ls, Transform _case)
    {
        LetterScripts currentLetter = null;
        bool fromCase = false;
        for (int i = 0; i < _cases.Count; i++)
        {
            //On reached Last
            if (i == _cases.Count - 1)
            {
                if (_cases[i]._gotLetter) _cases[i].ls.OnClick();
                //We have a letter to setu
                if (currentLetter != null)
                    _cases[i].AssignLetter(currentLetter);
                // A drop on the last slot itself: the dropped letter takes it.
                else if (_cases[i].transform == _case)
                    _cases[i].AssignLetter(ls);
                break;
            }
            //We have a current letter
            if (fromCase)
            {
                LetterScripts temp = _cases[i].ls;
                _cases[i].RemoveLetter();

                if (currentLetter != null)
                {
                    _cases[i].AssignLetter(currentLetter);
                }

                currentLetter = temp;

                // The carried letter filled an empty slot, so the shift is over.
                if (currentLetter == null) break;
            }
            if(_cases[i].transform == _case)
            {
                // An empty target takes the plain placement path, which republishes validity
                // itself, hence the early return.
                if (!_cases[i]._gotLetter)
                {
                    //B: A simple add to the
                    AddLetterAtCase(ls, _case);
                    return;
                }
                currentLetter = _cases[i].ls;
                _cases[i].RemoveLetter();
                _cases[i].AssignLetter(ls);
                fromCase = true;
            }
        }
        CheckValidity();
    }

    /// <summary>
    /// Goes through the slots in order. A filled slot first fires its position bonus, then every
    /// slot fires its own bonuses with the shared list l. A filled slot then raises the ONCASESCORE
    /// event and adds its letter's score entries. Empty slots still fire their own bonuses.
    /// </summary>
    public void SetScoreList(List<BonusSO> l)
    {
        for(int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i]._gotLetter)
            {
                caseNumberBonus[i].OnTrigger(new TriggerBonusEvent(BonusSO.Trigger.ONACTIVATION, l, null, null, null, null));
            }


            _cases[i].ActivateBonuses(l);
            if (_cases[i]._gotLetter)
            {
                EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONCASESCORE, l, null, _cases[i], null, null));
                _cases[i].letterData.SetScoreList(l, _cases[i]);
            }
        }
    }

    /// <summary>
    /// nb only picks the direction: any positive value adds one slot, any negative value removes
    /// the last slot, and zero does nothing.
    /// </summary>
    public void AddCase(int nb = 1)
    {
        if (nb > 0)
        {
            CasesScript cs = Instantiate(casePrefab, this.transform);
            _cases.Add(cs);
            // Names and bonus indices are 1-based, so the fourth slot is named case4 and matches a
            // party-data index of 4.
            cs.name = $"case{_cases.Count}";
            cs.gameObject.SetActive(true);

            cs.SetMultValue(1);
            SetCaseBonus(_cases.Count, cs);

            // Position bonus whose value is the slot's 1-based number.
            BonusSO numberBonus = ScriptableObject.CreateInstance<BonusSO>();
            numberBonus.value = _cases.Count;
            numberBonus.bonus = BonusSO.Bonus.CHANGELETTERINSCORE;
            numberBonus.trigger = BonusSO.Trigger.ONACTIVATION;
            caseNumberBonus.Add(numberBonus);
        }
        if (nb < 0)
        {
            // Keeps at least three slots: with four slots, one is removed; with three or fewer,
            // nothing is.
            if (_cases.Count - 1 < 3) return;
            int c = _cases.Count - 1;
            Destroy(_cases[c].gameObject);
            _cases.RemoveAt(c);
        }
    }

    /// <summary>
    /// Editor action. The letter in the last slot is clicked, and each filled slot from the second
    /// to last down to index 2 moves its letter one slot right; slots 0 and 1 are left alone. Going
    /// right to left means each letter moves onto a slot that was handled just before it.
    /// </summary>
    [ContextMenu("Move Second Right")]
    void MoveToRight()
    {
        bool first = true;
        for(int i = _cases.Count - 1; i >= 2; i--)
        {
            if (_cases[i]._gotLetter)
            {
                LetterScripts temp = _cases[i].ls;
                if (first)
                {
                    _cases[i].ls.OnClick();
                }
                else
                {
                    _cases[i].RemoveLetter();
                    _cases[i + 1].AssignLetter(temp);
                }
            }
            first = false;
        }
    }

    /// <summary>
    /// Detaches the bonus from every slot, then reattaches it to the slot named by the matching
    /// 1-based party-data index; for example, improveLetterIndex 3 goes to _cases[2]. Any other
    /// bonus kind stays detached.
    /// </summary>
    public void RefreshBonus(RefreshCaseBonuses rcb)
    {
        for (int i = 0; i < _cases.Count; i++)
        {
            _cases[i].RemoveBonus(rcb.bonusSO);
        }
        switch (rcb.bonusSO.bonus)
        {
            case BonusSO.Bonus.IMPROVELETTER:
                _cases[pd.improveLetterIndex - 1].AddBonus(rcb.bonusSO);
                break;
            case BonusSO.Bonus.SPECIALLETTER:
                _cases[pd.specialLetterIndex - 1].AddBonus(rcb.bonusSO);
                break;
            case BonusSO.Bonus.ADDLIFE:
                _cases[pd.lifeBonusIndex - 1].AddBonus(rcb.bonusSO);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// index is 1-based. A slot whose number matches several party-data indices gets each matching
    /// bonus.
    /// </summary>
    public void SetCaseBonus(int index, CasesScript cs)
    {
        if (index == pd.improveLetterIndex)
        {
            cs.AddBonus(pd.improveLetterBonusSO);
        }
        if (index == pd.specialLetterIndex)
        {
            cs.AddBonus(pd.specialLetterBonusSO);
        }
        if (index == pd.lifeBonusIndex)
        {
            cs.AddBonus(pd.lifeBonusSO);
        }
    }

    /// <summary>
    /// Raises every ADDMULT bonus on one slot picked by MyRandom.
    /// </summary>
    public void ImproveRandomCase(int value = 1)
    {
        int index = MyRandom.Range(0, _cases.Count);
        _cases[index].AddMultValue(value);
    }

    /// <summary>
    /// Returns the letter data of filled slots only, left to right, so gaps are skipped and slot
    /// positions are not kept.
    /// </summary>
    public List<LetterData> GetLetterData()
    {
        List<LetterData> ret = new List<LetterData>();
        for(int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i]._gotLetter) ret.Add(_cases[i].letterData);
        }
        return ret;
    }

    public LetterData GetFirstLetter()
    {
        return _cases[0].letterData;
    }

    public void ForAllLetterScript(UnityAction<LetterScripts> action)
    {
        for (int i =0; i < _cases.Count;i++)
        {
            if (_cases[i]._gotLetter) action.Invoke(_cases[i].ls);
        }
    }

    /// <summary>
    /// Clamps out-of-range numbers: with five slots, 7 gives slot 4 and -1 gives slot 0.
    /// </summary>
    public CasesScript GetCasesScriptFromNb(int caseNb)
    {
        int index = Mathf.Clamp(caseNb, 0, _cases.Count - 1);

        return _cases[index];
    }

    /// <summary>
    /// Wraps around, so the last slot leads to the first. A null or unknown slot also gives the
    /// first.
    /// </summary>
    public CasesScript GetNextCase(CasesScript cs)
    {
        if (cs == null) return _cases[0];
        for (int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i] == cs) return _cases[(i + 1) % _cases.Count];
        }

        return _cases[0];
    }
    /// <summary>
    /// Mirrors GetNextCase: the first slot leads to the last, and a null or unknown slot gives the
    /// last.
    /// </summary>
    public CasesScript GetPreviousCase(CasesScript cs)
    {
        if (cs == null) return _cases[_cases.Count - 1];
        for (int i = 0; i < _cases.Count; i++)
        {
            if (_cases[i] == cs)
            {
                int prev = i - 1;
                if (prev < 0) return _cases[_cases.Count - 1];
                return _cases[prev];
            }
        }

        return _cases[_cases.Count - 1];
    }

    /// <summary>
    /// Produces a JSON array of each slot's own saved string, in slot order.
    /// </summary>
    [ContextMenu("Save To String")]
    public string SaveToString()
    {
        List<string> s = new List<string>();

        for(int i = 0; i < _cases.Count; i++)
        {
            s.Add(_cases[i].SaveToString());
        }

        string ret = GameDevWare.Serialization.Json.SerializeToString(s);

        return ret;
    }

    [ContextMenu("Load From String")]
    void LoadFromString()
    {
        LoadFromString(loadingString);
    }

    /// <summary>
    /// Adds slots until there are as many as saved entries, then loads each entry into the slot at
    /// the same index. Slots beyond the saved count keep their bonuses.
    /// </summary>
    public void LoadFromString(string loadString)
    {
        List<string> s = GameDevWare.Serialization.Json.Deserialize<List<string>>(loadString);
        while (_cases.Count < s.Count) AddCase();
        for (int i = 0; i < s.Count; i++)
        {
            _cases[i].LoadFromString(s[i]);
        }
    }
}
