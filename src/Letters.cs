/*
 * Keeps the tiles in the player's hand as a list whose order is mirrored into the sibling order of
 * their transforms. Tiles come from the party's letter pool, built either from new LetterData or
 * from existing data. They leave through list removal or through Clear, which deactivates them.
 * The hand can be re-sorted by cycling four orders, driven from the keyboard in Update, navigated
 * with wraparound, and saved to or loaded from a compact string grouped by count.
 */
using DG.Tweening;
using FMODUnity;
using Febucci.TextAnimatorForUnity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using FMOD.Studio;

public class Letters : MonoBehaviour
{
    public enum LettersOrder
    {
        ALPHABETIC, CONSONNE, VOYELLE, RANDOM
    }


    [SerializeField]
    private LetterSpacer letterSpacer;

    private LettersOrder order;

    public int Count => _letters.Count;
    private List<LetterScripts> _letters = new List<LetterScripts>();

    private GameManager gm => GameManager.instance;
    /// <summary>
    /// Returns a copy, so callers can add or remove hand tiles while iterating over it.
    /// </summary>
    public List<LetterScripts> GetLetterScripts() => new List<LetterScripts>(_letters);
    public List<LetterData> GetLetters()
    {
        List<LetterData> datas = new List<LetterData>();
        foreach (var ls in _letters)
        {
            datas.Add(ls.letterData);
        }

        return datas;
    }

    public void Clear()
    {
        foreach (var ls in _letters)
        {
            ls.gameObject.SetActive(false);
        }

        _letters.Clear();
        EventBus<StringEvent>.Trigger(new StringEvent("ui_order", (int)order));
    }
    public void TriggerOrder()
    {
        // Cycles ALPHABETIC, CONSONNE, VOYELLE, RANDOM and then back to ALPHABETIC.
        if (order == LettersOrder.ALPHABETIC)
        {
            order = LettersOrder.CONSONNE;
        }
        else if (order == LettersOrder.CONSONNE)
        {
            order = LettersOrder.VOYELLE;
        }
        else if (order == LettersOrder.VOYELLE)
        {
            order = LettersOrder.RANDOM;
        }
        else
        {
           order = LettersOrder.ALPHABETIC;
        }

        // The FMOD parameter is set to the hand size before the one-shot plays, so the sorting
        // sound can vary with the tile count.
        RuntimeManager.StudioSystem.setParameterByName("TileSorting", Count);
        RuntimeManager.PlayOneShot(SoundManager.Instance.tilesSorting);
        EventBus<StringEvent>.Trigger(new StringEvent("ui_order", (int)order));

        Order();   
    }

    public void Order()
    {
        switch (order)
        {
            case LettersOrder.ALPHABETIC:
                _letters = _letters.OrderBy(v => v.letterData.ClassicValue).ToList();
                break;
            case LettersOrder.CONSONNE:
                _letters = _letters.OrderBy(v => v.letterData.ConsonneValue).ToList();
                break;
            case LettersOrder.VOYELLE:
                _letters = _letters.OrderBy(v => v.letterData.VoyelleValue).ToList();
                break;
            case LettersOrder.RANDOM:
                // Each tile gets one random key from 1 to 99, since the integer upper bound is
                // exclusive; ties keep their previous relative order because OrderBy is stable.
                _letters = _letters.OrderBy(v => Random.Range(1, 100)).ToList();
                break;
        }

        // Sibling indices are rewritten to match the sorted list so the on-screen order follows
        // it.
        for (int i = 0; i < _letters.Count; i++)
        {
            _letters[i].SetSiblingIndex(i);
        }
    }

    public void ForAllLetterInHand(UnityEngine.Events.UnityAction<LetterScripts> action)
    {
        for(int i = 0;i < _letters.Count; i++)
        {
            action.Invoke(_letters[i]);
        }
    }

    public string GetAllLetters()
    {
        string l = "";
        foreach (LetterScripts ls in _letters)
        {
            l += ls.letterData.GetLetter();
        }
        return l;
    }

    public LetterData AddNewLetter(int letterIndex, int value, LetterData.LetterBonus bonus = LetterData.LetterBonus.NONE)
    {
        var lsNew = gm.party.poolLetters.GetFree();
        var lNew = new LetterData(letterIndex, value);
        // The bonus is assigned directly, bypassing SetLetterBonus, so its once-only check and
        // refresh event do not apply.
        lNew.letterBonus = bonus;
        lsNew.Setup(lNew);
        _letters.Add(lsNew);
        lsNew.gameObject.SetActive(true);
        lsNew.SetParent(this.transform);

        return lNew;
    }

    [ContextMenu("Add bonus")]
    public LetterData AddJoker()
    {
        // Jokers and exclamations use their fixed indices with a value of 10; a special letter
        // takes a random index from the letter bag.
        return AddNewLetter(LetterData.JOKER, 10, LetterData.LetterBonus.SPECIALJOKER);
    }

    [ContextMenu("Add Exclamation")]
    public LetterData AddExclamation()
    {
        return AddNewLetter(LetterData.EXCLAMATION, 10, LetterData.LetterBonus.SPECIALEXCLAMATION);
    }

    public LetterData AddSpecialLetter()
    {
        return AddNewLetter(gm.party.letterBag.GetRandomIndex(), 10, LetterData.LetterBonus.SPECIALLETTER);
    }

    public void AddLetter(LetterData ld, bool spawnAtOrigin = false)
    {
        var lsNew = gm.party.poolLetters.GetFree();
        if(spawnAtOrigin)
        {
            // Used by loading, so restored tiles start at the world origin rather than wherever
            // the reused object last was.
            lsNew.transform.position = Vector3.zero;
        }
        lsNew.Setup(ld);
        _letters.Add(lsNew);
        lsNew.gameObject.SetActive(true);
        lsNew.SetParent(transform);
    }

    public bool Contain(LetterScripts ls) => _letters.Contains(ls);

    public void AddLetter(LetterScripts ls)
    {
        _letters.Add(ls);
        ls.SetParent(transform);

        if(letterSpacer.activateSpacer)
        {
            // Drops the tile into the gap the spacer opened during the drag, then closes the gap;
            // the list takes the same order as the hand.
            ls.transform.SetSiblingIndex(letterSpacer.spacerIndex);
            _letters.Remove(ls);
            _letters.Insert(ls.transform.GetSiblingIndex(), ls);
            letterSpacer.activateSpacer = false;
        }
    }

    public void RemoveLetter(LetterScripts ls)
    {
        // Only the list entry goes; the tile keeps its parent and its active state.
        _letters.Remove(ls);
    }

    public LetterData RemoveRightLetter()
    {
        if(_letters.Count <= 0)
        {
            return null;
        }

        int index = _letters.Count-1;
        var data = _letters[index].letterData;
        // The last tile's data is returned and its entry dropped; the tile object itself is
        // neither deactivated nor reparented here.
        _letters.RemoveAt(index);

        return data;
    }

    private void Update()
    {
        if (!gm.party.CanInteract || !gm.party.canInteractOnLetter || gm.party.TutoIsActive)
        {
            return;
        }

        // Shift switches the matched tile to its shift-click action.
        bool isMaj = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

        if (Input.anyKeyDown)
        {
            bool isLetter = false;
            if (Input.inputString.Length > 0)
            {
                // Only the first character decides whether the key was an A–Z letter; that result
                // is used below for the joker fallback.
                isLetter = (Input.inputString[0] >= 'a' && Input.inputString[0] <= 'z') || (Input.inputString[0] >= 'A' && Input.inputString[0] <= 'Z');
            }

            for (int i = 0; i < _letters.Count; i++)
            {
                // The whole inputString, lowercased, must equal the tile's letter. The first
                // matching tile in hand order is used, and handling stops there.
                if(Input.inputString.ToLower() == _letters[i].letterData.GetLetter())
                {
                    if(isMaj)
                    {
                        _letters[i].OnShiftClick();
                        return;
                    }
                    _letters[i].OnClick();
                    return;
                }
            }

            if(!isLetter)
            {
                return;
            }

            // No tile matched a typed letter, so the first joker ("*") in the hand stands in for
            // it; non-letter keys never reach this point.
            for(int i = 0; i< _letters.Count;i++)
            {
                if(_letters[i].letterData.GetLetter() == "*")
                {
                    if (isMaj)
                    {
                        _letters[i].OnShiftClick();
                        return;
                    }
                    _letters[i].OnClick();
                    return;
                }
            }
        }
    }

    [SerializeField]
    private string loadString = "";

    [ContextMenu("SaveToString")]
    public string SaveToString()
    {
        string save = "";
        Dictionary<string, int> d = new Dictionary<string, int>();

        // Sorting by letter index groups the output; identical save strings share one dictionary
        // entry with a count.
        foreach(var ls in _letters.OrderBy(v => v.letterData.indexOfLetter))
        {
            string s = ls.letterData.ToSaveString();
            if (!d.TryAdd(s, 1))
            {
                d[s]++;
            }
        }

        foreach(var kvp in d)
        {
            // Each entry becomes "count/index,value,bonus//"; for example, two plain "a" tiles
            // with value 1 give "2/0,1,NONE//".
            save += string.Format("{0}/{1}//", kvp.Value, kvp.Key);
        }

        return save;
    }

    [ContextMenu("TestLoad")]
    private void TestLoad()
    {
        LoadFromString(loadString);
    }

    public void LoadFromString(string load)
    {
        // The hand is emptied first, so loading replaces its contents rather than adding to them.
        Clear();
        string[] split = load.Split("//");

        foreach (string s in split)
        {
            // The trailing "//" leaves an empty last piece, which is skipped here.
            if (s == "")
            {
                continue;
            }
            string[] double_point = s.Split("/");
            for (int i = 0; i < int.Parse(double_point[0]); i++)
            {
                // A new LetterData is built for each copy, so duplicate tiles never share one data
                // object.
                LetterData ld = new LetterData(double_point[1]);

                AddLetter(ld, true);
            }
        }
    }

    /// <summary>
    /// Wraps to the first tile after the last; a null or unknown tile also yields the first. An
    /// empty hand yields null.
    /// </summary>
    public LetterScripts GetNextLetter(LetterScripts ls)
    {
        if(_letters.Count == 0)
        {
            return null;
        }

        if(ls == null)
        {
            return _letters[0];
        }

        for(int i = 0; i < _letters.Count; i++)
        {
            if(_letters[i] == ls)
            {
                return _letters[(i + 1) % _letters.Count];
            }
        }

        return _letters[0];
    }

    /// <summary>
    /// Mirror of GetNextLetter: a null or unknown tile yields the last one, and the first tile
    /// wraps around to the last.
    /// </summary>
    public LetterScripts GetPreviousLetter(LetterScripts ls)
    {
        if (_letters.Count == 0)
        {
            return null;
        }

        if (ls == null)
        {
            return _letters[_letters.Count - 1];
        }

        for (int i = 0; i < _letters.Count; i++)
        {
            if (_letters[i] == ls)
            {
                int danger = i - 1;
                if(danger < 0)
                {
                    danger = _letters.Count - 1;
                }
                return _letters[danger];
            }
        }

        return _letters[_letters.Count-1];
    }
}
