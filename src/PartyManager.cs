/*
 * Runs one play session of a word game: it moves letter tiles between the hand, the word cases and
 * the discard zone in response to bus events, draws tiles from a bag into the hand, validates
 * submitted words and plays out bonus actions one at a time in timed coroutines. An Animator state
 * machine holds the round's flow; this class fires its triggers ("GameIsInit", "RoundIsInit",
 * "ValidWord", "ScoringFinish", "Continue") and offers public steps such as StartRound,
 * StartCalcScore and ClearZones. Tiles that leave play gather in a trash list and go back into the
 * bag at round start or after a discard. After each fill, the session is saved as a JSON
 * dictionary of strings.
 */
using GameDevWare.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using static LetterData;

public class PartyManager : MonoBehaviour
{
    /// <summary>
    /// Keys of the save dictionary; SaveGameToString writes them and LoadGameFromString reads them
    /// back. Changing a value makes older saves throw KeyNotFoundException on load.
    /// </summary>
    public const string RANDOMSEEDKEY = "RANDOMSEED";
    public const string RANDOMINDEXKEY = "RANDOMINDEX";
    public const string PARTYDATAKEY = "PARTYDATA";
    public const string LETTERBAGKEY = "LETTERBAG";
    public const string LETTERSKEY = "LETTERS";
    public const string CASESKEY = "CASESS";
    public const string ACHIEVEMENTKEY = "ACHIEVEMENTS";
    public const string PLAYERPREFSAVEKEY = "CURRENTGAME";
    public const string STEAMSAVEKEY = "currentgame.dat";
    public Letters letter => letters;
    public DiscardZone discardZone => discard;
    public Cases cases => allCases;
    public Bonuses getBonus => bonuses;
    public int roundTarget => partyData.RoundTarget;

    /// <summary>
    /// The setter broadcasts a CanInteractEvent on every assignment, even when the value does not
    /// change.
    /// </summary>
    public bool CanInteract
    {
        get { return _canInteract; }
        set
        {
            _canInteract = value;
            EventBus<CanInteractEvent>.Trigger(new CanInteractEvent(_canInteract));
        }
    }

    [Header("Data")]
    [SerializeField]
    private PartyData partyData;

    [Header("Panels")]
    [SerializeField]
    private BonusPanel bonusPanel;
    public ProgressionPanel progressionPanel;
    [SerializeField]
    private GameObject endPanel;
    public GameObject bagPanel;
    public GameObject infoPanel;
    public GameObject bonusListPanel;

    [Header("Prefabs")]
    [SerializeField]
    private LetterScripts letterPrefab;
    public Pool<LetterScripts> poolLetters;

    [Header("Buttons")]
    [SerializeField]
    private Button3D escapeBtn;
    public Button3D validateBtn;

    [Header("Zones")]
    [SerializeField]
    private Letters letters;
    [SerializeField]
    private DiscardZone discard;
    [SerializeField]
    private Cases allCases;
    [SerializeField]
    private Bonuses bonuses;

    private List<LetterData> trash = new List<LetterData>();
    [SerializeField]
    List<BonusSO> bonusAction = new List<BonusSO>();
    public Vector3 bagPos;
    public bool canSeeBag;
    public Dictionnary wordDictionnary;
    public LetterBag letterBag;
    [SerializeField]
    private int drawOnlyAWildCard = 0;
    public void AddOnlyAWildCard()
    {
        drawOnlyAWildCard++;
    }

    bool _tutoIsActive = false;
    public bool TutoIsActive
    {
        get { return _tutoIsActive; }
        set
        {
            _tutoIsActive = value;
            EventBus<TutoIsActiveEvent>.Trigger(new TutoIsActiveEvent(_tutoIsActive));
        }
    }
     /// <summary>
     /// Backing field of CanInteract. Writing it directly skips the CanInteractEvent broadcast.
     /// </summary>
     public bool _canInteract = true;

    public bool canInteractOnLetter;
    public string activeword = "";
    public Animator fsm;

    /// <summary>
    /// Achievement event filled in stages: the word in OnClickValidate, its tiles in
    /// OnValidateWord, and points, mult and score at the end of CalcScore, just before it is
    /// triggered.
    /// </summary>
    private AchEventWord aew;
    /// <summary>
    /// Set by Discard and cleared at the end of FillLetterZone, so a second discard is refused
    /// while one is still playing out.
    /// </summary>
    private bool isDiscarding;

    GameManager gm { get { return GameManager.instance; } }
    /// <summary>
    /// Delays in seconds between bonus actions (bTimer) and between tile draws (lTimer), each
    /// scaled by the game speed option. For example, a letterTimer of 0.2 with GameSpeed 0.5 waits
    /// 0.1 s.
    /// </summary>
    float bTimer { get { return gm.gameData.bonusTriggerTimer * gm.options.GameSpeed; } }
    float lTimer { get { return gm.gameData.letterTimer * gm.options.GameSpeed; } }
    private void OnEnable()
    {
        endPanel?.SetActive(false);
        // The pool is rebuilt with 20 letter objects under this transform each time the component
        // is enabled.
        poolLetters = new Pool<LetterScripts>(letterPrefab.gameObject, 20, transform);
        // Each Subscribe here is paired with an Unsubscribe in OnDisable, so a disabled manager
        // stops reacting to tile events.
        EventBus<LetterScriptAction>.Subscribe(OnLetterAction);
        EventBus<DropLetterEvent>.Subscribe(OnLetterDrop);
        EventBus<PickLetterEvent>.Subscribe(OnLetterPick);
        EventBus<HelpWord>.Subscribe(CleanLetter);
    }

    private void OnDisable()
    {
        EventBus<LetterScriptAction>.Unsubscribe(OnLetterAction);
        EventBus<DropLetterEvent>.Unsubscribe(OnLetterDrop);
        EventBus<PickLetterEvent>.Unsubscribe(OnLetterPick);
        EventBus<HelpWord>.Unsubscribe(CleanLetter);
        progressionPanel.gameObject.SetActive(false);
        bonusPanel.gameObject.SetActive(false);
        endPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes a picked tile from the zone named by its transform's tag and detaches it from that
    /// zone's hierarchy. A tag not listed only detaches it.
    /// </summary>
    void OnLetterPick(PickLetterEvent ple)
    {
        switch (ple.transform.tag)
        {
            case "Case":
                allCases.RemoveLetter(ple.ls);
                break;
            case "LetterZone":
                letters.RemoveLetter(ple.ls);
                break;
            case "DiscardZone":
                discard.RemoveLetter(ple.ls);
                break;
        }
        ple.ls.transform.parent = null;
    }

    /// <summary>
    /// Places a dropped tile according to the tag of the transform it landed on. "Insert" targets
    /// sit under a case, so their parent is what InsertLetter receives. A null target or an
    /// unlisted tag does nothing.
    /// </summary>
    void OnLetterDrop(DropLetterEvent dle)
    {
        if (dle.transform == null)
        {
            return;
        }
        switch (dle.transform.tag) 
        {
            case "Case":
                allCases.AddLetterAtCase(dle.ls, dle.transform);
                break;
            case "Insert":
                allCases.InsertLetter(dle.ls, dle.transform.parent);
                break;
            case "LetterZone":
                letters.AddLetter(dle.ls);
                break;
            case "DiscardZone":
                discard.AddLetter(dle.ls);
                break;
        }
    }

    /// <summary>
    /// Toggles a clicked tile. From the hand it goes to the cases, or to the discard when shift is
    /// held. From the cases or the discard it returns to the hand. A move out of the hand is
    /// skipped when the target zone has no room.
    /// </summary>
    void OnLetterAction(LetterScriptAction lsa)
    {
        if (letters.Contain(lsa.ls))
        {
            if (allCases.HaveEnoughSpace() && !lsa.shift)
            {
                letters.RemoveLetter(lsa.ls);
                allCases.AddLetter(lsa.ls, true);
            }
            if (lsa.shift && !discard.isFull)
            {
                letters.RemoveLetter(lsa.ls);
                discard.AddLetter(lsa.ls);
            }
        }
        else if(allCases.Contain(lsa.ls))
        {
            allCases.RemoveLetter(lsa.ls);
            letters.AddLetter(lsa.ls);
        }
        else if (discard.Contain(lsa.ls))
        {
            discard.RemoveLetter(lsa.ls);
            letters.AddLetter(lsa.ls);
        }
    }
    [ContextMenu("SaveGame")]
    public void SaveGame()
    {
        // Daily runs are not saved, so playing one leaves the previous save untouched.
        if(partyData.gameMode == PartyData.GameMode.DAILY)
        {
            return;
        }
        string saveString = SaveGameToString();
        // The same string goes to Steam uncompressed and to PlayerPrefs compressed; LoadGame tries
        // Steam first.
        gm.steam.SaveFile(STEAMSAVEKEY, saveString);
        PlayerPrefs.SetString(PLAYERPREFSAVEKEY, saveString.CompressString());
    }

    public string SaveGameToString()
    {
        // Each subsystem serialises itself to a string. The outer dictionary is written without
        // type information so it reads straight back into Dictionary<string, string>.
        Dictionary<string, string> sg = new Dictionary<string, string>();

        // Both the seed and the index are stored so MyRandom.Init can receive them together on
        // load.
        sg.Add(RANDOMSEEDKEY, MyRandom.GetSeed);
        sg.Add(RANDOMINDEXKEY, MyRandom.GetIndex.ToString());
        sg.Add(PARTYDATAKEY, partyData.SaveDataToString());
        sg.Add(LETTERBAGKEY, letterBag.SaveToString());
        sg.Add(LETTERSKEY, letters.SaveToString());
        sg.Add(CASESKEY, allCases.SaveToString());
        sg.Add(ACHIEVEMENTKEY, gm.achievementsManager.SaveToString());
        return Json.SerializeToString(sg, SerializationOptions.SuppressTypeInformation);
    }

    public void LoadGameFromString(string rawString)
    {
        Dictionary<string, string> sg = Json.Deserialize<Dictionary<string, string>>(rawString);
        // Load order is random state, then party data, then the NewGameEvent, then zones, bag and
        // achievements, and finally the saved bonuses. A missing key throws KeyNotFoundException,
        // and a non-numeric index throws FormatException.
        MyRandom.Init(sg[RANDOMSEEDKEY], int.Parse(sg[RANDOMINDEXKEY]));

        partyData.ClearBonus();
        partyData.LoadDataFromString(sg[PARTYDATAKEY]);

        //Fix missing player prefs
        partyData.AddDiscard(0);
        partyData.AddBoldBonus(0);
        partyData.AddItalicBonus(0);
        partyData.AddUnderlineBonus(0);
        partyData.AddLives(0);
        // Point and mult start from zero after a load, whatever the saved party data held.
        partyData.point = 0;
        partyData.mult = 0;
        partyData.letterToImprove = partyData.letterToImprove;
        partyData.specialLetterToAdd = partyData.specialLetterToAdd;

        // Fired after party data is loaded and before the zones are rebuilt from the save.
        EventBus<NewGameEvent>.Trigger(new NewGameEvent());
        bagPanel.SetActive(false);


        letters.LoadFromString(sg[LETTERSKEY]);
        // The discard zone is not stored in the save, so it always comes back empty.
        discard.Clear();
        allCases.Clear();
        // Tiles the current session left in trash are in the loaded hand or bag already.
        trash.Clear();
        allCases.LoadFromString(sg[CASESKEY]);

        fsm.SetTrigger("GameIsInit");

        bonuses.Clear();
        progressionPanel.Build();

        // A fresh LetterBag instance takes the saved contents, so the replaced session's bag is
        // not reused.
        letterBag = ScriptableObject.CreateInstance<LetterBag>();
        letterBag.LoadFromString(sg[LETTERBAGKEY]);

        gm.achievementsManager.LoadFromString(sg[ACHIEVEMENTKEY]);

        // Each restored bonus is announced on the bus exactly as AddBonus announces a newly added
        // one.
        foreach (BonusSO b in partyData.bonuses)
        {
            EventBus<AddBonusEvent>.Trigger(new AddBonusEvent(b));
            EventBus<AchEventAddBonus>.Trigger(new AchEventAddBonus(b));
        }

        CanInteract = true;
        canInteractOnLetter = true;

    }

    /// <summary>
    /// Falls back to the PlayerPrefs copy when the Steam file comes back as an empty string.
    /// </summary>
    [ContextMenu("LoadGame")]
    public void LoadGame()
    {
        string loadString = gm.steam.LoadFile(STEAMSAVEKEY);
        if(loadString == String.Empty)
        {
            loadString = PlayerPrefs.GetString(PLAYERPREFSAVEKEY, "").DecompressString();
        }

        LoadGameFromString(loadString);
    }

    /// <summary>
    /// Resets zones, trash and bonuses, then grants the round life and round discard bonuses. In
    /// daily mode it also adds a copy of the daily bonus. GameIsInit fires before the daily bonus
    /// is added.
    /// </summary>
    public void NewGame()
    {
        

        //Fix missing player prefs
        partyData.AddDiscard(0);
        partyData.AddBoldBonus(0);
        partyData.AddItalicBonus(0);
        partyData.AddUnderlineBonus(0);
        partyData.AddLives(0);
        partyData.AddScore(0);
        partyData.letterToImprove = partyData.letterToImprove;
        partyData.specialLetterToAdd = partyData.specialLetterToAdd;

        EventBus<NewGameEvent>.Trigger(new NewGameEvent());

        progressionPanel.Build(true);
        bagPanel.SetActive(false);

        // The bonus zone is cleared before the starting bonuses go in, so they are its only
        // entries.
        bonuses.Clear();
        AddBonus(partyData.roundLifeBonusSO);
        AddBonus(partyData.roundDiscardBonusSO);

        letters.Clear();
        discard.Clear();
        allCases.Clear();
        trash.Clear();

        infoPanel.SetActive(false);
        fsm.SetTrigger("GameIsInit");
        if (partyData.gameMode == PartyData.GameMode.DAILY)
        {
            // A copy, as ClearBonus destroys the run's bonuses.
            var dailyBonus = ScriptableObject.CreateInstance<BonusSO>();
            dailyBonus.Setup(gm.gameData.dailyBonus);
            AddBonus(dailyBonus);
        }

        escapeBtn.interactable = true;
    }
    /// <summary>
    /// Shuffles the bag, returns trashed tiles to it and clears the score. It then fills the hand
    /// up to partyData.letterCount. With triggerInit set, the fill fires "RoundIsInit" once every
    /// tile has arrived.
    /// </summary>
    public void StartRound()
    {
        SoundManager.Instance.UpdateEnergyState();
        CanInteract = true;
        canInteractOnLetter = true;
        if (bonusPanel != null)
        {
            bonusPanel.Hide();
        }
        letterBag.Shuffle();
        MoveTrashToBag();
        partyData.ClearScore();
        StartCoroutine(FillLetterZone(-1, true));
        escapeBtn.interactable = true;
    }

    /// <summary>
    /// A non-empty hint word sends all case tiles back through UndoAllLetters. The empty hint sent
    /// by OnClickValidate is ignored, so the submitted word stays in place.
    /// </summary>
    private void CleanLetter(HelpWord hw)
    {
        if (hw.word != string.Empty)
        {
            allCases.UndoAllLetters();
        }
    }
    /// <summary>
    /// Empties the discard zone one tile every 0.1 s, rightmost first. Ordinary tiles go to trash
    /// for the bag; special tiles are not kept. After a last 0.1 s pause it calls the callback.
    /// </summary>
    IEnumerator CleanDiscardZone(UnityAction callback)
    {
        LetterData ld = discard.RemoveRightLetter(true);
        while (ld != null)
        {
            yield return new WaitForSeconds(0.1f);
            if (!ld.IsSpecial)
            {
                trash.Add(ld);
            }
            ld = discard.RemoveRightLetter(true);
        }
        yield return new WaitForSeconds(0.1f);
        callback?.Invoke();
    }

    void MoveAllDiscardToLetter()
    {
        // Copies the list first because RemoveLetter changes discard.letterScript, and changing a
        // list while enumerating it throws.
        List<LetterScripts> tempL = new List<LetterScripts>();
        tempL.AddRange(discard.letterScript);
        foreach(LetterScripts l in tempL)
        {
            discard.RemoveLetter(l);
            letters.AddLetter(l);
        }
    }

    /// <summary>
    /// Appends each trashed tile to the bag in order, then empties trash. A null list is replaced
    /// with an empty one.
    /// </summary>
    void MoveTrashToBag()
    {
        if(trash == null)
        {
            trash = new List<LetterData>();
        }
        for(int i=0; i<trash.Count; i++)
        {
            letterBag.AddToBag(trash[i]);
        }
        trash.Clear();
    }

    /// <summary>
    /// Draws tiles into the hand one at a time, with an lTimer pause after each and a hold while
    /// the game is paused. A count of -1 means fill up to partyData.letterCount; for example, 8
    /// slots with 5 held draws 3. Each draw takes, in priority order, a queued joker, a queued
    /// exclamation, a random special tile, or a bag tile. Afterwards it reports improve and special
    /// counts, saves the game and clears isDiscarding.
    /// </summary>
    IEnumerator FillLetterZone(int letterToAdd = -1, bool triggerInit = false, string forbidden = "", bool playSound = true)
    {

        if (letterToAdd == -1)
        {
            letterToAdd =partyData.letterCount - letters.Count;
        }
        int special = 0;
        int improve = 0;
        bool tuto = false;

        if (playSound)
        {
            // The sound parameter takes the requested count before any wildcard override below.
            FMODUnity.RuntimeManager.StudioSystem.setParameterByName("TileArrives", letterToAdd);
            FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.tileArrives);
        }


        if(drawOnlyAWildCard > 0)
        {
            letterToAdd = drawOnlyAWildCard;
            partyData.jokerToAdd = drawOnlyAWildCard;
            drawOnlyAWildCard = 0;
        }
        for(int i=0; i<letterToAdd; i++) 
        {
            if (partyData.jokerToAdd > 0)
            {
                LetterData ld = letters.AddJoker();
                tuto |= LaunchLetterTutoEvent(ld);
                partyData.jokerToAdd--;
                special++;
            }
            else if (partyData.exclamationToAdd > 0)
            {
                LetterData ld = letters.AddExclamation();
                tuto |= LaunchLetterTutoEvent(ld);
                partyData.exclamationToAdd--;
                special++;
            }
            else if(partyData.specialLetterToAdd > 0)
            {
                LetterData ld;
                // An rI of 0 gives a joker, 1 an exclamation, and any other value a special
                // letter.
                int rI = MyRandom.Range(0, 5);
                if (rI == 0)
                {
                    ld = letters.AddJoker();
                }
                else if (rI == 1)
                {
                    ld = letters.AddExclamation();
                }
                else
                {
                    ld = letters.AddSpecialLetter();
                }

                partyData.specialLetterToAdd--;
                tuto |= LaunchLetterTutoEvent(ld);
                special++;
            }
            else
            {
                string allLetters = letters.GetAllLetters();
                // The bag draw receives the hand's current letters, the uniqueLetter rule, the
                // just-discarded letters as forbidden, and the better-letter flag.
                LetterData ld = letterBag.GetFromBag(allLetters, partyData.uniqueLetter, forbidden, partyData.getBetterLetter);
                letters.AddLetter(ld, false);
                List<BonusSO> bso = new List<BonusSO>();
                // ONDRAW bonuses add themselves to bso through the event. Each one then runs, with
                // a bTimer pause after it.
                EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONDRAW, ld, bso));
                foreach (BonusSO b in bso)
                {
                    b.DoAction();
                    yield return new WaitForSeconds(bTimer);
                }
                // Only tiles without a bonus are improved. A pending bold is used first; otherwise
                // the bonus is MyRandom.Range(1, 4) cast to LetterBonus.
                if (partyData.letterToImprove > 0 &&ld.letterBonus == LetterBonus.NONE)
                {
                    improve++;
                    if (partyData.boldLetterToAdd > 0)
                    {
                        ld.SetLetterBonus(LetterBonus.BOLD);
                        partyData.boldLetterToAdd--;
                    }
                    else
                    {
                        ld.SetLetterBonus((LetterBonus)MyRandom.Range(1, 4));
                    }
                    tuto |= LaunchLetterTutoEvent(ld);
                    partyData.letterToImprove--;
                }
            }
            yield return new WaitForSeconds(lTimer);
            yield return new WaitUntil(() => !gm.isPause);
        }
        EventBus<AchEventImprove>.Trigger(new AchEventImprove(improve));
        EventBus<AchEventSpecial>.Trigger(new AchEventSpecial(special));
        // The hand plus the cases' text is the letter pool used for the word check and the help
        // reset.
        string lettersAndCases = letters.GetAllLetters() + allCases.text;
        if (triggerInit)
        {
            fsm.SetTrigger("RoundIsInit");
        }

        // If no word can be built from that pool, a separate coroutine draws one more tile and
        // runs this same check again. This method goes on to save without waiting for it.
        if (wordDictionnary.GetBestWord(lettersAndCases) == "")
        {
            StartCoroutine(FillLetterZone(1));
        }
        if(partyData.isTuto)
        {
            gm.wordy.PlayTuto("WordyTutoSO01");
        }
        if (partyData.words.Count>0 && !tuto && partyData.isTuto)
        {
            gm.wordy.PlayTuto("WordyTutoSO04");
        }
        letter.Order();
        // The game is saved after every fill, including fills after a discard.
        SaveGame();
        EventBus<TwitchHelpReset>.Trigger(new TwitchHelpReset(lettersAndCases));
        isDiscarding = false;
    }

    /// <summary>
    /// Returns true and fires TutoLetterEvent only the first time each bonus kind is seen, and only
    /// when letter tutorials are on. It clears the matching first-flag so that kind never fires
    /// again. Plain tiles (NONE) always return false.
    /// </summary>
    bool LaunchLetterTutoEvent(LetterData letterData)
    {
        if (!partyData.difficulty.tutoletter)
        {
            return false;
        }
        switch (letterData.letterBonus)
        {
            case LetterData.LetterBonus.BOLD:
                if (!partyData.firstBold)
                {
                    return false;
                }
                partyData.firstBold = false;
                break;
            case LetterData.LetterBonus.ITALIC:
                if (!partyData.firstItalic)
                {
                    return false;
                }
                partyData.firstItalic = false;
                break;
            case LetterData.LetterBonus.UNDERLINE:
                if (!partyData.firstUnderline)
                {
                    return false;
                }
                partyData.firstUnderline = false;
                break;
            case LetterData.LetterBonus.SPECIALLETTER:
                if (!partyData.firstSpecial)
                {
                    return false;
                }
                partyData.firstSpecial = false;
                break;
            case LetterData.LetterBonus.SPECIALJOKER:
                if (!partyData.firstJoker)
                {
                    return false;
                }
                partyData.firstJoker = false;
                break;
            case LetterData.LetterBonus.SPECIALEXCLAMATION:
                if (!partyData.firstExclamation)
                {
                    return false;
                }
                partyData.firstExclamation = false;
                break;
            case LetterData.LetterBonus.NONE:
                return false;
        }
        EventBus<TutoLetterEvent>.Trigger(new TutoLetterEvent(letterData));
        return true;
    }
    /// <summary>
    /// Puts a tile straight into the hand and runs its ONDRAW bonuses as a bag draw would, but
    /// applies no improvement.
    /// </summary>
    public void AddNewLetter(LetterData ld)
    {
        letters.AddLetter(ld, false);
        List<BonusSO> bso = new List<BonusSO>();
        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONDRAW, ld, bso));
        StartCoroutine(DoBonusAction(bso));
    }

    /// <summary>
    /// Collects every tile the run owns from bag, hand, discard, trash and cases; nothing is
    /// deduplicated.
    /// </summary>
    public List<LetterData> GetAllLetters()
    {
        List<LetterData> ld = new List<LetterData>();
        ld.AddRange(letterBag.bag);
        ld.AddRange(letters.GetLetters());
        ld.AddRange(discard.GetLetters());
        ld.AddRange(trash);
        ld.AddRange(allCases.GetLetterData());
        return ld;
    }
    /// <summary>
    /// Refused when no discards remain or one is already running. The discarded letters become the
    /// forbidden string for the replacement draw. The flow is ONDISCARD bonuses, then tile-by-tile
    /// cleanup, then trash back to the bag, then a silent draw of the same count.
    /// </summary>
    public void Discard()
    {
        if (partyData.discard <= 0)
        {
            return;
        }
        if (isDiscarding)
        {
            return;
        }
        isDiscarding = true;
        List<LetterData> ld = discard.GetLetters();
        string forbidden = "";
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("TileReload", ld.Count - 1);
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.tileReload);
        foreach (LetterData l in ld) 
        {
            forbidden += l.GetLetter();
        }
        // This fires before the empty check, so it also reports an empty discard.
        EventBus<AchEventDiscard>.Trigger(new AchEventDiscard(ld));
        int discardLetterCount = ld.Count;

        // An empty discard zone costs no discard and releases the isDiscarding lock at once.
        if (discardLetterCount < 1)
        {
            isDiscarding = false;
            return;
        }

        // One discard is spent per action, however many tiles it holds.
        partyData.AddDiscard(-1);
        List<BonusSO> bso = new List<BonusSO>();
        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONDISCARD, ld, bso));
        StartCoroutine(DoBonusAction(bso,() =>
        {
            StartCoroutine(CleanDiscardZone(() =>
            {
                MoveTrashToBag();
                StartCoroutine(FillLetterZone(discardLetterCount, false, forbidden, false));
            }));
        }));

    }

    /// <summary>
    /// Text under two characters is rejected. Otherwise it is valid if it contains "?", matches the
    /// dictionary once "!" is removed, is a credits word, or equals one of the two fixed strings.
    /// For example, "ca!t" is checked as "cat".
    /// </summary>
    public bool IsWordValid(string text)
    {
        if (text.Length < 2)
        {
            return false;
        }
        return text.Contains("?") || wordDictionnary.Compare(text.Replace("!","")) || gm.credits.IsValid(text) || text == "wordatro!" || text == "wordatro";
    }
    public void OnClickValidate()
    {
        if (!CanInteract)
        {
            return;
        }
        if(!validateBtn.interactable)
        {
            return;
        }

        // Interaction is locked before validation starts; here it is unlocked again only when the
        // cases are empty.
        CanInteract = false;
        string text = allCases.text;
        
        if (text == "")
        {
            CanInteract = true;

            return;
        }
        EventBus<CleanPickedLetter>.Trigger(new CleanPickedLetter());
        // The empty hint is ignored by CleanLetter, so the tiles stay in the cases.
        EventBus<HelpWord>.Trigger(new HelpWord(""));
        // Credit status is read before validation so OnValidateWord knows whether to record it.
        bool credit = gm.credits.IsValid(text);
        aew.word = text;
        if (IsWordValid(text))
        {
            if(partyData.isTuto)
            {
                // In the tutorial, the word is processed only when the tutorial callback runs.
                gm.wordy.PlayTuto("WordyTutoSO02", ()=>OnValidateWord(text, credit));
                return;
            }
            OnValidateWord(text, credit);
        }
    }
    /// <summary>
    /// Returns discarded tiles to the hand and spends one life per word. It collects ONSUBMIT
    /// bonuses into bonusAction, which CalcScore plays later, then fires "ValidWord".
    /// </summary>
    void OnValidateWord(string text, bool credit)
    {
        MoveAllDiscardToLetter();
        partyData.AddLives(-1);
        activeword = text;
        bonusAction.Clear();
        if (credit)
        {
            gm.credits.AddCredit(text);
        }

        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONSUBMIT, activeword, bonusAction));
        fsm.SetTrigger("ValidWord");
        aew.letterDatas = allCases.GetLetterData();
    }

    public void OrderLetter()
    {
        letters.TriggerOrder();
    }

    [ContextMenu("HELP")]
    public void Help()
    {
        string allLetters = letters.GetAllLetters();
        Debug.LogError(wordDictionnary.GetTutoWord(allLetters));
        Debug.LogError(wordDictionnary.GetBestWord(allLetters));
        EventBus<HelpWord>.Trigger(new HelpWord(wordDictionnary.GetBestWord(allLetters)));
    }

    public void StartCalcScore()
    {
        StartCoroutine(CalcScore());
    }

    public void EndCalcWordScore()
    {
        partyData.CalcWordScore();
    }
    public void SetUpRound()
    {
        partyData.SetScore(0);
        EventBus<StringEvent>.Trigger(new StringEvent("ui_roundTarget", partyData.RoundTarget));

    }

    public void CompleteStep() 
    {
        progressionPanel.Show();
    }

    /// <summary>
    /// Disables escape, moves the case tiles to trash one by one, then fires "ScoringFinish".
    /// </summary>
    public void ClearZones()
    {
        escapeBtn.interactable = false;
        StartCoroutine(CleanWordZone(() =>
        {
            fsm.SetTrigger("ScoringFinish");
        }));
    }

    private IEnumerator CleanWordZone(UnityAction unityAction)
    {
        // Takes the rightmost tile each step with an lTimer pause; special tiles are not sent to
        // trash.
        LetterData ld = allCases.RemoveRightLetter();
        while (ld != null)
        {
            yield return new WaitForSeconds(lTimer);
            if (!ld.IsSpecial)
            {
                trash.Add(ld);
            }
            ld = allCases.RemoveRightLetter();
        }
        yield return new WaitForSeconds(lTimer);
        unityAction?.Invoke();
    }

    public void GameOver()
    {
        EventBus<GameOverEvent>.Trigger(new GameOverEvent());
        endPanel.SetActive(true);
        CanInteract = false;
    }

    /// <summary>
    /// Plays bonusAction in two passes. The first holds the cases' score entries plus
    /// ONREMAINLETTERSCORE and remaining-hand bonuses; the second holds ONFINAL bonuses. Each wait
    /// shrinks by 1%, for example 0.5 s, then 0.495 s, then 0.49005 s.
    /// </summary>
    IEnumerator CalcScore()
    {
        float timer = bTimer;
        allCases.SetScoreList(bonusAction);
        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONREMAINLETTERSCORE, bonusAction, letters));
        letters.ForAllLetterInHand(v => v.letterData.SetRemainLetterBonus(bonusAction));

        for (int i = 0; i < bonusAction.Count; i++)
        {
            bonusAction[i].DoAction();
            yield return new WaitUntil(() => !gm.isPause);
            yield return new WaitForSeconds(timer);
            timer *= 0.99f;
        }
        // Emptied so the ONFINAL trigger refills the list with only its own entries.
        bonusAction.Clear();

        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONFINAL, bonusAction, null, null, allCases.text));
        for (int i = 0; i < bonusAction.Count; i++)
        {
            bonusAction[i].DoAction();

            yield return new WaitUntil(() => !gm.isPause);
            yield return new WaitForSeconds(timer);
            timer *= 0.99f;
        }
        yield return new WaitForSeconds(1);
        yield return new WaitUntil(() => !gm.isPause);
        aew.points = (long)System.Math.Round(partyData.point);
        aew.mult = (long)System.Math.Round(partyData.mult);
        // Score rounds the exact product, not the rounded factors. For example, point 10.4 and
        // mult 2.6 give 27, while 10 × 3 would be 30.
        aew.score = (long)Math.Round(partyData.point * partyData.mult);
        EventBus<AchEventWord>.Trigger(aew);
        GameManager.instance.party.fsm.SetTrigger("Continue");
        gm.achievementsManager.SaveAchievement();
    }

    public void DoEndRoundBonuses()
    {
        List<BonusSO> bso = new List<BonusSO>();
        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONENDROUND, bso));
        StartCoroutine(DoBonusAction(bso));
    }

    /// <summary>
    /// Runs each bonus with a bTimer pause after it, then invokes the callback. An empty list calls
    /// back without waiting.
    /// </summary>
    private IEnumerator DoBonusAction(List<BonusSO> bso, UnityAction unityAction = null)
    {
        foreach (BonusSO b in bso)
        {
            b.DoAction();
            yield return new WaitForSeconds(bTimer);
        }
        unityAction?.Invoke();
    }

    public void ShowBonusPanel()
    {
        bonusPanel.Show();
    }

    public void HideBonusPanel()
    {
        bonusPanel.Hide();
    }

    /// <summary>
    /// Records and announces the bonus, then runs its ONPICK action through its own OnTrigger
    /// before subscribing it. That order means only this bonus answers its own pick, and later
    /// trigger events reach it through the bus.
    /// </summary>
    public void AddBonus(BonusSO bonusSO, UnityAction callback = null)
    {
        partyData.AddBonus(bonusSO);
        EventBus<AddBonusEvent>.Trigger(new AddBonusEvent(bonusSO));
        EventBus<AchEventAddBonus>.Trigger(new AchEventAddBonus(bonusSO));
        List<BonusSO> bso = new List<BonusSO>();
        bonusSO.OnTrigger(new TriggerBonusEvent(BonusSO.Trigger.ONPICK, bso));
        EventBus<TriggerBonusEvent>.Subscribe(bonusSO.OnTrigger);
        StartCoroutine(DoBonusAction(bso, callback));
    }
}
