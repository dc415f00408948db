/*
 * Holds the tiles placed in the discard area as an ordered list and shows their count against the
 * game data's discard limit. Every change goes through AddLetter, RemoveLetter, RemoveRightLetter
 * or Clear, and each of these broadcasts the new count on the DiscardZoneAmount bus and refreshes
 * the counter. Removal by the player goes through each tile's own OnClick, reached from
 * Shift+Backspace or the two Remove*DiscardedLetter methods.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class DiscardZone : MonoBehaviour
{    
    public List<LetterScripts> letterScript => _letters;
    public int Count => _letters.Count;
    /// <summary>
    /// Full when the count reaches or passes maxDiscardLetter, which is read live from the game
    /// data on each check.
    /// </summary>
    public bool isFull => _letters.Count >= GameManager.instance.gameData.maxDiscardLetter;
    [SerializeField] private TextMeshPro letterNumberTMP;
    [SerializeField] private ZoneHighlight zoneHighlight;
    [SerializeField] private BoxCollider2D myCollider;

    private GameManager gm => GameManager.instance;
    private List<LetterScripts> _letters = new List<LetterScripts>();

    private void Update()
    {
        if (!gm.party.CanInteract || !gm.party.canInteractOnLetter || gm.party.TutoIsActive)
        {
            return;
        }

        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                RemoveLastDiscardedLetter();
            }
        }
    }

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
        EventBus<DiscardZoneAmount>.Trigger(new DiscardZoneAmount() { value = _letters.Count });
        SetNumberLetterState();
    }    

    public bool Contain(LetterScripts ls) => _letters.Contains(ls);
    public void ForAllLetterScript(UnityAction<LetterScripts> action)
    {
        for (int i = 0; i < _letters.Count; i++)
        {
            action.Invoke(_letters[i]);
        }
    }
    public void RemoveLastDiscardedLetter()
    {
        if (_letters.Count <= 0)
        {
            return;
        }

        // Only the most recent tile, at the end of the list, is handed to its own click handling;
        // nothing is removed from the list here.
        _letters[_letters.Count - 1].OnClick();
    }

    public void RemoveAllDiscardedLetter()
    {
        // Walks from the end so that, if a tile's click handling removes it from this list, the
        // indices still to visit stay valid.
        for (int i = _letters.Count - 1; i >= 0; i--)
        {
            _letters[i].OnClick();
        }     
    }

    public LetterData RemoveRightLetter(bool desactivateGO = false)
    {
        if (_letters.Count <= 0)
        {
            return null;
        }    

        int index = _letters.Count - 1;
        var data = _letters[index].letterData;

        if(desactivateGO)
        {
            // The tile is sent to the bag only on request; otherwise only the list entry goes and
            // the tile object is left as it is.
            _letters[index].SendToBag();
        }

        _letters.RemoveAt(index);
        EventBus<DiscardZoneAmount>.Trigger(new DiscardZoneAmount() { value = _letters.Count });
        SetNumberLetterState();
        return data;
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

    public void AddLetter(LetterScripts ls)
    {
        _letters.Add(ls);
        ls.transform.SetParent(transform);
        EventBus<DiscardZoneAmount>.Trigger(new DiscardZoneAmount() { value = _letters.Count });

        SetNumberLetterState();
    }

    public void RemoveLetter(LetterScripts ls)
    {
        _letters.Remove(ls);
        EventBus<DiscardZoneAmount>.Trigger(new DiscardZoneAmount() { value = _letters.Count });

        SetNumberLetterState();
    }

    private void SetNumberLetterState()
    {
        letterNumberTMP.text = string.Format("{0}/{1}",_letters.Count, GameManager.instance.gameData.maxDiscardLetter);

        // Once full, the highlight and the collider turn off, so physics overlap queries such as
        // LetterInteractor's anchor search no longer find this zone as a drop target.
        zoneHighlight.doHighlight = !isFull;
        myCollider.enabled = !isFull;
    }
}
