/*
 * Central game configuration: sprites, default letter and case counts, the difficulty list with
 * the selected index, language and bonus databases, letter fonts, timers, build version and online
 * service, plus the set of bonus ids the player has used. The used-bonus set is saved and loaded
 * through GameManager's file calls as one semicolon-joined string, and its size is reported to the
 * achievements manager on every load. The selected difficulty index is kept in PlayerPrefs
 * separately.
 */
using System;
using System.Collections.Generic;using UnityEngine;
using TMPro;
[CreateAssetMenu(fileName = "GameData", menuName = "GameData", order = 0)]
public class GameData : ScriptableObject
{
    public string discordURL = "https://discord.gg/EXAMPLE";
    //Runtime value

    public int freeBonusesReroll = 0;
    
    /// <summary>
    /// Unity does not serialize a HashSet, so this is filled at runtime by LoadUsedBonus;
    /// duplicates collapse, so its count is the number of distinct bonus ids.
    /// </summary>
    public HashSet<string> bonusUsed = new HashSet<string>();

    public Sprite multSprite;
    
    public Sprite improvedSprite;
    
    public Sprite specialSprite;
    
    public Sprite energySprite;
    
    //Game Data
    public int letterCountDefault = 5;

    public int caseCountDefault = 5;

    public int specialLetter = 1;

    public int specialLetterIndex = 7;

    public int letterBonus = 2;

    public int letterBonusIndex = 5;

    public int lifeBonus = 1;

    public int lifeBonusIndex = 9;

    public int difficultyIndex=0;
    public List<DifficultiesSO> difficulties;
    
    public BonusSO dailyBonus;
    public LanguageDB languageDB;
    public TMP_FontAsset[] letterFonts;
    
    public BonusDB bonusDB;

    public void NextDifficulty() { difficultyIndex = Utils.GetNextIndex(difficultyIndex, difficulties.Count);}
    public void PreviousDifficulty() { difficultyIndex = Utils.GetPreviousIndex(difficultyIndex, difficulties.Count);}
    /// <summary>
    /// Indexes the list directly, so difficultyIndex must lie in 0..Count-1;
    /// LoadLastDifficultyIndex caps it at the top.
    /// </summary>
    public DifficultiesSO Difficulty => difficulties[difficultyIndex];

    public float bonusTriggerTimer = 0.8f;

    public float letterTimer = 0.25f;

    public int numberOfLetter = 10;

    public int maxDiscardLetter = 3;
    
    public Sprite GetSpriteFromBonus(BonusSO.Bonus bonus) => bonusDB.GetSpriteFromBonus(bonus);

    public Version version;
    public enum Version
    {
        DEMO,
        RELEASE
    }    
    
    public bool IsDemo => version == Version.DEMO;
    public bool IsRelease => version == Version.RELEASE;
    
    public int dailyDifficultyIndex = 3;
    
    /// <summary>
    /// The same UTC day, language index and version always give the same seed string, so those
    /// players share one daily run; the date part changes at UTC midnight.
    /// </summary>
    public string dailySeed => string.Format("DailyChallenge{0}{1}{2}",DateTime.UtcNow.ToString("yyyyMMdd"), GameManager.instance.options.gameLanguage, GameManager.instance.version.GetVersion());

    public OnlineService onlineService;

    public enum OnlineService
    {
        NONE,
        STEAM,
        PLAYFAB,
    }
    
    public void LoadUsedBonus()
    {
        // SaveUsedBonus ends every entry with ';', so the last piece after splitting is empty and
        // is skipped below.
        string[] bonusStrings = GameManager.instance.steam.LoadFile("bonuses.dat").Split(";");
        
        bonusUsed = new HashSet<string>();
        
        foreach (var bonus in bonusStrings)
        {
            if(bonus != string.Empty)
                bonusUsed.Add(bonus);
        }
        GameManager.instance.achievementsManager.UpdateBonus(bonusUsed.Count);
    }
    
    public void SaveUsedBonus()
    {
        string saveString = "";
        foreach (var bonus in bonusUsed)
        {
            saveString += bonus + ";";
        }
        GameManager.instance.steam.SaveFile("bonuses.dat", saveString);
    }
    
     [ContextMenu("List bonuses")]
    
    private void ListBonus()
    {
        Debug.LogError(bonusUsed.Count);
        foreach (var bonus in bonusUsed)
        {
            Debug.LogError(bonus);
        }
    }
    [ContextMenu("Clear bonuses")]
    private void ClearBonuses()
    {
        bonusUsed.Clear();
        ListBonus();
        GameManager.instance.steam.DeleteFile("bonuses.dat");
    }

    public void SaveLastDifficultyIndex()
    {
        PlayerPrefs.SetInt("LastDifficulty", difficultyIndex);
    }
    
    public void LoadLastDifficultyIndex()
    {
        int lastIndex = PlayerPrefs.GetInt("LastDifficulty", 0);
        // Caps an index saved while the list was longer to the last entry; with nothing stored it
        // starts at 0.
        difficultyIndex = Mathf.Min(lastIndex, difficulties.Count - 1);
    }
}
