/*
 * A debug panel that edits the current party from the keyboard. It sets score, energy and rerolls
 * from input fields and adds any bonus from the bonus database. It adds or replaces letters typed
 * into a field one at a time, and adds exclamation and joker letters. It also copies or loads a
 * save string through the system clipboard, overrides the global background colour and clears
 * achievements. After letter changes the list is redrawn from a pool of DebugLetter rows, and
 * DebugLetter calls RefreshLetters back when a row is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : MonoBehaviour
{
    [SerializeField] private GameObject content;

    [SerializeField] private TMP_InputField scoreIF;
    [SerializeField] private TMP_InputField energyIF;
    [SerializeField] private TMP_InputField rerollIF;


    [SerializeField] private BonusDB bonusDB;
    [SerializeField] private TMP_Dropdown bonusDD;

    [SerializeField] private TMP_InputField letterIF;


    [SerializeField] private DebugLetter debugLetterPrefab;
    [SerializeField] private Transform letterContent;


    GameManager gm { get { return GameManager.instance; } }
    PartyData pd { get { return GameManager.instance.partyData; } }

    private Pool<DebugLetter> letterPool;

    private void Awake()
    {
        letterPool = new Pool<DebugLetter>(debugLetterPrefab.gameObject, 15, letterContent, true);
        
        // Switches the whole object off right after building the pool. Update, and with it the
        // quote-key toggle, runs only once the object is enabled again, and OnEnable then starts
        // with the content hidden.
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        Hide();
    }

    void Update()
    {
        // Only the content child is toggled, so this component stays active and keeps checking the
        // key.
        if (Input.GetKeyDown(KeyCode.Quote))
        {
            if (content.activeSelf)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }
    }

    void Show()
    {
        content.SetActive(true);
        // The fields go back to 0 each time the panel opens.
        scoreIF.text = "0";
        energyIF.text = "0";
        rerollIF.text = "0";

        FillBonusList();
        RefreshLetters();
    }

    void Hide()
    {
        content.SetActive(false);
    }

    public void SetScore()
    {
        // Expects plain digits; int.Parse throws on empty or non-numeric text such as "" or "12a".
        // The same holds for the energy and reroll setters.
        pd.SetScore(int.Parse(scoreIF.text));
    }

    public void SetEnergy()
    {
        int energy = int.Parse(energyIF.text);
        pd.SetLives(energy);
    }

    public void SetReroll()
    {
        int rerolls = int.Parse(rerollIF.text);
        pd.SetDiscard(rerolls);
    }

    void FillBonusList()
    {
        bonusDD.ClearOptions();
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();

        // One option per bonus in database index order, so the dropdown value is the index
        // AddBonus looks up.
        for (int i = 0; i < bonusDB.numberOfBonuses; i++)
        {
            TMP_Dropdown.OptionData op = new TMP_Dropdown.OptionData();
            op.text = Translation.Get(bonusDB.GetBonusFromIndex(i).nameKey);

            options.Add(op);
        }

        bonusDD.AddOptions(options);
    }

    public void AddBonus()
    {
        // Adds a new BonusSO instance set up from the chosen database entry rather than the entry
        // itself.
        BonusSO newBo = ScriptableObject.CreateInstance<BonusSO>();
        newBo.Setup(bonusDB.GetBonusFromIndex(bonusDD.value));
        gm.party.AddBonus(newBo, null);
    }

    public void SetLetter()
    {
        // Clears the current letters first, so SetLetter replaces them while AddLetter appends.
        gm.party.letter.Clear();
        StartCoroutine(AddLetters());
    }

    public void AddLetter()
    {
        StartCoroutine(AddLetters());
    }

    IEnumerator AddLetters()
    {
        // Only the ends are trimmed; inner spaces are still sent one by one as letters.
        string textLetters = letterIF.text.Trim();

        for (int i = 0; i < textLetters.Length; i++)
        {
            char letter = textLetters[i];
            AddSingleLetter(letter.ToString());
            // Waits letterTimer times GameSpeed between letters, for example 0.1 * 2 = 0.2
            // seconds.
            yield return new WaitForSeconds(gm.gameData.letterTimer * gm.options.GameSpeed);
        }

        // The list is redrawn once, after the last letter.
        RefreshLetters();
    }

    public void AddSingleLetter(string letterToAdd, LetterData.LetterBonus letterBonus = LetterData.LetterBonus.NONE)
    {
        // If the string matches nothing in allLetters, index and points stay 0 and a letter is
        // still added.
        int index = 0, point = 0;
        for (int i = 0; i < LetterData.allLetters.Length; i++)
        {
            if (LetterData.allLetters[i] == letterToAdd)
            {
                index = i;
                point = GameManager.instance.party.letterBag.myBag.GetPointFromIndex(index);
                break;
            }
        }
        
        LetterData letter = new LetterData(index, point);
        letter.letterBonus = letterBonus;
        
        gm.party.letter.AddLetter(letter, true);
    }

    public void AddExclamation()
    {
        gm.party.letter.AddExclamation();
        RefreshLetters();
    }

    public void AddJoker()
    {
        gm.party.letter.AddJoker();
        RefreshLetters();
    }

    public void RefreshLetters()
    {
        // Clears before the null check, so the list shows empty when there is no party or letter
        // set.
        letterPool.Clear();
        if (gm == null || gm.party == null || gm.party.letter == null)
        {
            return;
        }

        foreach (var item in gm.party.letter.GetLetters())
        {
            var letter = letterPool.GetFree();
            letter.Setup(item, this);
            
            letter.gameObject.SetActive(true);
        }
    }

    public void Help()
    {
        gm.party.Help();
    }

    public void SaveToClipboard()
    {
        // Puts the party's save string on the system clipboard, where LoadFromClipbloard can read
        // it back.
        GUIUtility.systemCopyBuffer = gm.party.SaveGameToString();
    }

    public void LoadFromClipbloard()
    {
        gm.party.LoadGameFromString(GUIUtility.systemCopyBuffer);
    }

    [SerializeField] private TMP_InputField color;

    public void SetColor()
    {
        if (ColorUtility.TryParseHtmlString(color.text, out Color newColor))
        {
            // Only strings ColorUtility accepts, such as "#FF8800" or "red", change the global
            // shader colour; other text is ignored.
            Shader.SetGlobalColor("overrideBGColor", newColor);
        }
    }

    public void ClearAchievement()
    {
        gm.steam.ClearAchievement();
    }
}
