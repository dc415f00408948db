/*
 * Describes one letter tile: its index in allLetters, its point value and an optional bonus, along
 * with the language-dependent vowel and consonant sets used to classify it. Points live in a
 * runtime BonusSO built at construction, next to bonus objects for italic, underline,
 * special-letter and exclamation effects. SetScoreList feeds these objects into a scoring list
 * according to the bonus. ToSaveString and the string constructor round-trip a tile as index,
 * value and bonus name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LetterData
{
    public enum LetterBonus
    {
        NONE,       // 0
        BOLD,       // 1
        ITALIC,     // 2
        UNDERLINE,  // 3
        SPECIALJOKER, // 4
        SPECIALLETTER, // 5
        SPECIALEXCLAMATION, //6
    }
    public LetterBonus letterBonus;

    /// <summary>
    /// Indices into allLetters: 26 is "*" and 27 is "!", just past the 26 letters a to z.
    /// </summary>
    public const int JOKER = 26;
    public const int EXCLAMATION = 27;

    public static string[] allLetters = new string[] { 
        "a", "b", "c", "d", 
        "e", "f", "g", "h", 
        "i", "j", "k", "l", 
        "m", "n", "o", "p", 
        "q", "r", "s", "t",
        "u", "v", "w", "x",
        "y", "z","*", "!", "?",
        "ä","ö","ü","ç"
    };

    public static string[] consonneFR = new string[] {
        "b", "c", "d", "f", 
        "g", "h", "j", "k", 
        "l", "m", "n", "p", 
        "q", "r", "s", "t",
        "v", "w", "x", "z", "ç"
    };

    public static string[] consonneEN = new string[] {
        "b", "c", "d", "f", 
        "g", "h", "j", "k", 
        "l", "m", "n", "p", 
        "q", "r", "s", "t",
        "v", "w", "x", "y","z", "ç"};

    public static string[][] _consonne = new string[][] { 
        consonneFR, consonneEN
    };

    /// <summary>
    /// The index is clamped to the last set, so language 0 selects consonneFR and any higher
    /// gameLanguage selects consonneEN.
    /// </summary>
    public static string[] consonne => _consonne[Mathf.Min(GameManager.instance.options.gameLanguage, _consonne.Length-1)];

    public static string[] voyelleFR = new string[]
    {
        "a", "e", "i", "o","u","y"
    };
    public static string[] voyelleEN = new string[]
    {
        "a", "e", "i", "o","u","ä","ö","ü"
    };

    public static string[][] _voyelle = new string[][]
    {
        voyelleFR, voyelleEN
    };

    public static string[] voyelle => _voyelle[Mathf.Min(GameManager.instance.options.gameLanguage, _voyelle.Length - 1)];

    public static string[] special = new string[]{"*", "!", "?"};

    private KeyCode[] allLetterKeycode = new KeyCode[]
    {
        KeyCode.A, KeyCode.B, KeyCode.C, KeyCode.D,
        KeyCode.E, KeyCode.F, KeyCode.G, KeyCode.H,
        KeyCode.I, KeyCode.J, KeyCode.K, KeyCode.L,
        KeyCode.M, KeyCode.N, KeyCode.O, KeyCode.P,
        KeyCode.Q, KeyCode.R, KeyCode.S, KeyCode.T,
        KeyCode.U, KeyCode.V, KeyCode.W, KeyCode.X,
        KeyCode.Y, KeyCode.Z, KeyCode.KeypadMultiply,KeyCode.Exclaim, KeyCode.Question
    };

    private int index;
    private int value;

    private BonusSO _bonusSO;
    private BonusSO _bonusItalic;
    private BonusSO _bonusUnderline;
    private BonusSO _bonusSpecialLetter;
    private BonusSO _bonusSpecialExclamation;

    public string GetLetter() => allLetters[index];

    public int indexOfLetter => index;
    /// <summary>
    /// The score shown and compared is the base bonus value rounded to an integer, not the raw
    /// value field.
    /// </summary>
    public int points => Mathf.RoundToInt(_bonusSO.value);

    public KeyCode keyCode => allLetterKeycode[index];
    public bool IsConsonne => consonne.Contains(GetLetter());
    public bool IsVoyelle => voyelle.Contains(GetLetter());
    public bool IsSpecial => letterBonus == LetterBonus.SPECIALJOKER || letterBonus == LetterBonus.SPECIALLETTER || letterBonus == LetterBonus.SPECIALEXCLAMATION;
    public bool IsImprove => letterBonus == LetterBonus.BOLD || letterBonus == LetterBonus.ITALIC || letterBonus == LetterBonus.UNDERLINE;

    /// <summary>
    /// Sort keys for Letters.Order. Each letter owns a block of 100, and the bonus ordinal (at most
    /// 6) is subtracted so it never crosses into the next block: a plain "a" gives 100, a bold "a"
    /// 99 and a plain "b" 200.
    /// </summary>
    public int ClassicValue => ((index + 1) * 100) - (int)letterBonus;
    /// <summary>
    /// Non-vowels use the 100 scale and vowels the 10000 scale. The largest index (32) gives at
    /// most 3300, so every non-vowel sorts before every vowel; for example "b" at 200 comes before
    /// "a" at 10000. VoyelleValue swaps the two scales.
    /// </summary>
    public int ConsonneValue => ((index + 1) * (IsVoyelle ? 10000 : 100)) - (int)letterBonus;
    public int VoyelleValue => ((index + 1) * (IsVoyelle ? 100 : 10000)) - (int)letterBonus;
    public BonusSO bonusSO => _bonusSO;
    public BonusSO italicBonusSO => _bonusItalic;
    public BonusSO underlineBonusSO => _bonusUnderline;
    public BonusSO exclamationBonusSO => _bonusSpecialExclamation;

    private PartyData pd => GameManager.instance.partyData;

    public LetterData(int l, int v)
    {
        index = l;
        value = v;

        AddBonus();
    }

    /// <summary>
    /// Parses the index,value,bonusName form written by ToSaveString. A bonus name that matches no
    /// enum member leaves the bonus at NONE. Both fields are set before AddBonus, so its objects
    /// use the loaded value.
    /// </summary>
    public LetterData(string s)
    {
        string[] split = s.Split(',');
        index = int.Parse(split[0]);
        value = int.Parse(split[1]);
        foreach (var value in Enum.GetValues(typeof(LetterBonus)))
        {
            if (value.ToString() == split[2])
            {
                letterBonus = (LetterBonus)value;
            }
        }

        AddBonus();
    }

    /// <summary>
    /// Creates fresh BonusSO instances for this tile. The italic, underline and special values are
    /// read from party data at this moment and not read again later.
    /// </summary>
    private void AddBonus()
    {
        var bonusSO = ScriptableObject.CreateInstance<BonusSO>();
        bonusSO.bonus = BonusSO.Bonus.ADDPOINT;
        bonusSO.value = value;
        bonusSO.shortDesc = "+{0}<sprite=0>";
        bonusSO.trigger = BonusSO.Trigger.ONACTIVATION;
        _bonusSO = bonusSO;

        var italic = ScriptableObject.CreateInstance<BonusSO>();
        italic.bonus = BonusSO.Bonus.IMPROVEMULT;
        italic.value = pd.italicBonus;
        italic.trigger = BonusSO.Trigger.ONACTIVATION;
        _bonusItalic = italic;

        var underline = ScriptableObject.CreateInstance<BonusSO>();
        underline.bonus = BonusSO.Bonus.UNDERLINE;
        underline.value = pd.underlineBonus;
        underline.trigger = BonusSO.Trigger.ONACTIVATION;
        _bonusUnderline = underline;

        var special = ScriptableObject.CreateInstance<BonusSO>();
        special.bonus = BonusSO.Bonus.SPECIAL;
        special.value = pd.specialLetterBonus;
        special.trigger = BonusSO.Trigger.ONACTIVATION;
        _bonusSpecialLetter = special;

        var exclamation = ScriptableObject.CreateInstance<BonusSO>();
        exclamation.bonus = BonusSO.Bonus.EXCLAMATION;
        // Relies on _bonusSO being assigned above, because points reads from it.
        exclamation.value = points;
        exclamation.trigger = BonusSO.Trigger.ONACTIVATION;

        _bonusSpecialExclamation = exclamation;
    }

    /// <summary>
    /// Keeps the raw value, the base bonus and the exclamation bonus in step; the exclamation
    /// receives the unrounded base value.
    /// </summary>
    public void AddPoint(int v)
    {
        value += v;
        _bonusSO.value += v;

        _bonusSpecialExclamation.value = _bonusSO.value;
    }

    /// <summary>
    /// Compares content rather than identity: the same letter index, the same rounded points and
    /// the same bonus.
    /// </summary>
    public bool IsTheSame(LetterData ld)
    {
        if (ld.indexOfLetter != indexOfLetter)
        {
            return false;
        }

        if (ld.points != points)
        {
            return false;
        }

        if (ld.letterBonus != letterBonus)
        {
            return false;
        }

        return true;
    }

    public void SetLetterBonus(LetterBonus lb)
    {
        // A tile can receive a bonus only once; any later call is ignored and fires no refresh.
        if (letterBonus != LetterBonus.NONE)
        {
            return;
        }

        letterBonus = lb;
        EventBus<RefreshLetter>.Trigger(new RefreshLetter());
    }

    public void SetRemainLetterBonus(List<BonusSO> l)
    {
        if (letterBonus != LetterBonus.SPECIALEXCLAMATION)
        {
            return;
        }

        l.Add(_bonusSpecialExclamation);
    }

    public void SetScoreList(List<BonusSO> l, CasesScript cs)
    {
        l.Add(_bonusSO);
        EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONLETTERSCORE, l, cs.ls, null, null, null));

        switch (letterBonus)
        {
            case LetterBonus.BOLD:
                // Bold repeats the base scoring boldBonus more times and activates what has
                // accumulated before each extra copy. With boldBonus 2, the base bonus enters the
                // list three times and the event fires three times.
                for (int i = 0; i < pd.boldBonus; i++)
                {
                    cs.ActivateBonuses(l);
                    l.Add(_bonusSO);
                    EventBus<TriggerBonusEvent>.Trigger(new TriggerBonusEvent(BonusSO.Trigger.ONLETTERSCORE, l, cs.ls, null, null, null));
                }
                break;
            case LetterBonus.UNDERLINE:
                l.Add(_bonusUnderline);
                break;
            case LetterBonus.SPECIALLETTER:
                // A special letter fires its bonus directly on this data and list instead of
                // adding it to the list.
                _bonusSpecialLetter.OnTrigger(new TriggerBonusEvent(BonusSO.Trigger.ONACTIVATION, this, l));
                break;
            // Italic adds nothing here; its bonus is only exposed through italicBonusSO.
            case LetterBonus.ITALIC:
            case LetterBonus.SPECIALJOKER:
            default:
                break;
        }
    }

    /// <summary>
    /// For example, index 4, value 3 and a bold bonus give "4,3,BOLD".
    /// </summary>
    public string ToSaveString() => string.Format("{0},{1},{2}", index, value, letterBonus);
}
