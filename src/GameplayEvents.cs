/*
 * Payload types for the EventBus: each is a struct implementing IEvent, raised by one side and
 * read by subscribers, as BonusItem does with ShowTooltipEvent and HideToolTipEvent. Constructors
 * assign every field and leave those without a matching argument null. Structs with no fields act
 * purely as signals, where the type alone selects the subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public struct ScoreEvent : IEvent
{
    public string type;
    public float value; // value add to the score
    public Vector3 pos;
    public BonusSO bonus;
    /// <summary>
    /// No constructor sets bonusAction; it stays null unless assigned on the struct afterwards.
    /// </summary>
    public UnityAction bonusAction;

    /// <summary>
    /// Without a position the event uses (0, 2.5, 0).
    /// </summary>
    public ScoreEvent(string ty, float v, BonusSO b = null)
    {
        type = ty;
        value = v;
        pos = Vector3.up * 2.5f;
        bonus = b;
        bonusAction = null;
    }

    /// <summary>
    /// A call with three arguments ending in a Vector3 binds to the next overload rather than this
    /// one with b omitted; both leave bonus null, so the result is the same.
    /// </summary>
    public ScoreEvent(string ty, float v, Vector3 p, BonusSO b = null)
    {
        type = ty;
        value = v;
        pos = p;
        bonus = b;
        bonusAction = null;
    }

    public ScoreEvent(string ty, float v, Vector3 p)
    {
        type = ty;
        value = v;
        pos = p;
        bonus = null;
        bonusAction = null;
    }
}

/// <summary>
/// DropLetterEvent and PickLetterEvent share one shape, a letter and a Transform; only the type
/// tells them apart to subscribers.
/// </summary>
public struct DropLetterEvent : IEvent
{
    public LetterScripts ls;
    public Transform transform;

    public DropLetterEvent(LetterScripts l, Transform t)
    {
        ls = l;
        transform = t;
    }
}

public struct PickLetterEvent : IEvent
{
    public LetterScripts ls;
    public Transform transform;

    public PickLetterEvent(LetterScripts l, Transform t)
    {
        ls = l;
        transform = t;
    }
}

public struct DiscardZoneAmount : IEvent
{
    public int value;

    public DiscardZoneAmount(int v)
    {
        value = v;
    }
}

public struct WordValidity : IEvent
{
    public bool value;

    public WordValidity(bool v)
    {
        value = v;
    }
}
public struct CanInteractEvent : IEvent
{
    public bool value;

    public CanInteractEvent(bool v)
    {
        value = v;
    }
}

public struct TutoIsActiveEvent : IEvent
{
    public bool value;

    public TutoIsActiveEvent(bool v)
    {
        value = v;
    }
}

public struct CasesAmount : IEvent
{
    public int amount;

    public CasesAmount(int ca)
    {
        amount = ca;
    }
}

public struct StringEvent : IEvent
{
    public string id;
    public long value;

    public StringEvent(string i, long v)
    {
        id = i;
        value = v;
    }
}

public struct RequiereScore : IEvent
{
    /// <summary>
    /// Holds the caller's list reference, so later changes to that list are seen through the event.
    /// </summary>
    public List<ScoreEvent> list;

    public RequiereScore(List<ScoreEvent> l)
    {
        list = l;
    }
}

public struct AddBonusEvent : IEvent
{
    public BonusSO bonusSO;

    public AddBonusEvent(BonusSO bonusSO)
    {
        this.bonusSO = bonusSO;
    }
}

public struct ShowTooltipEvent : IEvent
{
    /// <summary>
    /// BonusItem passes the same collider to show and hide, so a hide can name the tooltip it
    /// closes.
    /// </summary>
    public Collider2D collider2D;
    public string text;

    public ShowTooltipEvent(Collider2D col, string t)
    {
        collider2D = col;
        text = t;
    }
}

public struct HideToolTipEvent : IEvent
{
    public Collider2D collider2D;

    public HideToolTipEvent(Collider2D col)
    {
        collider2D = col;
    }
}

/// <summary>
/// Context for a bonus trigger. Each constructor fills only the fields it takes and leaves the rest
/// null, so subscribers must null-check anything their trigger type's constructor does not supply.
/// </summary>
public struct TriggerBonusEvent : IEvent
{
    public BonusSO.Trigger triggerType;
    public List<BonusSO> list;
    public LetterScripts letterScripts; // picked
    public CasesScript casesScript; // loot
    public string finalWord;
    public string remainingLetter;
    public Letters letters;
    public Cases cases;
    public List<LetterData> discardedLetters;
    public LetterData letterData;

    /// <summary>
    /// The only overload that sets cases; list stays null here.
    /// </summary>
    public TriggerBonusEvent(BonusSO.Trigger t, Cases c)
    {
        triggerType = t;
        list = null;
        letterScripts = null;
        casesScript = null;
        finalWord = null;
        remainingLetter = null;
        letters = null;
        cases = c;
        discardedLetters = null;
        letterData = null;
    }

    /// <summary>
    /// Carries the final word; remainingLetter stays null here.
    /// </summary>
    public TriggerBonusEvent(BonusSO.Trigger t, string s, List<BonusSO> l)
    {
        triggerType = t;
        list = l;
        letterScripts = null;
        casesScript = null;
        finalWord = s;
        remainingLetter = null;
        letters = null;
        cases = null;
        discardedLetters = null;
        letterData = null;
    }

    public TriggerBonusEvent(BonusSO.Trigger t, LetterData ld, List<BonusSO> bso)
    {
        triggerType = t;
        list = bso;
        letterScripts = null;
        casesScript = null;
        finalWord = null;
        remainingLetter = null;
        letters = null;
        cases = null;
        discardedLetters = null;
        letterData = ld;
    }

    /// <summary>
    /// discardedLetters holds the passed list itself.
    /// </summary>
    public TriggerBonusEvent(BonusSO.Trigger t, List<LetterData> ld, List<BonusSO> bso)
    {
        triggerType = t;
        list = bso;
        letterScripts = null;
        casesScript = null;
        finalWord = null;
        remainingLetter = null;
        letters = null;
        cases = null;
        discardedLetters = ld;
        letterData = null;
    }

    public TriggerBonusEvent(BonusSO.Trigger t, List<BonusSO> l,  Letters ls)
    {
        triggerType = t;
        list = l;
        letterScripts = null;
        casesScript = null;
        finalWord = null;
        remainingLetter = null;
        letters = ls;
        cases = null;
        discardedLetters = null;
        letterData = null;
    }

    /// <summary>
    /// All parameters are optional, so TriggerBonusEvent(t) lands here with every reference field
    /// null; letters, cases, discardedLetters and letterData are never set by this overload.
    /// </summary>
    public TriggerBonusEvent(BonusSO.Trigger t, List<BonusSO> l = null, LetterScripts ls = null, CasesScript cs = null, string fw = null, string rl = null)
    {
        triggerType = t;
        list = l;
        letterScripts = ls;
        casesScript = cs;
        finalWord = fw;
        remainingLetter = rl;
        letters = null;
        cases = null;
        discardedLetters = null;
        letterData = null;
    }
}

/// <summary>
/// Word-level achievement data: the letters used, the word, and score, points and mult as long
/// values.
/// </summary>
public struct AchEventWord : IEvent
{
    public List<LetterData> letterDatas;
    public string word;
    public long score, points , mult;

    public AchEventWord(List<LetterData> l, string w, long s, long p, long m)
    {
        letterDatas = l;
        word = w;
        score = s;
        points = p;
        mult = m;
    }
}

public struct AchEventDiscard : IEvent
{
    public List<LetterData> letterDatas;

    public AchEventDiscard(List<LetterData> l)
    {
        letterDatas = l;
    }
}

public struct AchEventImprove : IEvent
{
    public int value;

    public AchEventImprove(int v)
    {
        value = v;
    }
}

public struct AchEventSpecial : IEvent
{
    public int value;

    public AchEventSpecial(int v)
    {
        value = v;
    }
}

/// <summary>
/// End-of-run achievement data: a win flag plus energy and reroll counts.
/// </summary>
public struct AchEventEnd : IEvent
{
    public bool isWin;
    public int energy;
    public int reroll;

    public AchEventEnd(bool w, int e, int r)
    {
        isWin = w;
        energy = e;
        reroll = r;
    }
}

public struct AchEventAddBonus : IEvent
{
    public BonusSO bonus;

    public AchEventAddBonus(BonusSO b)
    {
        bonus = b;
    }
}

public struct AchEventCompleted : IEvent
{
    public AchievementsSO achievementsSO;

    public AchEventCompleted(AchievementsSO aso)
    {
        achievementsSO = aso;
    }
}

public struct AchEventUpdate : IEvent
{
    public AchievementsSO achievementsSO;

    public AchEventUpdate(AchievementsSO aso)
    {
        achievementsSO = aso;
    }
}

public struct TutoLetterEvent : IEvent
{
    public LetterData letterData;
    
    public TutoLetterEvent(LetterData ld)
    {
        letterData = ld;
    }
}

public struct HelpWord : IEvent
{
    public string word;

    public HelpWord(string helpWord)
    {
        word = helpWord;
    }
}


public struct LetterSpacerEvent : IEvent
{
    public bool value;
    public Transform transform;

    public LetterSpacerEvent(bool v, Transform t)
    {
        value = v;
        transform = t;
    }
}

/// <summary>
/// PolygonHighlight compares successive xPos values to detect a sweep crossing its own x position.
/// </summary>
public struct IdleHighlightEvent : IEvent
{
    public float xPos;
    public IdleHighlightEvent(float x)
    {
        xPos = x;
    }
}
public struct TwitchHelpReset : IEvent
{
    public string letters;
    public TwitchHelpReset(string letters)
    {
        this.letters = letters;
    }
}
public struct TwitchHelpRefresh : IEvent
{
    /// <summary>
    /// Holds the caller's dictionary reference; total is passed separately and is not derived from
    /// it.
    /// </summary>
    public Dictionary<string, WordProposal> words;

    public int total;

    public TwitchHelpRefresh(Dictionary<string, WordProposal> dict, int total)
    {
        this.total = total;
        words = dict;
    }
}

public struct LeaderboardRankEvent : IEvent
{
    public int rank;

    public LeaderboardRankEvent(int r)
    {
        rank = r;
    }
}

public struct ChangeFontEvent : IEvent
{
    public TMPro.TMP_FontAsset fontAsset;

    public ChangeFontEvent(TMPro.TMP_FontAsset fa)
    {
        fontAsset = fa;
    }
}

/// <summary>
/// Field-less signal events run from here to AchEventCredit; they are raised as new T() or default.
/// </summary>
public struct RefreshLetter : IEvent { }

public struct TranslateRefresh : IEvent { }

public struct ShakeEvent : IEvent { }

public struct NewGameEvent : IEvent { }

public struct GameOverEvent : IEvent { }

public struct ResizeWindowEvent : IEvent { }

public struct CreditEvent : IEvent { }

public struct CleanPickedLetter : IEvent { }

public struct AchEventCredit : IEvent { }

/// <summary>
/// RefreshCaseBonuses and LetterScriptAction have no constructor, so they are filled by an object
/// initializer or left at default, where bonusSO and ls are null and shift is false.
/// </summary>
public struct RefreshCaseBonuses : IEvent
{
    public BonusSO bonusSO;
}

public struct LetterScriptAction : IEvent
{
    public LetterScripts ls;
    public bool shift;
}
