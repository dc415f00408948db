/*
 * Tracks achievement progress within a run and across runs. Init fills a lookup by ID from the
 * AchivementsDB assets and seeds each value from achievements.dat, so it must run before any event
 * arrives. Gameplay events on the EventBus reach handlers that add to gm.steam stats and call
 * AddValue. AddValue raises update and completed events that come back here, push values to
 * gm.steam and set isDirty. SaveAchievement writes every value back as JSON, while SaveToString
 * and LoadFromString carry the per-run flags and sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsManager : MonoBehaviour
{
    public const string ach_key = "ACHIEVEMENT"; 

    GameManager gm => GameManager.instance;
    
    /// <summary>
    /// Filled by Init. Every handler indexes it directly, so an ID missing from the database throws
    /// KeyNotFoundException.
    /// </summary>
    Dictionary<string, AchievementsSO> achievements = new Dictionary<string, AchievementsSO>();
    [SerializeField] private AchivementsDB achivementsDB;

    public List<AchievementsSO> GetAchivements() => achivementsDB.achievements;

    #region Variable
    /// <summary>
    /// Each run flag starts true and is cleared by the first word or discard that breaks it; OnEnd
    /// reads the flags only on a win.
    /// </summary>
    bool noImprovedLetters = true;
    bool noSpecialLetters = true;
    bool noALetter = true;
    bool noreroll = true;
    List<string> words = new List<string>();
    /// <summary>
    /// Distinct letters played this run, without "*"; 26 of them earn ACH_ALLLETTERS at run end.
    /// </summary>
    HashSet<string> letters = new HashSet<string>();
    /// <summary>
    /// Vowels played with a bold, italic or underline bonus; five distinct ones earn
    /// ACH_ALLIMPROVELETTERS at run end.
    /// </summary>
    HashSet<string> improvedVowel = new HashSet<string>();
    #endregion

    #region Unity Callbacks
    private void Awake()
    {
        // Handlers stay registered for the object's lifetime. They are removed in OnDestroy, so no
        // handler of a destroyed manager stays on the static bus.
        EventBus<AchEventWord>.Subscribe(OnWord);
        EventBus<AchEventDiscard>.Subscribe(OnDiscard);
        EventBus<AchEventImprove>.Subscribe(OnImprove);
        EventBus<AchEventSpecial>.Subscribe(OnSpecial);
        EventBus<AchEventEnd>.Subscribe(OnEnd);
        EventBus<AchEventCredit>.Subscribe(OnCredit);
        EventBus<AchEventAddBonus>.Subscribe(OnAddBonus);
        EventBus<AchEventCompleted>.Subscribe(OnAchievementCompleted);
        EventBus<AchEventUpdate>.Subscribe(OnAchievementUpdate);
    }

    private void OnDestroy()
    {
        EventBus<AchEventWord>.Unsubscribe(OnWord);
        EventBus<AchEventDiscard>.Unsubscribe(OnDiscard);
        EventBus<AchEventImprove>.Unsubscribe(OnImprove);
        EventBus<AchEventSpecial>.Unsubscribe(OnSpecial);
        EventBus<AchEventEnd>.Unsubscribe(OnEnd);
        EventBus<AchEventCredit>.Unsubscribe(OnCredit);
        EventBus<AchEventAddBonus>.Unsubscribe(OnAddBonus);
        EventBus<AchEventCompleted>.Unsubscribe(OnAchievementCompleted);
        EventBus<AchEventUpdate>.Unsubscribe(OnAchievementUpdate);
    }
    #endregion

    #region  Save / Load

    /// <summary>
    /// Writes the four flags, then letters, improved vowels and words as comma-terminated lists,
    /// all joined by "//". For example: "True//True//False//True//a,b,//e,//cat,".
    /// </summary>
    [ContextMenu("SaveToString")]
    public string SaveToString()
    {
        string save = "";

        save += $"{noImprovedLetters}//{noSpecialLetters}//{noALetter}//{noreroll}//";

        foreach(string i in letters)
        {
            save += i + ",";
        }

        save += "//";

        foreach(string i in improvedVowel)
        {
            save += i + ",";
        }

        save += "//";

        foreach(string i in words)
        {
            save += i + ",";
        }

        return save;
    } 
    /// <summary>
    /// Reads the SaveToString format back. An empty string starts fresh through OnStartNewGame. Any
    /// other string needs seven "//" segments and "True"/"False" flags, or the indexing and
    /// bool.Parse throw.
    /// </summary>
    public void LoadFromString(string loadString)
    {
        if(loadString == string.Empty)
        {
            OnStartNewGame();
            return;
        }

        string[] values = loadString.Split("//", System.StringSplitOptions.None);

        noImprovedLetters = bool.Parse(values[0]);
        noSpecialLetters = bool.Parse(values[1]);
        noALetter = bool.Parse(values[2]);
        noreroll = bool.Parse(values[3]);

        letters = new HashSet<string>();

        string[] tLetters = values[4].Split(",",System.StringSplitOptions.None);

        foreach(string s in tLetters)
        {
            // A trailing comma leaves an empty last entry, which is skipped here and in the two
            // loops below.
            if(s != string.Empty)
                letters.Add(s);
        }

        improvedVowel = new HashSet<string>();

        tLetters = values[5].Split(",",System.StringSplitOptions.None);

        foreach(string s in tLetters)
        {
            if(s != string.Empty)
                improvedVowel.Add(s);
        }

        words = new List<string>();

        tLetters = values[6].Split(",",System.StringSplitOptions.None);

        foreach(string s in tLetters)
        {
            if(s != string.Empty)
                words.Add(s);
        }

        foreach(string s in words)
        {
            Debug.LogError(s);
        }

        
    }
    
    private void ListData()
    {
        Debug.LogError(noImprovedLetters);
        Debug.LogError(noSpecialLetters);
        Debug.LogError(noALetter);
        Debug.LogError(noreroll);

        string debugString = "";
        foreach(string i in letters)
        {
            debugString += i + " ";
        }
        Debug.LogError(debugString);

        foreach(string i in improvedVowel)
        {
            debugString += i + " ";
        }
        Debug.LogError(debugString);

        foreach(string i in words)
        {
            debugString += i + " ";
        }
        Debug.LogError(debugString);
    }
    #endregion

    /// <summary>
    /// Puts the run state back to its starting values: all four flags true and the three
    /// collections empty.
    /// </summary>
    public void OnStartNewGame()
    {
        noImprovedLetters = true;
        noSpecialLetters = true;
        noALetter = true;
        noreroll = true;

        words = new List<string>();
        letters = new HashSet<string>();
        improvedVowel = new HashSet<string>();       
    }

    /// <summary>
    /// Only logs the six gm.steam stats at error level; no achievement is changed.
    /// </summary>
    [ContextMenu("UpdateFromStats")]
    private void UpdateAchievementFromSteamStats()
    {         
        Debug.LogError((long)gm.steam.GetStat("WORDS"));
        Debug.LogError((long)gm.steam.GetStat("SPECIALLETTER"));
        Debug.LogError((long)gm.steam.GetStat("REROLLLETTER"));
        Debug.LogError((long)gm.steam.GetStat("IMPROVEDLETTER"));
        Debug.LogError((long)gm.steam.GetStat("CREDITS"));
        Debug.LogError((long)gm.steam.GetStat("BONUS"));
    }

    /// <summary>
    /// Raised by AddValue for achievements whose target is above 1. Copies the new value into the
    /// stat named by the achievement's ID and marks the data dirty.
    /// </summary>
    void OnAchievementUpdate(AchEventUpdate aeu)
    {
        gm.steam.SetToStat(aeu.achievementsSO.ID, aeu.achievementsSO.value);

        isDirty = true;
    }

    /// <summary>
    /// Raised when an achievement first reaches its target. Sets it by ID through gm.steam and
    /// marks the data dirty.
    /// </summary>
    void OnAchievementCompleted(AchEventCompleted aec)
    {
        gm.steam.SetAchievement(aec.achievementsSO.ID);

        isDirty = true;
    }

    /// <summary>
    /// Set by the two handlers above and by UpdateCredit and UpdateBonus; cleared only after
    /// StoreStats runs.
    /// </summary>
    bool isDirty;
    private void SaveStatsAndAchievement()
    {
        if (!isDirty)
        {
            return;
        }

        gm.steam.StoreStats();
        isDirty = false;
    }

    /// <summary>
    /// Counts a bonus only if it is in bonusDB and Add on bonusUsed returns true. The &amp;&amp;
    /// skips that Add entirely for bonuses outside bonusDB.
    /// </summary>
    private void OnAddBonus(AchEventAddBonus aeab)
    {
        if (gm.gameData.bonusDB.ContainBonus(aeab.bonus.bonus) && gm.gameData.bonusUsed.Add(aeab.bonus.bonus.ToString()))
        {
            gm.steam.AddToStat("BONUS", 1);

            achievements["ACH_ALLBONUSES"].AddValue(1);
        }
    }

    /// <summary>
    /// Raises ACH_CREDIT up to number by adding the difference, and only when number is higher.
    /// Stored 3 with number 7 adds 4; number 2 changes nothing.
    /// </summary>
    public void UpdateCredit(int number)
    {
        if(number > achievements["ACH_CREDIT"].value)
        {
            achievements["ACH_CREDIT"].AddValue(number - achievements["ACH_CREDIT"].value);            
            isDirty = true;
        }
    }

    /// <summary>
    /// Same raise-to-maximum rule as UpdateCredit, applied to ACH_ALLBONUSES.
    /// </summary>
    public void UpdateBonus(int number)
    {
        if(number > achievements["ACH_ALLBONUSES"].value)
        {
            achievements["ACH_ALLBONUSES"].AddValue(number - achievements["ACH_ALLBONUSES"].value);
            isDirty = true;
        }
    }
    
    private void OnCredit(AchEventCredit aec)
    {
        gm.steam.AddToStat("CREDITS", 1);

        achievements["ACH_CREDIT"].AddValue(1);
            
    }

    /// <summary>
    /// Must run once, before any event handler. A second call, or a duplicate ID in the database,
    /// throws on Add because the dictionary is not cleared.
    /// </summary>
    [ContextMenu("Load")]
    public void Init()
    {
        string dataAsJson = gm.steam.LoadFile("achievements.dat");

        // An empty result becomes an empty JSON object, so every achievement starts at 0.
        if(dataAsJson == string.Empty)
        {
            dataAsJson = "{}";
        }

        Dictionary<string, long> values = GameDevWare.Serialization.Json.Deserialize<Dictionary<string, long>>(dataAsJson);

        foreach(AchievementsSO so in achivementsDB.achievements)
        {
            achievements.Add(so.ID, so);

            // Reset first, so an ID absent from the file starts at 0 instead of keeping the
            // asset's earlier value.
            so.value = 0;

            long value;

            if(values.TryGetValue(so.ID, out value))
            {
                so.value = value;
            }
        }      
    }

    /// <summary>
    /// Stores the stats when dirty, then writes each achievement's ID and value to achievements.dat
    /// as JSON, the format Init reads.
    /// </summary>
    [ContextMenu("Save")]
    public void SaveAchievement()
    {
        SaveStatsAndAchievement();

        Dictionary<string, long> values = new Dictionary<string, long>();        

        foreach(AchievementsSO so in achivementsDB.achievements)
        {
            values.Add(so.ID, so.value);
        }

        string dataAsJson = GameDevWare.Serialization.Json.SerializeToString(values);

        gm.steam.SaveFile("achievements.dat", dataAsJson);
    }

    #region Gestion events

    [ContextMenu("Log Words")]
    private void LogWords()
    {
        for(int i = 0; i < words.Count; i++)
        {
            Debug.LogError(words[i].Length);
        }
    }

    [ContextMenu("Test Dict")]
    void TestDict()
    {
        Dictionary<string, int> dico = new Dictionary<string, int>();

        dico.Add("test1", 1);
        dico.Add("test2", 5);
    }

    /// <summary>
    /// The number of discarded letters goes to the stat and to every reroll tier, so one discard of
    /// 3 letters counts 3 toward each tier.
    /// </summary>
    private void OnDiscard(AchEventDiscard aed)
    {
        gm.steam.AddToStat("REROLLLETTER", aed.letterDatas.Count);

        noreroll = false;

        achievements["ACH_REROLL10"].AddValue(aed.letterDatas.Count);
        achievements["ACH_REROLL100"].AddValue(aed.letterDatas.Count);
        achievements["ACH_REROLL500"].AddValue(aed.letterDatas.Count);
        achievements["ACH_REROLL1000"].AddValue(aed.letterDatas.Count);
    }

    /// <summary>
    /// The improved-letter count is added to the stat and to all six ACH_IMPROVE tiers.
    /// </summary>
    private void OnImprove(AchEventImprove aei)
    {
        gm.steam.AddToStat("IMPROVEDLETTER", aei.value);

        achievements["ACH_IMPROVE10"].AddValue(aei.value);
        achievements["ACH_IMPROVE50"].AddValue(aei.value);
        achievements["ACH_IMPROVE100"].AddValue(aei.value);
        achievements["ACH_IMPROVE250"].AddValue(aei.value);
        achievements["ACH_IMPROVE500"].AddValue(aei.value);
        achievements["ACH_IMPROVE1000"].AddValue(aei.value);

        // Only a single event worth at least the target adds anything here, and it adds 5; smaller
        // events never add, however many occur.
        if(aei.value >= achievements["ACH_CREATEIMPROVE5"].target)
        {
            achievements["ACH_CREATEIMPROVE5"].AddValue(5);        
        }        
    }

    private void OnSpecial(AchEventSpecial aes)
    {
        gm.steam.AddToStat("SPECIALLETTER", aes.value);

        achievements["ACH_SPECIAL10"].AddValue(aes.value);
        achievements["ACH_SPECIAL50"].AddValue(aes.value);
        achievements["ACH_SPECIAL100"].AddValue(aes.value);
        achievements["ACH_SPECIAL250"].AddValue(aes.value);
        achievements["ACH_SPECIAL500"].AddValue(aes.value);
        achievements["ACH_SPECIAL1000"].AddValue(aes.value);

        // Same single-event rule as ACH_CREATEIMPROVE5, applied to special letters.
        if(aes.value >= achievements["ACH_CREATESPECIAL5"].target)
        {
            achievements["ACH_CREATESPECIAL5"].AddValue(5);
        }
    }

    /// <summary>
    /// Handles one played word. It records the word for the run, counts it toward the word tiers,
    /// updates run flags from each letter, then checks the word-shape and score achievements.
    /// </summary>
    private void OnWord(AchEventWord aew)
    {
        words.Add(aew.word);
        gm.steam.AddToStat("WORDS", 1);

        achievements["ACH_WORDS10"].AddValue(1);
        achievements["ACH_WORDS100"].AddValue(1);
        achievements["ACH_WORDS250"].AddValue(1);
        achievements["ACH_WORDS500"].AddValue(1);
        achievements["ACH_WORDS1000"].AddValue(1);

        // Stays true only if no letter has a NONE bonus; a word with no letter data keeps it true.
        bool improveOrSpecial = true;
        foreach(LetterData ld in aew.letterDatas)
        {
            string letter = ld.GetLetter();

            if(letter == "a")noALetter = false;

            if(letter != "*")
                letters.Add(letter);

            // Bold, italic and underline count as improved, and only improved vowels go into
            // improvedVowel.
            if(ld.letterBonus == LetterData.LetterBonus.BOLD || ld.letterBonus == LetterData.LetterBonus.ITALIC || ld.letterBonus == LetterData.LetterBonus.UNDERLINE)
            {
                noImprovedLetters = false;                

                if(ld.IsVoyelle)
                    improvedVowel.Add(ld.GetLetter());
            }

            if(ld.letterBonus == LetterData.LetterBonus.SPECIALJOKER || ld.letterBonus == LetterData.LetterBonus.SPECIALLETTER)
            {
                noSpecialLetters = false;  
            }

            if(ld.letterBonus == LetterData.LetterBonus.NONE) improveOrSpecial = false;

            // Counted per letter, so a word with two letters worth 20 or more adds 2.
            if(ld.points >= 20)achievements["ACH_LETTER20POINTS"].AddValue(1);
                
        }

        if(improveOrSpecial) 
        {
            achievements["ACH_IMPROVEORSPECIALWORD"].AddValue(1);
            if(aew.letterDatas.Count == 9)
                achievements["ACH_IMPROVEORSPECIALWORD9"].AddValue(1);
        }

        if(aew.word == "wordatro!")achievements["ACH_WORDATRO"].AddValue(1);

        // The word needs a (or ä), e, i, o (or ö) and u (or ü) anywhere in it; a match adds 5.
        if(aew.word.Contains("a") || aew.word.Contains("ä"))
        {
            if(aew.word.Contains("e") && aew.word.Contains("i"))
            {

                if(aew.word.Contains("o") || aew.word.Contains("ö"))
                {
                    if(aew.word.Contains("u") || aew.word.Contains("ü"))
                    {
                        achievements["ACH_ALLWOVEL"].AddValue(5);   
                    }
                }
            }

        }

        // Each adjacent equal pair adds 1. "bookkeeper" has oo, kk and ee, so it adds 3; a word of
        // length 0 or 1 skips the loop.
        for(int i = 0; i < aew.word.Length - 1; i++)
        {
            if(aew.word[i] == aew.word[i+1])
            {
                achievements["ACH_SAMETWOLETTER"].AddValue(1);
            }
        }

        // Compares each character with its mirror. "level" stays true, "abca" fails at the first
        // pair, and an empty word counts as a palindrome.
        bool isPalindrome = true;
        for(int i = 0; i < aew.word.Length; i++)
        {
            if(aew.word[i] != aew.word[aew.word.Length - (1 + i)])
            {
                isPalindrome = false;
            }
        }
        if(isPalindrome) achievements["ACH_PALINDROME"].AddValue(1);
        
        // Each word's score goes to the SCOREONEWORD stat before the threshold checks.
        gm.steam.SetToStat("SCOREONEWORD", aew.score);

        // Each score tier adds its own target once the word reaches it, so one qualifying word
        // completes that tier.
        if (aew.score >= achievements["ACH_SCORE1"].target)
        {
            achievements["ACH_SCORE1"].AddValue(achievements["ACH_SCORE1"].target);
        }

        if (aew.score >= achievements["ACH_SCORE2"].target)
        {
            achievements["ACH_SCORE2"].AddValue(achievements["ACH_SCORE2"].target);
        }

        if (aew.score >= achievements["ACH_SCORE3"].target)
        {
            achievements["ACH_SCORE3"].AddValue(achievements["ACH_SCORE3"].target);
        }

        // Adds the word's full points, not the target. With a target of 250, a 300-point word adds
        // 300.
        if (aew.points >= achievements["ACH_POINT250"].target)
        {
            achievements["ACH_POINT250"].AddValue(aew.points);
        }

        if (aew.mult >= achievements["ACH_MULT1"].target)
        {   
            achievements["ACH_MULT1"].AddValue(aew.mult);
        }

    }

    /// <summary>
    /// Runs at the end of a run. Collection counts are checked on any end; the flag and word-shape
    /// achievements only when isWin is set.
    /// </summary>
    private void OnEnd(AchEventEnd aee)
    {
        if(letters.Count == 26) achievements["ACH_ALLLETTERS"].AddValue(1);
        if(improvedVowel.Count == 5)achievements["ACH_ALLIMPROVELETTERS"].AddValue(1);
        
        if(aee.isWin)
        {
            achievements["ACH_WIN"].AddValue(1);
            if(words.Count <= 10)achievements["ACH_WIN10"].AddValue(1);
            if(noreroll)achievements["ACH_WINREROLL"].AddValue(1);
            if(noALetter)achievements["ACH_WINA"].AddValue(1);
            if(noImprovedLetters)achievements["ACH_WINIMPROVE"].AddValue(1);
            if(noSpecialLetters)achievements["ACH_WINSPECIAL"].AddValue(1);
            if(aee.reroll >= 10)achievements["ACH_WIN10REROLL"].AddValue(1);
            if(aee.energy >= 10)achievements["ACH_WIN10ENERGY"].AddValue(1);

            // ACH_WIN7 needs every word at least 7 characters long, ACH_WIN4 every word at most 4,
            // and ACH_WINSAMELETTER every word starting with the first word's first character.
            bool sameFirst = true;
            bool notLessThan7 = true;
            bool notMoreThan4 = true;
            // A win needs at least one recorded word with at least one character, or this indexing
            // throws.
            char toCheck = words[0][0];
            for(int i = 0; i < words.Count; i++)
            {
                if(words[i][0] != toCheck) sameFirst = false;
                if(words[i].Length > 4) notMoreThan4 = false; 
                if(words[i].Length < 7)notLessThan7 = false;
            }
            if(notLessThan7) achievements["ACH_WIN7"].AddValue(1); 
            if(notMoreThan4) achievements["ACH_WIN4"].AddValue(1); 

            if(sameFirst) achievements["ACH_WINSAMELETTER"].AddValue(1); 
        
        }        
    }

    #endregion

} 
