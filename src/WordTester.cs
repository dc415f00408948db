/*
 * Shows a check or a cross for whether typed text is a word in the game language's dictionary,
 * popping the icons in with a scale tween.
 */
using UnityEngine;
using DG.Tweening;

public class WordTester : MonoBehaviour
{
    [SerializeField] Canvas canvas;
    [SerializeField] Transform cross;
    [SerializeField] Transform check;

    GameManager gm => GameManager.instance;

    private void Awake()
    {
        canvas.worldCamera = Camera.main;
        SetValidity(false, false);
    }

    // The party's dictionary is only read when a run starts: the checker reads the game language's own.
    private void OnEnable() => (gm.party.wordDictionnary = gm.gameData.languageDB.languages[gm.options.gameLanguage].dictionnary).CreateList();


    public void OnTextUpdate(string word)
    {
        // Empty input, or input over 11 characters, hides both icons without a lookup.
        if (word.Length < 1 || word.Length > 11)
        {
            SetValidity(false, false);
            return;
        }
        SetValidity(gm.party.wordDictionnary.Compare(word));

    }

    void SetValidity(bool validity, bool show = true)
    {
        // With show false both icons are hidden, and the scale pop from 1.4 to 1 replays on every
        // call either way.
        cross.gameObject.SetActive(!validity & show);
        check.gameObject.SetActive(validity & show);
        cross.DOScale(1, 0.2f).From(1.4f);
        check.DOScale(1, 0.2f).From(1.4f);
    }
}
