/*
 * Runs the tutorial guide: PlayTuto finds a step by asset name, then SetTuto hides the dialogue,
 * moves the guide to the step's location, fills and shows the text and highlighter, and after a
 * two second wait lets Next advance through the chain of next steps. Steps already played are
 * skipped until Clear. Leaving the chain through ExitTuto runs the end action, while ForceExit
 * does not. PartyManager.TutoIsActive is true from a step's start until either exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;
using Shapes;

public class Wordy : MonoBehaviour
{
    [SerializeField] GameObject dialogue;
    [SerializeField] TextMeshPro dialogueTMP;
    [SerializeField] WordyTutoSO wordyTutoSO;
    [SerializeField] Transform wordySprite;
    [SerializeField] Rectangle highlighter;
    Sequence seq;
    List<WordyTutoSO> playedTuto = new List<WordyTutoSO>();
    [SerializeField] List<WordyTutoSO> tutos;
    UnityAction onEndAction;
    bool isInteractable = true;

    PartyManager pm => GameManager.instance.party;

    public void PlayTuto(string tutoName, UnityAction endAction = null)
    {
        // Placing the guide here makes the first move start from above, with its duration set by
        // this distance.
        transform.position = Vector3.up * 10;
        onEndAction = endAction;
        foreach (WordyTutoSO wtso in tutos)
        {
            if (wtso.name == tutoName)
            {
                SetTuto(wtso);
                return;
            }
        }
        // When no step has that name, the end action runs at once.
        onEndAction?.Invoke();
    }

    public void Clear()
    {
        playedTuto.Clear();
    }

    [ContextMenu("Draw")]
    void Draw()
    {
        string dynamicWord = pm.wordDictionnary.GetTutoWord(pm.letter.GetAllLetters());
        // desc is a translation key whose text may hold {0}, filled with a word built from the
        // party's current letters.
        dialogueTMP.text = string.Format(Translation.Get(wordyTutoSO.desc), dynamicWord);
        transform.position = wordyTutoSO.location;
        dialogue.transform.localPosition = wordyTutoSO.textLocation;
        wordySprite.localScale = wordyTutoSO.direction == WordyTutoSO.Direction.RIGHT ? new Vector3(-1, 1, 1) : new Vector3(1, 1, 1);
    }

    void SetTuto(WordyTutoSO wtso)
    {
        if (playedTuto.Contains(wtso))
        {
            ExitTuto();
            return;
        }

        wordyTutoSO = wtso;
        isInteractable = false;
        pm.TutoIsActive = true;
        gameObject.SetActive(true);
        dialogue.SetActive(false);
        playedTuto.Add(wtso);

        highlighter.gameObject.SetActive(false);
        highlighter.transform.localPosition = wtso.highlightPosition;
        highlighter.Width = wtso.highlightSize.x;
        highlighter.Height = wtso.highlightSize.y;

        // The move takes 0.125 s per unit, so 8 units take 1 s.
        float distance = (transform.position - wtso.location).magnitude;

        seq = DOTween.Sequence();
        seq.AppendCallback(() =>
        {
            dialogueTMP.text = "";
        });
        seq.Append(dialogue.transform.DOScale(0, .2f));
        seq.AppendCallback(() =>
        {
            dialogue.SetActive(false);
        });
        seq.Append(transform.DOMove(wtso.location, distance * 0.125f));
        seq.AppendCallback(Draw);
        seq.AppendCallback(() =>
        {
            dialogue.SetActive(true);
        });
        seq.Append(dialogue.transform.DOScale(1, .2f));
        seq.AppendCallback(() =>
        {
            highlighter.gameObject.SetActive(true);
        });
        seq.AppendInterval(2);
        // Next is ignored until the whole sequence, including the two second wait, has finished.
        seq.AppendCallback(() => isInteractable = true);
        seq.Play();
    }

    public void Next()
    {
        if (!isInteractable)
            return;

        wordyTutoSO = wordyTutoSO.next;
        if (wordyTutoSO == null)
        {
            ExitTuto();
        }
        else
        {
            SetTuto(wordyTutoSO);
        }
    }

    void ExitTuto()
    {
        pm.TutoIsActive = false;
        gameObject.SetActive(false);
        onEndAction?.Invoke();
    }

    public void ForceExit()
    {
        pm.TutoIsActive = false;
        gameObject.SetActive(false);
    }
}
