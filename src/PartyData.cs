/*
 * Holds the state of one run of a word game as a ScriptableObject: lives, discards, round, score,
 * the point and multiplier that make one word's score, bonus counters and the list of submitted
 * words. Most property setters and Add/Set methods write a field and then publish the new value on
 * EventBus<StringEvent> under a "ui_..." key, and several also drive gm.party.fsm through the
 * Lives integer, the RoundEnd bool and the Victory/Continue triggers. InitParty resets the run
 * from GameData and the chosen difficulty. Word scoring flows from point and mult into
 * CalcWordScore, which tweens wordScore and then calls AddScore and AddWord. SaveDataToString and
 * LoadDataFromString turn the run into a JSON dictionary of strings and back, so a field that must
 * survive a save needs a key in both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using GameDevWare.Serialization;
using UnityEngine.Events;

/// <summary>
/// Most fields below are overwritten by InitParty or LoadDataFromString when a run starts, so these
/// inspector defaults only hold until one of them runs.
/// </summary>
[CreateAssetMenu(fileName = "PartyData", menuName = "PartyData", order = 0)]
public class PartyData : ScriptableObject
{
    public int lives = 5;
    public int caseCount = 6;
    public int letterCount = 8;

    /// <summary>
    /// Slot indices that AddSpecialLetterBonusIndex, AddLetterToImproveIndex and AddLifeBonusIndex
    /// keep clamped to 0..9.
    /// </summary>
    public int specialLetterIndex = 7;
    public int improveLetterIndex = 5;
    public int lifeBonusIndex = 9;

    /// <summary>
    /// InitParty resets bold, italic and underline to 1, 3 and 150, but specialLetterBonus keeps
    /// its value and only changes through a save load.
    /// </summary>
    public int boldBonus = 1;
    public int italicBonus = 2;
    public int underlineBonus = 150;
    public int specialLetterBonus = 5;

    public enum GameMode {
        CLASSIC,
        DAILY
    }

    /// <summary>
    /// LoadDataFromString writes this backing field directly, so a load does not publish through
    /// the setter; that method sends ui_rounds itself at the end.
    /// </summary>
    private int _rounds;
    public int rounds
    {
        get => _rounds;
        set
        {
            _rounds = value;
            EventBus<StringEvent>.Trigger(new StringEvent("ui_rounds", _rounds));
        }
    }

    public int discard;

    /// <summary>
    /// Together these give each round's target through GetTargetFromRound; ReduceDifficulty lowers
    /// baseDifficulty during a run.
    /// </summary>
    public int baseDifficulty = 60;
    public float baseDifficultyMult = 1.9f;

    /// <summary>
    /// The running point, multiplier and shown word score are kept as serialized private fields so
    /// they show in the inspector, while game code goes through the properties below that publish
    /// to the UI.
    /// </summary>
    [SerializeField] 
    private double _point;
    [SerializeField] 
    private double _mult;
    [SerializeField] 
    private long _wordScore;

    /// <summary>
    /// Plain field; SetScore and AddScore are the paths that also update the fsm RoundEnd flag and
    /// the score and completion UI.
    /// </summary>
    public long score;

    public int RoundTarget => 
        GetTargetFromRound(_rounds);

    public int GetTargetFromRound(int round)
    {
        // The power is rounded to a whole number before it scales baseDifficulty, so targets grow
        // in whole multiples of it: with 60 and 1.9, round 1 gives 1.9^0 = 1 so 60, round 2 gives
        // 1.9 rounded to 2 so 120, round 3 gives 3.61 rounded to 4 so 240, and round 4 gives 6.859
        // rounded to 7 so 420.
        return Mathf.FloorToInt(baseDifficulty * Mathf.RoundToInt(Mathf.Pow(baseDifficultyMult, round - 1)));
    } 
    
    public double point{
        get => _point;
        set
        {
            _point = value;
            // The UI gets the value rounded to the nearest whole number, while the stored point
            // stays a double.
            EventBus<StringEvent>.Trigger(new StringEvent("ui_point", (long)Math.Round(_point)));
            // Shakes when this word alone, point times mult, would reach the round target,
            // regardless of the score already banked this round.
            if (_point * _mult >= RoundTarget)
            {
                EventBus<ShakeEvent>.Trigger(new ShakeEvent());
            }
        }
    }

    public double mult
    {
        get => _mult;
        set
        {
            _mult = value;
            // Same check as in the point setter, so raising either factor past the target triggers
            // the shake.
            if (_point * _mult >= RoundTarget)
            {
                EventBus<ShakeEvent>.Trigger(new ShakeEvent());
            }
            EventBus<StringEvent>.Trigger(new StringEvent("ui_mult", (long)Math.Round(_mult)));
        }
    } 
    
    public long wordScore
    {
        get => _wordScore;
        set
        {
            _wordScore = value;
            EventBus<StringEvent>.Trigger(new StringEvent("ui_wordScore", _wordScore));
        }
    }
    
    /// <summary>
    /// Pending counts of letters to add; InitParty resets jokerToAdd and exclamationToAdd to 0, and
    /// none of these five are written to the save string.
    /// </summary>
    public int boldLetterToAdd;
    public int italicLetterToAdd;
    public int underlineLetterToAdd;
    public int jokerToAdd;
    public int exclamationToAdd;

    /// <summary>
    /// Starts from gameData.freeBonusesReroll in InitParty and is saved under FREEBONUSREROLLKEY.
    /// </summary>
    public int freeBonusReroll;
    
    [SerializeField] 
    private int _specialLetterToAdd;
    public int specialLetterToAdd
    {
        get => _specialLetterToAdd;
        set
        {
            _specialLetterToAdd = value;
            EventBus<StringEvent>.Trigger(new StringEvent("ui_specialLetter", _specialLetterToAdd));
        }
    }
    
    [SerializeField] 
    private int _letterToImprove;
    public int letterToImprove
    {
        get => _letterToImprove;
        set
        {
            _letterToImprove = value;
            EventBus<StringEvent>.Trigger(new StringEvent("ui_letterToImprove", _letterToImprove));
        }
    }

    /// <summary>
    /// Both reset to false by InitParty and carried through the save string.
    /// </summary>
    public bool uniqueLetter;
    public bool getBetterLetter;
    
    /// <summary>
    /// All six start true in each new run from InitParty and are saved and restored individually.
    /// </summary>
    public bool firstBold = true;
    public bool firstItalic = true;
    public bool firstUnderline = true;
    public bool firstJoker = true;
    public bool firstExclamation = true;
    public bool firstSpecial = true;
    
    /// <summary>
    /// InitParty points this at gameData.Difficulty, while LoadDataFromString builds a fresh
    /// DifficultiesSO from its saved string.
    /// </summary>
    public DifficultiesSO difficulty;
    
    /// <summary>
    /// These five are created at runtime by InitParty or LoadDataFromString and are kept apart from
    /// the bonuses list.
    /// </summary>
    public BonusSO improveLetterBonusSO;
    public BonusSO specialLetterBonusSO;
    public BonusSO lifeBonusSO;
    public BonusSO roundLifeBonusSO;
    public BonusSO roundDiscardBonusSO;

    /// <summary>
    /// Every scored word of the run, appended by AddWord and searched by WordAlreadySubmit and the
    /// ordering helpers.
    /// </summary>
    public List<WordAndPoint> words = new List<WordAndPoint>();
    /// <summary>
    /// Records only a bonus name and the round it was taken in; AddBonus leaves ONENDROUND bonuses
    /// out of it.
    /// </summary>
    public List<BonusRound> bonusesRound = new List<BonusRound>();

    /// <summary>
    /// Live bonus instances; ClearBonus unsubscribes and destroys them, and LoadBonusesFromString
    /// rebuilds and subscribes them.
    /// </summary>
    public List<BonusSO> bonuses = new List<BonusSO>();

    public bool firstLaunch = true;
    public bool isTuto;

    /// <summary>
    /// While true, AddScore never sets the fsm RoundEnd flag, so reaching the target does not end
    /// the round.
    /// </summary>
    public bool endless;
    public bool allowEndless = true;
    
    public GameMode gameMode;
    public string seed = "";

    /// <summary>
    /// Looked up on every access, so it always reflects the current GameManager.instance.
    /// </summary>
    private GameManager gm => GameManager.instance;
    /// <summary>
    /// Resets the run: it loads the word list and letter bag for the language in the options,
    /// copies starting values from difficulty and gameData, publishes round, target and score,
    /// empties words and bonuses, and rebuilds the five built-in bonuses. gameMode, seed and
    /// specialLetterBonus are not touched here.
    /// </summary>
    public void InitParty(GameData gameData)
    {
        // The same options.gameLanguage index is written to the save under WORDDICTIONNARYKEY and
        // used again on load.
        var lang = gameData.languageDB.languages[gm.options.gameLanguage];
        
        gm.party.wordDictionnary = lang.dictionnary;
        gm.party.wordDictionnary.CreateList();
            
        gm.party.letterBag = lang.letterBag;
        gm.party.letterBag.GenerateBag();
        
        // Must be assigned before the following lines read startEnergy, startReroll and the score
        // settings from it.
        difficulty = gameData.Difficulty;
        
        // Written directly, so unlike AddLives and SetLives this neither sets the fsm Lives
        // integer nor sends ui_lives.
        lives = difficulty.startEnergy;
        discard = difficulty.startReroll;

        caseCount = gameData.caseCountDefault;
        letterCount = gameData.letterCountDefault;
        
        baseDifficulty = difficulty.baseScoreTarget;
        baseDifficultyMult = difficulty.baseScoreMult;
        
        specialLetterIndex = gameData.specialLetterIndex;
        // Goes through the setter, so the UI receives ui_specialLetter with 0; the same holds for
        // letterToImprove below.
        specialLetterToAdd = 0;
        
        improveLetterIndex = gameData.letterBonusIndex;
        letterToImprove = 0;
        
        lifeBonusIndex = gameData.lifeBonusIndex;
        
        freeBonusReroll = gameData.freeBonusesReroll;
        jokerToAdd = 0;
        exclamationToAdd = 0;
        
        boldBonus = 1;
        italicBonus = 3;
        underlineBonus = 150;

        uniqueLetter = false;
        getBetterLetter = false;
        
        firstBold = true;
        firstItalic = true;
        firstUnderline = true;
        firstJoker = true;
        firstExclamation = true;
        firstSpecial = true;

        endless = false;
        allowEndless = difficulty.allowEndless;
        
        // Must follow the baseDifficulty assignments, because RoundTarget reads them and _rounds;
        // at round 1 the target equals baseDifficulty.
        rounds = 1;
        
        EventBus<StringEvent>.Trigger(new StringEvent("ui_rounds", rounds));
        EventBus<StringEvent>.Trigger(new StringEvent("ui_roundTarget", RoundTarget));

        score = 0;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_score", score));
        EventBus<StringEvent>.Trigger(new StringEvent("ui_completion", 0L));
        
        words.Clear();
        
        // ClearBonus unsubscribes and destroys the previous run's bonus instances before the list
        // is emptied.
        ClearBonus();
        bonusesRound.Clear();
        
        // The three ONACTIVATION bonuses take their values from gameData, and the "{0}" in each
        // shortDesc is a format slot for the value.
        improveLetterBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        improveLetterBonusSO.bonus = BonusSO.Bonus.IMPROVELETTER;
        improveLetterBonusSO.value = gameData.letterBonus;
        improveLetterBonusSO.shortDesc = "+{0}<sprite=4>";
        improveLetterBonusSO.trigger = BonusSO.Trigger.ONACTIVATION;
        improveLetterBonusSO.miniSprite = gm.gameData.improvedSprite;
        
        specialLetterBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        specialLetterBonusSO.bonus = BonusSO.Bonus.SPECIALLETTER;
        specialLetterBonusSO.value = gameData.specialLetter;
        specialLetterBonusSO.shortDesc = "+{0}<sprite=5>";
        specialLetterBonusSO.trigger = BonusSO.Trigger.ONACTIVATION;
        specialLetterBonusSO.miniSprite = gm.gameData.specialSprite;
        
        lifeBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        lifeBonusSO.bonus = BonusSO.Bonus.ADDCASEENERGY;
        lifeBonusSO.value = gameData.lifeBonus;
        lifeBonusSO.shortDesc = "+{0}<sprite=2>";
        lifeBonusSO.trigger = BonusSO.Trigger.ONACTIVATION;
        lifeBonusSO.miniSprite = gm.gameData.energySprite;
        
        // The two ONENDROUND bonuses take energy and rerolls per round from difficulty, have no
        // OnBonusActivate listener and are marked invisible.
        roundLifeBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        roundLifeBonusSO.bonus = BonusSO.Bonus.ADDLIFE;
        roundLifeBonusSO.value = difficulty.energyPerRound;
        roundLifeBonusSO.shortDesc = "+{0}<sprite=2>";
        roundLifeBonusSO.trigger = BonusSO.Trigger.ONENDROUND;
        roundLifeBonusSO.OnBonusActivate = null;
        roundLifeBonusSO.invisible = true;
        
        roundDiscardBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        roundDiscardBonusSO.bonus = BonusSO.Bonus.ADDDISCARD;
        roundDiscardBonusSO.value = difficulty.rerollPerRound;
        roundDiscardBonusSO.shortDesc = "+{0}<sprite=3>";
        roundDiscardBonusSO.trigger = BonusSO.Trigger.ONENDROUND;
        roundDiscardBonusSO.OnBonusActivate = null;
        roundDiscardBonusSO.invisible = true;

        firstLaunch = false;
        isTuto = difficulty.launchTuto;
    }
    
    public void ClearBonus()
    {
        // Walks from the end, skips null slots, and unsubscribes OnTrigger before Destroy so the
        // bus stops calling the handler of a destroyed object; the Clear afterwards also drops the
        // null slots.
        for (int i = bonuses.Count - 1; i >= 0; i--)
        {
            if (bonuses[i] == null) continue;
            EventBus<TriggerBonusEvent>.Unsubscribe(bonuses[i].OnTrigger);
            Destroy(bonuses[i]);
        }
        bonuses.Clear();
    }

    /// <summary>
    /// Adds with no bounds check, then mirrors the total into the fsm Lives integer,
    /// SoundManager.soundLives and the UI; SetLives updates the fsm and UI but not SoundManager.
    /// </summary>
    public void AddLives(int livesToAdd)
    {
        lives += livesToAdd;
        gm.party.fsm.SetInteger("Lives", lives);
        SoundManager.Instance.soundLives = lives;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_lives", lives));
    }

    public void SetLives(int livesToSet)
    {
        lives = livesToSet;
        gm.party.fsm.SetInteger("Lives", lives);
        EventBus<StringEvent>.Trigger(new StringEvent("ui_lives", lives));
    }
    
    /// <summary>
    /// No clamp, so a negative argument can take discard below zero.
    /// </summary>
    public void AddDiscard(int discardToAdd)
    {
        discard += discardToAdd;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_discard", discard));
    }

    public void SetDiscard(int discardToSet)
    {
        discard = discardToSet;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_discard", discard));
    }

    public void AddSpecialLetterBonusIndex(int indexToAdd)
    {
        specialLetterIndex += indexToAdd;
        // Keeps the index in 0..9: 7 plus 5 gives 12, clamped to 9, and 2 minus 4 gives -2,
        // clamped to 0.
        specialLetterIndex = Mathf.Clamp(specialLetterIndex, 0, 9);
        EventBus<StringEvent>.Trigger(new StringEvent("ui_specialletterindex", specialLetterIndex));
    }
    
    public void AddLetterToImproveIndex(int letterIndexToAdd)
    {
        improveLetterIndex += letterIndexToAdd;
        improveLetterIndex = Mathf.Clamp(improveLetterIndex, 0, 9);
        EventBus<StringEvent>.Trigger(new StringEvent("ui_letterbonusindex", improveLetterIndex));
    }

    public void AddLifeBonusIndex(int lifeBonusIndexToAdd)
    {
        lifeBonusIndex += lifeBonusIndexToAdd;
        lifeBonusIndex = Mathf.Clamp(lifeBonusIndex, 0, 9);
        EventBus<StringEvent>.Trigger(new StringEvent("ui_lifebonusindex", lifeBonusIndex));
    }
    
    /// <summary>
    /// These three add without bounds and publish the new total for their style.
    /// </summary>
    public void AddBoldBonus(int boldValueToAdd)
    {
        boldBonus += boldValueToAdd;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_boldbonus", boldBonus));
    }
    
    public void AddItalicBonus(int italicValueToAdd)
    {
        italicBonus += italicValueToAdd;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_italicbonus", italicBonus));
    }
    
    public void AddUnderlineBonus(int underlineValueToAdd)
    {
        underlineBonus += underlineValueToAdd;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_underlinebonus", underlineBonus));
    }

    public void ReduceDifficulty(int value)
    {
        // Because the target is baseDifficulty times the rounded power, this lowers every round's
        // target: cutting 60 to 50 at round 3 gives 200 instead of 240.
        baseDifficulty -= value;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_roundTarget", RoundTarget));
    }

    [ContextMenu("Next Round")]
    public void NextRound()
    {
        // The setter publishes ui_rounds; with numberOfRound at 8, moving from round 8 to 9 fires
        // Victory, any earlier step fires Continue.
        rounds += 1;

        if (rounds > difficulty.numberOfRound)
        {
            gm.party.fsm.SetTrigger("Victory");
        }
        else
        {
            gm.party.fsm.SetTrigger("Continue");
        }
    }

    public void SetScore(int newScore)
    {
        score = newScore;

        // Unlike AddScore, this sets RoundEnd from the target alone, even in endless mode.
        gm.party.fsm.SetBool("RoundEnd", score >= RoundTarget);
        
        EventBus<StringEvent>.Trigger(new StringEvent("ui_score", score));
        
        // Completion is a floored percentage that can pass 100: a score of 90 against 120 sends
        // 75, and 150 against 120 sends 125.
        var progress = (float)score / RoundTarget;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_completion", Mathf.FloorToInt(progress * 100)));
    }
    
    public void AddScore(long scoreToAdd)
    {
        score += scoreToAdd;

        // Endless mode keeps RoundEnd false however high the score climbs.
        gm.party.fsm.SetBool("RoundEnd", score >= RoundTarget && !endless);
        
        EventBus<StringEvent>.Trigger(new StringEvent("ui_score", score));
        
        var progress = (float)score / RoundTarget;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_completion", Mathf.FloorToInt(progress * 100)));
    }

    public void ClearScore()
    {
        // Each assignment goes through its setter, so the point, mult and word score UI all show
        // zero afterwards.
        point = 0;
        mult = 0;
        wordScore = 0;
    }

    public void CalcWordScore()
    {
        // Tweens the shown word score over half a second toward floor(point times mult), read when
        // the call starts, so point 12.5 and mult 3 end on 37; every step goes through the
        // wordScore setter and updates the UI.
        DOTween.To(() => wordScore,
            x => wordScore = x,
            (long)Math.Floor(_point * _mult),
            .5f).OnComplete(() =>
        {
            // On completion wordScore holds the final value, which is banked into the score,
            // stored with the active word and current round, and then announced as a total
            // ScoreEvent.
            gm.party.fsm.SetTrigger("Continue");
            AddScore(wordScore);
            AddWord(gm.party.activeword, wordScore, rounds);
            EventBus<ScoreEvent>.Trigger(new ScoreEvent("total", 0f, null));
        });
    }

    public void AddWord(string word, long points, int round)
    {
        // Duplicates are not rejected here; WordAlreadySubmit is the separate check.
        words.Add(new WordAndPoint(word, points, round));
    }

    public bool WordAlreadySubmit(string word)
    {
        foreach (var p in words)
        {
            // String == compares ordinally and with case, so only an exact match counts as already
            // submitted.
            if (p.word == word) return true;
        }

        return false;
    }
    
    public void AddBonus(BonusSO bonusSO)
    {
        // Does not subscribe the bonus to TriggerBonusEvent; non-ONENDROUND bonuses are also
        // recorded with the current round.
        bonuses.Add(bonusSO);
        if (bonusSO.trigger != BonusSO.Trigger.ONENDROUND)
            bonusesRound.Add(new BonusRound(bonusSO, _rounds));
    }
    
    public List<WordAndPoint> GetOrderedListBySize()
    {
        // OrderByDescending is a stable sort, so words of equal length keep their submission
        // order; the result is a new list and words is left as is.
        return words.OrderByDescending(v => v.word.Length).ToList();


    }
    public List<WordAndPoint> GetOrderedListByPoints()
    {
        // Same stable ordering by points, highest first.
        return words.OrderByDescending(v => v.points).ToList();
    }


    public WordAndPoint GetHighest()
    {
        // An empty or null list yields a new placeholder record with zero points and round 0.
        if (words == null || words.Count == 0)
        {
            return new WordAndPoint("",0,0);
        }
        
        var maxIndex = -1;
        var maxPoints = (long)-1;
        for (var i = 0; i < words.Count; i++)
        {
            // The first entry is always taken, then only strictly higher points replace it, so
            // ties keep the earliest word: points 10, 30, 30 return index 1.
            if (maxIndex == -1 || words[i].points > maxPoints)
            {
                maxIndex = i;
                maxPoints = words[i].points;
            }
        }

        return words[maxIndex];
    }

    /// <summary>
    /// Each key names one entry in the save dictionary; LoadDataFromString indexes every one
    /// directly, so changing a key's text makes older saves throw KeyNotFoundException on load.
    /// </summary>
    public const string ENERGYKEY = "ENERGY";
    public const string LETTERCOUNTKEY = "LETTERCOUNT";
    public const string ROUNDSKEY = "ROUNDS";
    public const string SCOREKEY = "SCORE";
    public const string REROLLKEY = "REROLL";
    public const string IMPROVEINDEXKEY = "IMPROVEINDEX";
    public const string SPECIALINDEXKEY = "SPECIALINDEX";
    public const string ENERGYINDEXKEY = "ENERGYINDEX";
    public const string BOLDKEY = "BOLD";
    public const string ITALICKEY = "ITALIC";
    public const string UNDERLINEKEY = "UNDERLINE";
    public const string SPECIALKEY = "SPECIAL";
    public const string FREEBONUSREROLLKEY = "FREEBONUSREROLL";
    public const string UNIQUEKEY = "UNIQUE";
    public const string BETTERLETTERKEY = "BETTERLETTER";
    public const string FIRSTBOLDKEY = "FIRSTBOLD";
    public const string FIRSTITALICKEY = "FIRSTITALIC";
    public const string FIRSTUNDERLINEKEY = "FIRSTUNDERLINE";
    public const string FIRSTJOKERKEY = "FIRSTJOKER";
    public const string FIRSTEXCLAMATIONKEY = "FIRSTEXCLAMATION";
    public const string FIRSTSPECIALKEY = "FIRSTSPECIAL";
    public const string DIFFICULTYSOKEY = "DIFFICULTYSO";
    public const string DIFFICULTYKEY = "DIFFICULTY";
    public const string DIFFICULTYMULTKEY = "DIFFICULTYMULT";
    public const string WORDSKEY = "WORDS";
    public const string BONUSESROUNDKEY = "BONUSESROUND";
    public const string BONUSESKEY = "BONUSES";
    public const string IMPROVELETTERBONUSKEY = "IMPROVELETTERBONUS";
    public const string SPECIALLETTERBONUSKEY = "SPECIALLETTERBONUS";
    public const string ENERGYBONUSKEY = "ENERGYBONUS";
    public const string ROUNDENERGYKEY = "ROUNDENERGY";
    public const string ROUNDREROLLKEY = "ROUNDREROLL";
    public const string FIRSTLAUNCHKEY = "FIRSTLAUNCH";
    public const string ISTUTOKEY = "ISTUTO";
    public const string ENDLESSKEY = "ENDLESS";
    public const string ALLOWENDLESSKEY = "ALLOWENDLESS";
    public const string GAMEMODEKEY = "GAMEMODE";
    public const string SEEDKEY = "SEED";
    public const string WORDDICTIONNARYKEY = "WORDDICTIONNARY";
    
    [ContextMenu("SaveToString")]
    public string SaveDataToString()
    {
        // Every value becomes a string; nested objects use their own SaveToString and lists use
        // Json.SerializeToString, so some entries are JSON text inside the outer JSON.
        var myDic = new Dictionary<string, string>();
        
        myDic.Add(ENERGYKEY, lives.ToString());
        myDic.Add(LETTERCOUNTKEY, letterCount.ToString());
        myDic.Add(ROUNDSKEY, rounds.ToString());
        
        myDic.Add(SCOREKEY, score.ToString());
        myDic.Add(REROLLKEY, discard.ToString());
        
        myDic.Add(IMPROVEINDEXKEY, improveLetterIndex.ToString());
        myDic.Add(SPECIALINDEXKEY, specialLetterIndex.ToString());
        myDic.Add(ENERGYINDEXKEY, lifeBonusIndex.ToString());
            
        myDic.Add(BOLDKEY, boldBonus.ToString());
        myDic.Add(ITALICKEY, italicBonus.ToString());
        myDic.Add(UNDERLINEKEY, underlineBonus.ToString());
        myDic.Add(SPECIALKEY, specialLetterBonus.ToString());
        
        myDic.Add(FREEBONUSREROLLKEY, freeBonusReroll.ToString());

        // bool.ToString writes "True" or "False", which bool.Parse reads back in
        // LoadDataFromString.
        myDic.Add(UNIQUEKEY, uniqueLetter.ToString());
        myDic.Add(BETTERLETTERKEY, getBetterLetter.ToString());

        myDic.Add(FIRSTBOLDKEY, firstBold.ToString());
        myDic.Add(FIRSTITALICKEY, firstItalic.ToString());
        myDic.Add(FIRSTUNDERLINEKEY, firstUnderline.ToString());
        myDic.Add(FIRSTJOKERKEY, firstJoker.ToString());
        myDic.Add(FIRSTEXCLAMATIONKEY, firstExclamation.ToString());
        myDic.Add(FIRSTSPECIALKEY, firstSpecial.ToString());
        
        myDic.Add(DIFFICULTYSOKEY, difficulty.SaveToString());
        myDic.Add(DIFFICULTYKEY, baseDifficulty.ToString());
        myDic.Add(DIFFICULTYMULTKEY, baseDifficultyMult.ToString());

        myDic.Add(WORDSKEY, Json.SerializeToString(words));
        myDic.Add(BONUSESROUNDKEY, Json.SerializeToString(bonusesRound));
        myDic.Add(BONUSESKEY, SaveBonusesToString());
        myDic.Add(IMPROVELETTERBONUSKEY, improveLetterBonusSO.SaveToString());
        myDic.Add(SPECIALLETTERBONUSKEY, specialLetterBonusSO.SaveToString());
        myDic.Add(ENERGYBONUSKEY, lifeBonusSO.SaveToString());
        myDic.Add(ROUNDENERGYKEY, roundLifeBonusSO.SaveToString());
        myDic.Add(ROUNDREROLLKEY, roundDiscardBonusSO.SaveToString());

        myDic.Add(FIRSTLAUNCHKEY, firstLaunch.ToString());
        myDic.Add(ISTUTOKEY, isTuto.ToString());

        myDic.Add(ENDLESSKEY, endless.ToString());
        myDic.Add(ALLOWENDLESSKEY, allowEndless.ToString());
        
        // Stored as the enum's number, for example DAILY becomes "1", which Enum.Parse turns back
        // into DAILY.
        myDic.Add(GAMEMODEKEY, ((int) gameMode).ToString());
        myDic.Add(SEEDKEY, seed);
        
        // Only the language index is stored; the dictionary itself is rebuilt from languageDB on
        // load.
        myDic.Add(WORDDICTIONNARYKEY, gm.options.gameLanguage.ToString());
        
        return Json.SerializeToString(myDic);
    }
    
    /// <summary>
    /// Input for the editor context menu loader below, which passes it to LoadDataFromString.
    /// </summary>
    [SerializeField]
    private string fakeData;
    
    [ContextMenu("Load from String")]
    void LoadDataFromString()
    {
        LoadDataFromString(fakeData);
    }

    /// <summary>
    /// Every key must be present and parse, or the call throws partway with some fields already
    /// overwritten. Fields are assigned directly without their setters, so UI events go out only at
    /// the end for rounds, target, score, completion, lives and discard, and the fsm Lives integer
    /// is not set here.
    /// </summary>
    public void LoadDataFromString(string load)
    {
        var loadedDico = Json.Deserialize<Dictionary<string, string>>(load);
        
        lives = int.Parse(loadedDico[ENERGYKEY]);
        letterCount = int.Parse(loadedDico[LETTERCOUNTKEY]);
        _rounds = int.Parse(loadedDico[ROUNDSKEY]);
        
        score = long.Parse(loadedDico[SCOREKEY]);
        discard = int.Parse(loadedDico[REROLLKEY]);
        
        improveLetterIndex = int.Parse(loadedDico[IMPROVEINDEXKEY]);
        specialLetterIndex = int.Parse(loadedDico[SPECIALINDEXKEY]);
        lifeBonusIndex = int.Parse(loadedDico[ENERGYINDEXKEY]);
        
        boldBonus = int.Parse(loadedDico[BOLDKEY]);
        italicBonus = int.Parse(loadedDico[ITALICKEY]);
        underlineBonus = int.Parse(loadedDico[UNDERLINEKEY]);
        specialLetterBonus = int.Parse(loadedDico[SPECIALKEY]);

        freeBonusReroll = int.Parse(loadedDico[FREEBONUSREROLLKEY]);

        uniqueLetter = bool.Parse(loadedDico[UNIQUEKEY]);
        getBetterLetter = bool.Parse(loadedDico[BETTERLETTERKEY]);

        firstBold = bool.Parse(loadedDico[FIRSTBOLDKEY]);
        firstItalic =  bool.Parse(loadedDico[FIRSTITALICKEY]);
        firstUnderline = bool.Parse(loadedDico[FIRSTUNDERLINEKEY]);
        firstJoker = bool.Parse(loadedDico[FIRSTJOKERKEY]);
        firstExclamation = bool.Parse(loadedDico[FIRSTEXCLAMATIONKEY]);
        firstSpecial = bool.Parse(loadedDico[FIRSTSPECIALKEY]);
        
        difficulty = ScriptableObject.CreateInstance<DifficultiesSO>();
        difficulty.LoadFromString(loadedDico[DIFFICULTYSOKEY]);
        
        // Restored separately from the difficulty object, so a target lowered by ReduceDifficulty
        // is kept across a save.
        baseDifficulty = int.Parse(loadedDico[DIFFICULTYKEY]);
        baseDifficultyMult = float.Parse(loadedDico[DIFFICULTYMULTKEY]);
        
        // Both lists are replaced with new instances from the JSON rather than filled in place.
        words = Json.Deserialize<List<WordAndPoint>>(loadedDico[WORDSKEY]);
        bonusesRound = Json.Deserialize<List<BonusRound>>(loadedDico[BONUSESROUNDKEY]);

        // Rebuilds the bonuses list and subscribes each new instance to TriggerBonusEvent.
        LoadBonusesFromString(loadedDico[BONUSESKEY]);

        improveLetterBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        improveLetterBonusSO.LoadFromString(loadedDico[IMPROVELETTERBONUSKEY]);
        
        specialLetterBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        specialLetterBonusSO.LoadFromString(loadedDico[SPECIALLETTERBONUSKEY]);
        
        lifeBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        lifeBonusSO.LoadFromString(loadedDico[ENERGYBONUSKEY]);
        
        roundLifeBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        roundLifeBonusSO.LoadFromString(loadedDico[ROUNDENERGYKEY]);
        
        roundDiscardBonusSO = ScriptableObject.CreateInstance<BonusSO>();
        roundDiscardBonusSO.LoadFromString(loadedDico[ROUNDREROLLKEY]);

        firstLaunch = bool.Parse(loadedDico[FIRSTLAUNCHKEY]);
        isTuto = bool.Parse(loadedDico[ISTUTOKEY]);

        endless = bool.Parse(loadedDico[ENDLESSKEY]);
        allowEndless = bool.Parse(loadedDico[ALLOWENDLESSKEY]);
        
        gameMode = (GameMode) Enum.Parse(typeof(GameMode), loadedDico[GAMEMODEKEY]);
        seed = loadedDico[SEEDKEY];

        // Uses the language index from the save, not the current option, so the loaded run keeps
        // its word list.
        var lang = gm.gameData.languageDB.languages[int.Parse(loadedDico[WORDDICTIONNARYKEY])];
        
        gm.party.wordDictionnary = lang.dictionnary;
        gm.party.wordDictionnary.CreateList();
        
        EventBus<StringEvent>.Trigger(new StringEvent("ui_rounds", rounds));
        EventBus<StringEvent>.Trigger(new StringEvent("ui_roundTarget", RoundTarget));
        
        EventBus<StringEvent>.Trigger(new StringEvent("ui_score", score));
        
        // Computed after score, rounds and baseDifficulty are restored, so the percentage matches
        // the loaded target.
        var progress = (float)score / RoundTarget;
        EventBus<StringEvent>.Trigger(new StringEvent("ui_completion", Mathf.FloorToInt(progress * 100)));
        EventBus<StringEvent>.Trigger(new StringEvent("ui_lives", lives));
        EventBus<StringEvent>.Trigger(new StringEvent("ui_discard", discard));
    }
    
    public string SaveBonusesToString()
    {
        var saveString = "";
        
        for (int i = 0; i < bonuses.Count; i++)
        {
            // Every bonus string is followed by "//", so two bonuses give "A//B//" with a trailing
            // separator.
            saveString += bonuses[i].SaveToString() + "//";
        }

        return saveString;
    }

    public void LoadBonusesFromString(string load)
    {
        bonuses.Clear();
        // The split on "//" assumes no BonusSO.SaveToString output contains "//"; the empty piece
        // after the trailing separator is skipped below.
        var bonuseslist = load.Split("//",StringSplitOptions.None);
        
        for (int i = 0; i < bonuseslist.Length; i++)
        {
            if (bonuseslist[i] == "") continue;
            var tmp = ScriptableObject.CreateInstance<BonusSO>();
            tmp.LoadFromString(bonuseslist[i]);
            bonuses.Add(tmp);
            EventBus<TriggerBonusEvent>.Subscribe(tmp.OnTrigger);
        }
    }
}

/// <summary>
/// Keeps the bonus's nameKey rather than the object, so the record can go through
/// Json.SerializeToString; the empty constructor lets Json.Deserialize build instances on load.
/// </summary>
[Serializable]
public class BonusRound
{
    public string bonus;
    public int round;
    
    public BonusRound(BonusSO b, int r)
    {
        bonus = b.nameKey;
        round = r;
    }
    public BonusRound(string b, int r)
    {
        bonus = b;
        round = r;
    }

    public BonusRound() { }
}

/// <summary>
/// One submitted word with the points it scored and the round it was played in, stored in words and
/// serialized as JSON in the save.
/// </summary>
[Serializable]
public class WordAndPoint
{
    public string word;
    public long points;
    public int round;

    public WordAndPoint() { }
    
    public WordAndPoint(string w, long p, int r)
    {
        word = w;
        points = p;
        round = r;
    }
}
