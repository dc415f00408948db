/*
 * Holds one bonus card as a ScriptableObject: its kind, up to two triggers, four float values that
 * raise change callbacks, and the rules that react to game events and change the shared PartyData.
 * OnTrigger receives each TriggerBonusEvent. It drops events that match neither trigger, applies a
 * per-kind condition, and may build a customAction or record state such as a letter or word
 * length. If the event passes, it adds the bonus to the event's list. DoAction then applies the
 * effect, often by running that prepared customAction, and reports the result through
 * OnBonusActivate. SaveToString, LoadFromString and Setup copy a card's settings to and from JSON
 * or another instance.
 */
using Febucci.UI.Core.Parsing;
using GameAnalyticsSDK;
using Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "BonusSO", menuName = "BonusSO", order = 0)]
public class BonusSO : ScriptableObject
{
    /// <summary>
    /// Each access reads GameManager.instance again, so gm is only as current as that singleton.
    /// </summary>
    private GameManager gm { get { return GameManager.instance; } }
    /// <summary>
    /// Dereferences GameManager.instance, so any use needs the singleton to exist.
    /// </summary>
    private PartyData pd { get { return GameManager.instance.partyData; } }
    /// <summary>
    /// Events a bonus can listen for. NULL is the default for both trigger slots. Some bonuses
    /// switch a slot to NULL to stop matching. Members are saved as their integer, so reordering
    /// them changes what saved strings mean.
    /// </summary>
    public enum Trigger
    {
        ONPICK,
        ONLETTERSCORE,
        ONCASESCORE,
        ONREMAINLETTERSCORE,
        ONFINAL,
        ONENDROUND,
        ONDISCARD,
        ONACTIVATION,
        ONSUBMIT,
        NULL,
        ONDRAW
    }

    /// <summary>
    /// Picks the branch in both DoAction and OnTrigger, and its name builds the translation keys.
    /// Saved by integer, so the order of members is part of the save format.
    /// </summary>
    public enum Bonus
    {
        ALONE,
        AMOREB,
        BATTERY,
        BIGWORD,
        BMOREA,
        CASHMACHINE,
        CONSECUTIVE,
        CONSONANT,
        COOKING,
        COPYFIRSTLETTER,
        EASYMODE,
        EMPTYDISCARD,
        EXTRABOLD,
        FIRSTLETTER,
        HALFFULL,
        HAND,
        HIGHLIGHTED,
        HORIZONTAL,
        IMPROVEMENT,
        IMPROVESLOT,
        LEGENDARY,
        LEVELUP,
        LILWORD,
        LUCKYSLOT,
        MIME,
        MOREBONUS,
        MORECHOICE,
        MULT,
        MULTCONSONANT,
        MULTVOWEL,
        NRG,
        POINT,
        RESERVE,
        RUSSIANROULETTE,
        SAMELENGTH,
        SAVING,
        SCOREDISCARD,
        SELFUPGRADE,
        SERVED,
        SINWORD,
        TRASHCAN,
        TRIGGERENERGY,
        TRIGGERLETTER,
        TRIGGERSPECIAL,
        TRIPLE,
        UNIQUELETTER,
        VOWEL,
        ZORRO,
        JOKER,
        WTF,
        ADDMULT,
        ADDPOINT,
        ITALIC,
        UNDERLINE,
        SPECIAL,
        EXCLAMATION,
        IMPROVELETTER,
        SPECIALLETTER,
        ADDLIFE,
        ADDDISCARD,
        ADDCASEENERGY,
        CHANGELETTERINSCORE,
        IMPROVEMULT,
        FOUR,
        SIX,
        EIGHT,
        GETBOLD,
        GETITALIC,
        GETUNDERLINE,
        QUAD,
        ALCHEMIST,
        TARGET,
        PEREC,
        TEN,
        DAILYENERGY
    }

    /// <summary>
    /// CanSpawn only acts on NONE and NOTFIRST; every other member makes it return false.
    /// </summary>
    public enum SpawnCondition
    {
        NONE,
        NOTFIRST,
        BOLD,
        ITALIC,
        UNDERLINE,
        IMPROVE,
        SPECIAL,
        REROLL
    }

    /// <summary>
    /// Kind of result passed to OnBonusActivate, which receivers can use to tell points, mult and
    /// other changes apart.
    /// </summary>
    public enum EffectType
    {
        POINT,
        MULT,
        WORDSCORE,
        IMPROVE,
        SPECIAL,
        BASIC,
        REROLL,
        ENERGY,
        SPECIALEXPLODE
    }



    public Bonus bonus;

    /// <summary>
    /// OnTrigger accepts an event whose type equals either slot. Several bonuses then do different
    /// work depending on which slot matched.
    /// </summary>
    public Trigger trigger = Trigger.NULL;
    public Trigger trigger2 = Trigger.NULL;

    /// <summary>
    /// What each of the four values means depends on the bonus kind. The public properties below
    /// wrap them and fire the matching change callback on every set.
    /// </summary>
    [SerializeField]
    private float _value;
    public UnityAction<float> OnValueChange;
    [SerializeField]
    private float _value2;
    public UnityAction<float> OnValue2Change;
    [SerializeField]
    private float _value3;
    public UnityAction<float> OnValue3Change;
    [SerializeField]
    private float _value4;
    public UnityAction<float> OnValue4Change;

    /// <summary>
    /// Written by DoAction or by a customAction and sent out at the end of DoAction. They are never
    /// reset between calls, so a case that sets neither reports whatever the previous activation
    /// left.
    /// </summary>
    private EffectType effect = EffectType.BASIC;
    private float effectValue;
    
    public bool evolutif;
    public bool invisible;
    public SpawnCondition spawnCondition;
    

    /// <summary>
    /// Invoked once at the end of DoAction. The FOUR case also invokes it once midway, so receivers
    /// may get two calls for one activation.
    /// </summary>
    public UnityAction<EffectType, float> OnBonusActivate;
    /// <summary>
    /// Built by OnTrigger for some kinds and run by DoAction. Most kinds clear it first, so only
    /// the action from the latest event runs. ZORRO adds to it without clearing, and DoAction
    /// empties it after running.
    /// </summary>
    public UnityAction customAction;

    public Sprite sprite;
    public Sprite miniSprite;

    /// <summary>
    /// Format string whose {0} is filled with value by coockedShortDesc.
    /// </summary>
    public string shortDesc = "";
    public int minSpawnRound = 1;

    /// <summary>
    /// CONSECUTIVE keeps the last letter it saw here. The field is also saved and copied with the
    /// card.
    /// </summary>
    private string bonusLetter = "";
    /// <summary>
    /// Letter captured by OnTrigger for SPECIAL and read by its DoAction, so that trigger must come
    /// first.
    /// </summary>
    private LetterData bonusLetterData;
    /// <summary>
    /// Queue for TRIPLE: OnTrigger appends one letter per accepted event and each DoAction removes
    /// the oldest. Calls must stay paired or the list empties or grows.
    /// </summary>
    private List<LetterData> letterDataList = new List<LetterData>();


    /// <summary>
    /// Keys shared by SaveToString and LoadFromString. Renaming one breaks loading of strings saved
    /// with the old name.
    /// </summary>
    public const string BONUSKEY = "BONUS";
    public const string TRIGGERKEY = "TRIGGER";
    public const string TRIGGER2KEY = "TRIGGER2";
    public const string VALUEKEY = "VALUE";
    public const string VALUE2KEY = "VALUE2";
    public const string VALUE3KEY = "VALUE3";
    public const string VALUE4KEY = "VALUE4";
    public const string EVOLUTIFKEY = "EVOLUTIF";
    public const string INVISIBLEKEY = "INVISIBLE";
    public const string SHORTDESCKEY = "SHORTDESC";
    public const string MINSPAWNROUNDKEY = "MINSPAWNROUND";
    public const string BONUSLETTERKEY = "BONUSLETTER";

    [ContextMenu("SaveToString")]
    public string SaveToString()
    {
        // Enums are stored as their integer text, floats and bools with ToString, which uses the
        // current culture. float.Parse in LoadFromString reads them back under that same culture.
        Dictionary<string, string> dict = new Dictionary<string, string>();

        dict.Add(BONUSKEY, ((int)bonus).ToString());
        dict.Add(TRIGGERKEY, ((int)trigger).ToString());
        dict.Add(TRIGGER2KEY, ((int)trigger2).ToString());
        dict.Add(VALUEKEY, value.ToString());
        dict.Add(VALUE2KEY, value2.ToString());
        dict.Add(VALUE3KEY, value3.ToString());
        dict.Add(VALUE4KEY, value4.ToString());
        dict.Add(EVOLUTIFKEY, evolutif.ToString());
        dict.Add(INVISIBLEKEY, invisible.ToString());
        dict.Add(SHORTDESCKEY, shortDesc.ToString());
        dict.Add(MINSPAWNROUNDKEY, minSpawnRound.ToString());
        dict.Add(BONUSLETTERKEY, bonusLetter);

        // Produces a pretty-printed JSON object whose every value is a string.
        return GameDevWare.Serialization.Json.SerializeToString(dict, GameDevWare.Serialization.SerializationOptions.PrettyPrint);
    }
    /// <summary>
    /// Inspector-only input for the context-menu loader just below.
    /// </summary>
    [SerializeField]
    private string fakeBonusString;

    [ContextMenu("Load bonus from string")]
    private void LoadFromString()
    {
        LoadFromString(fakeBonusString);
    }

    public void LoadFromString(string loadString)
    {
        // Every key must be present, or the dictionary indexer throws. Enum.Parse accepts the
        // numeric text SaveToString writes.
        Dictionary<string, string> dict = GameDevWare.Serialization.Json.Deserialize<Dictionary<string, string>>(loadString);
        bonus = (Bonus)Enum.Parse(typeof(Bonus), dict[BONUSKEY]);
        trigger = (Trigger)Enum.Parse(typeof(Trigger), dict[TRIGGERKEY]);
        trigger2 = (Trigger)Enum.Parse(typeof(Trigger), dict[TRIGGER2KEY]);
        // Assigns through the properties, so OnValueChange and the others fire during loading.
        value = float.Parse(dict[VALUEKEY]);
        value2 = float.Parse(dict[VALUE2KEY]);
        value3 = float.Parse(dict[VALUE3KEY]);
        value4 = float.Parse(dict[VALUE4KEY]);
        evolutif = bool.Parse(dict[EVOLUTIFKEY]);
        invisible = bool.Parse(dict[INVISIBLEKEY]);
        shortDesc = dict[SHORTDESCKEY];
        minSpawnRound = int.Parse(dict[MINSPAWNROUNDKEY]);
        bonusLetter = dict[BONUSLETTERKEY];

        // The sprite is not part of the saved data. It is looked up by bonus kind, which needs
        // GameManager to exist.
        sprite = gm.gameData.GetSpriteFromBonus(bonus);
    }

    /// <summary>
    /// Copies a template's settings into this instance through the value properties, so change
    /// callbacks fire. RUSSIANROULETTE and MIME use it on fresh instances, so later changes to a
    /// copy's values stay on that copy. It copies no spawn condition, mini sprite, callbacks,
    /// customAction or captured letters.
    /// </summary>
    public void Setup(BonusSO bonusSO)
    {
        bonus = bonusSO.bonus;
        trigger = bonusSO.trigger;
        trigger2 = bonusSO.trigger2;
        value = bonusSO._value;
        value2 = bonusSO._value2;
        value3 = bonusSO._value3;
        value4 = bonusSO._value4;
        evolutif = bonusSO.evolutif;
        invisible = bonusSO.invisible;
        shortDesc = bonusSO.shortDesc;
        minSpawnRound = bonusSO.minSpawnRound;
        bonusLetter = bonusSO.bonusLetter;
        sprite = bonusSO.sprite;
    }

    /// <summary>
    /// Applies this bonus's effect to PartyData and the party, then reports effect and effectValue.
    /// CHANGELETTERINSCORE, and TRIPLE on any activation that is not a third, return early and skip
    /// the report. Kinds that rely on customAction need OnTrigger to have built it first.
    /// </summary>
    public void DoAction()
    {
        switch (bonus)
        {
            case Bonus.ALCHEMIST:
                gm.party.AddOnlyAWildCard();
                break;
            // Reports twice. It invokes once as IMPROVE, then the final invoke sends SPECIAL. With
            // value 1 the party gains one letter to improve and one special letter.
            case Bonus.FOUR:
                pd.letterToImprove += Mathf.RoundToInt(value);
                effect = EffectType.IMPROVE;
                effectValue = value;
                OnBonusActivate?.Invoke(effect, effectValue);

                pd.specialLetterToAdd += Mathf.RoundToInt(value);
                effect = EffectType.SPECIAL;
                effectValue = value;
                break;
            case Bonus.SIX:
                gm.party.cases.GetCasesScriptFromNb(5).AddMultValue(Mathf.RoundToInt(value));
                effect = EffectType.BASIC;
                effectValue = value;
                break;
            // effectValue is the points gained. With point 120 and value 1.5, point becomes 180
            // and effectValue 60.
            case Bonus.EIGHT:
                double previousPoint = pd.point;
                pd.point = (long)Math.Round(pd.point * value);
                effectValue = (float)(pd.point - previousPoint);
                effect = EffectType.POINT;
                break;
            case Bonus.GETBOLD:
                gm.party.letterBag.SetRandomLetterInBagTo(Mathf.RoundToInt(value), LetterData.LetterBonus.BOLD);
                break;
            case Bonus.GETITALIC:
                gm.party.letterBag.SetRandomLetterInBagTo(Mathf.RoundToInt(value), LetterData.LetterBonus.ITALIC);
                break;
            case Bonus.GETUNDERLINE:
                gm.party.letterBag.SetRandomLetterInBagTo(Mathf.RoundToInt(value), LetterData.LetterBonus.UNDERLINE);
                break;
            case Bonus.QUAD:
                customAction?.Invoke();
                break;
            // Returns here, so no OnBonusActivate is sent.
            case Bonus.CHANGELETTERINSCORE:
                SoundManager.Instance.SetLetterTag(value);
                return;
            case Bonus.AMOREB:
                pd.letterToImprove += Mathf.RoundToInt(value);
                effect = EffectType.IMPROVE;
                effectValue = value;
                break;
            // Raises the value of the party's round life bonus through its setter, so that card's
            // OnValueChange fires.
            case Bonus.BATTERY:
                pd.roundLifeBonusSO.value += Mathf.RoundToInt(value);
                effect = EffectType.BASIC;
                break;
            case Bonus.BIGWORD:
                pd.point += value;
                effect = EffectType.POINT;
                effectValue = value;
                break;
            case Bonus.BMOREA:
                pd.AddDiscard(Mathf.RoundToInt(value));
                effect = EffectType.REROLL;
                effectValue = value;
                break;
            case Bonus.CONSONANT:
                IncreaseAllLetter("consonne", Mathf.RoundToInt(value));
                break;
            case Bonus.COOKING:
                // Adds points to every letter in hand, then raises RefreshLetter so listeners can
                // redraw them.
                gm.party.letter.ForAllLetterInHand(ls => { ls.letterData.AddPoint(Mathf.RoundToInt(value)); });
                EventBus<RefreshLetter>.Trigger(new RefreshLetter());
                break;
            case Bonus.COPYFIRSTLETTER:
                // Gives the party a new letter with the same index and letter bonus as the first
                // letter in the cases, plus value extra points.
                LetterData firstLetter = gm.party.cases.GetFirstLetter();
                LetterData newLetter = new LetterData(firstLetter.indexOfLetter, firstLetter.points + Mathf.RoundToInt(value));
                newLetter.letterBonus = firstLetter.letterBonus;
                gm.party.AddNewLetter(newLetter);
                effect = EffectType.BASIC;
                break;
            case Bonus.EASYMODE:
                pd.ReduceDifficulty(Mathf.RoundToInt(value));
                break;
            case Bonus.EMPTYDISCARD:
                // Reads mult before doubling, which equals the amount added: mult 5 becomes 10 and
                // effectValue is 5. Clearing trigger afterwards stops the first slot from matching
                // again, while trigger2 still can.
                effectValue = (float)pd.mult;
                effect = EffectType.MULT;
                pd.mult *= 2;
                pd.point *= 2;
                trigger = Trigger.NULL;
                break;
            case Bonus.EXTRABOLD:
                pd.AddBoldBonus(Mathf.RoundToInt(value));
                break;
            case Bonus.FIRSTLETTER:
                // value grows permanently on each activation. With value 2 and value2 1, the first
                // activation adds 3 points and the next adds 4.
                value += value2;
                pd.point += value;
                effect = EffectType.POINT;
                effectValue = value;
                break;
            case Bonus.HIGHLIGHTED:
                // underlineBonus is kept as a percentage, so value 0.5 adds 50.
                pd.AddUnderlineBonus(Mathf.RoundToInt(value * 100));
                break;
            case Bonus.HORIZONTAL:
                pd.AddItalicBonus(Mathf.RoundToInt(value));
                break;
            case Bonus.LEGENDARY:
                pd.specialLetterToAdd += Mathf.RoundToInt(value);
                effect = EffectType.SPECIAL;
                effectValue = value;
                break;
            case Bonus.LEVELUP:
                pd.letterToImprove += Mathf.RoundToInt(value);
                effect = EffectType.IMPROVE;
                effectValue = value;
                break;
            case Bonus.LILWORD:
                // effectValue is the increase. With mult 4 and value 1.5, mult becomes 6 and
                // effectValue 2.
                effectValue = (float)(pd.mult * (value - 1.0f));
                effect = EffectType.MULT;
                pd.mult *= value;
                break;
            case Bonus.MIME:
                customAction?.Invoke();
                break;
            case Bonus.MULT:
                pd.mult += value;
                effectValue = value;
                effect = EffectType.MULT;
                break;
            case Bonus.POINT:
                pd.point += value;
                effect = EffectType.POINT;
                effectValue = value;
                break;
            case Bonus.RUSSIANROULETTE:
                // Excludes this card and the MIME template from the draw. Each drawn bonus is
                // cloned with Setup before being added, so the database entries themselves are
                // never handed to the party.
                List<BonusSO> forbidden = new List<BonusSO>() { this, gm.gameData.bonusDB.GetBonusSOFromBonus(Bonus.MIME) };
                foreach (BonusSO bonus in gm.gameData.bonusDB.GetRandomBonus(Mathf.RoundToInt(value), forbidden))
                {
                    BonusSO temp = ScriptableObject.CreateInstance<BonusSO>();
                    temp.Setup(bonus);
                    gm.party.AddBonus(temp, null);
                }
                break;
            case Bonus.SAMELENGTH:

                // value4 holds the length OnTrigger recorded for the current word. When it equals
                // the last stored word's length, value grows by value2 for this and all later
                // activations.
                if (pd.words.Count > 0 && value4 == pd.words[pd.words.Count - 1].word.Length)
                {
                    value += value2;
                }

                pd.mult += value;

                effectValue = value;
                effect = EffectType.MULT;
                break;
            case Bonus.SCOREDISCARD:
                customAction?.Invoke();
                break;
            case Bonus.SPECIAL:
                // Adds points to every party letter that shows the same letter as the captured
                // one, except that instance.
                IncreaseLetter(bonusLetterData, Mathf.RoundToInt(value));
                break;
            case Bonus.SINWORD:
                pd.mult += value;
                effectValue = value;
                effect = EffectType.MULT;
                break;
            case Bonus.TRASHCAN:
                pd.roundDiscardBonusSO.value += value;
                effect = EffectType.BASIC;
                break;
            case Bonus.TRIGGERENERGY:
                // These three cases lower an index on PartyData by one, then ask the case UI to
                // refresh the bonus card tied to that index.
                pd.AddLifeBonusIndex(-1);
                EventBus<RefreshCaseBonuses>.Trigger(new RefreshCaseBonuses() { bonusSO = pd.lifeBonusSO });
                break;
            case Bonus.TRIGGERLETTER:
                pd.AddLetterToImproveIndex(-1);
                EventBus<RefreshCaseBonuses>.Trigger(new RefreshCaseBonuses() { bonusSO = pd.improveLetterBonusSO });
                break;
            case Bonus.TRIGGERSPECIAL:
                pd.AddSpecialLetterBonusIndex(-1);
                EventBus<RefreshCaseBonuses>.Trigger(new RefreshCaseBonuses() { bonusSO = pd.specialLetterBonusSO });
                break;
            case Bonus.UNIQUELETTER:
                pd.uniqueLetter = true;
                pd.getBetterLetter = true;
                break;
            case Bonus.VOWEL:
                IncreaseAllLetter("voyelle", Mathf.RoundToInt(value));
                break;
            case Bonus.ADDMULT:
                pd.mult += value;
                effectValue = value;
                effect = EffectType.MULT;
                break;
            case Bonus.IMPROVEMULT:
                customAction?.Invoke();
                break;
            case Bonus.ADDPOINT:
                pd.point += value;
                effectValue = value;
                effect = EffectType.POINT;
                break;
            case Bonus.ITALIC:
                pd.mult += pd.italicBonus;
                effectValue = pd.italicBonus;
                effect = EffectType.MULT;
                break;
            case Bonus.UNDERLINE:
                // underlineBonus is a percentage. With mult 10 and underlineBonus 150, mult
                // becomes 15 and effectValue 5, both rounded.
                effectValue = (float)Math.Round(pd.mult * (pd.underlineBonus * 0.01f - 1.0f));
                effect = EffectType.MULT;
                pd.mult = (float)Math.Round(pd.mult * pd.underlineBonus * 0.01f);
                break;
            case Bonus.IMPROVELETTER:
                pd.letterToImprove += (int)value;
                effect = EffectType.IMPROVE;
                effectValue = value;
                break;
            case Bonus.SPECIALLETTER:
                pd.specialLetterToAdd += (int)value;
                effect = EffectType.SPECIAL;
                effectValue = value;
                break;
            case Bonus.ADDLIFE:
                pd.AddLives((int)value);
                effect = EffectType.ENERGY;
                effectValue = value;
                break;
            case Bonus.ADDDISCARD:
                pd.AddDiscard(Mathf.RoundToInt(value));
                effect = EffectType.REROLL;
                effectValue = value;
                break;
            case Bonus.ADDCASEENERGY:
                pd.AddLives(Mathf.RoundToInt(value));
                effect = EffectType.ENERGY;
                effectValue = value;
                break;
            case Bonus.ALONE:
                pd.letterToImprove += (int)value;
                effect = EffectType.IMPROVE;
                effectValue = value;
                break;
            case Bonus.CASHMACHINE:
                customAction?.Invoke();
                break;
            case Bonus.CONSECUTIVE:
                pd.mult += value;
                effect = EffectType.MULT;
                effectValue = value;
                break;
            case Bonus.HAND:
                pd.mult += value;
                effect = EffectType.MULT;
                effectValue = value;
                break;
            case Bonus.IMPROVEMENT:
                customAction?.Invoke();
                break;
            case Bonus.MOREBONUS:
                pd.freeBonusReroll += (int)value;
                break;
            case Bonus.MORECHOICE:
                pd.letterCount += (int)value;
                break;
            case Bonus.MULTCONSONANT:
                pd.mult += value;
                effect = EffectType.MULT;
                effectValue = value;
                break;
            case Bonus.MULTVOWEL:
                pd.mult += value;
                effect = EffectType.MULT;
                effectValue = value;
                break;
            case Bonus.NRG:
                // value2 counts activations. Each time it reaches value3 the party gains value
                // lives and the counter drops by value3. With value3 3, the third activation
                // grants lives and the counter returns to 0.
                value2++;
                if (value2 >= value3)
                {
                    pd.AddLives((int)value);
                    effect = EffectType.ENERGY;
                    effectValue = value;
                    value2 -= value3;
                }
                else
                {
                    effect = EffectType.BASIC;
                    effectValue = 0;
                }

                break;
            case Bonus.RESERVE:
                pd.mult += value;
                effect = EffectType.MULT;
                effectValue = value;
                break;
            case Bonus.SAVING:
                // Adds the number of discards left to mult.
                pd.mult += pd.discard;
                effect = EffectType.MULT;
                effectValue = pd.discard;
                break;
            case Bonus.SERVED:
                customAction?.Invoke();
                break;
            case Bonus.TRIPLE:

                // value3 counts activations and every one consumes the oldest queued letter. Only
                // every third activation, such as the 3rd or 6th, adds value points to that letter
                // and reports. The others drop it and return without a report.
                value3++;

                if (value3 % 3 != 0)
                {
                    letterDataList.RemoveAt(0);
                    return;
                }
                letterDataList[0].AddPoint(Mathf.RoundToInt(value));
                EventBus<RefreshLetter>.Trigger(new RefreshLetter());
                letterDataList.RemoveAt(0);

                effect = EffectType.BASIC;
                effectValue = 1;

                break;
            case Bonus.ZORRO:
                // Runs everything ZORRO's OnTrigger accumulated, then empties the delegate so the
                // next round starts fresh.
                customAction?.Invoke();
                customAction = null;
                break;
            case Bonus.EXCLAMATION:
                pd.point += value;
                effect = EffectType.POINT;
                effectValue = value;
                break;
            case Bonus.JOKER:
                pd.jokerToAdd += (int)value;
                break;
            case Bonus.WTF:
                pd.exclamationToAdd += (int)value;
                break;
            case Bonus.TEN:
                // Adds exactly one case, whatever value holds.
                gm.party.cases.AddCase(1);
                break;
            case Bonus.PEREC:
                customAction?.Invoke();
                break;
            case Bonus.TARGET:
                // Same as LILWORD but with rounding: mult 3 and value 2.5 give effectValue 5 and
                // mult 7.5.
                effectValue = (float)Math.Round(pd.mult * (value - 1.0f));
                effect = EffectType.MULT;
                pd.mult *= value;
                break;
        }
        OnBonusActivate?.Invoke(effect, effectValue);
    }

    /// <summary>
    /// Decides whether this bonus takes part in an event. A case that returns leaves the bonus out;
    /// a case that breaks reaches the shared add to tbe.list at the end. TRIPLE instead places
    /// itself and returns. Several cases also store data in values or fields for DoAction to use.
    /// </summary>
    public void OnTrigger(TriggerBonusEvent tbe)
    {
        if (tbe.triggerType != trigger && tbe.triggerType != trigger2)
        {
            return;
        }

        switch (bonus)
        {
            case Bonus.ALCHEMIST:
                // Joins only when exactly three letters were discarded.
                if(tbe.discardedLetters.Count != 3)
                {
                    return;
                }
                break;
            case Bonus.FOUR:
                if (tbe.finalWord.Length != 4)
                {
                    return;
                }
                break;
            case Bonus.SIX:
                if (tbe.finalWord.Length != 6)
                {
                    return;
                }
                break;
            case Bonus.EIGHT:
                if (tbe.finalWord.Length != 8)
                {
                    return;
                }
                break;
            case Bonus.QUAD:
                // For words under 5 letters the action multiplies points by value. For longer
                // words it first halves value permanently, never below 1. With value 4 and a
                // 6-letter word, value becomes 2 and points double.
                customAction = null;
                if(tbe.finalWord.Length < 5)
                {
                    customAction += () =>
                    {
                        double previousPoint = pd.point;
                        pd.point = (float)Math.Round(pd.point * value);
                        effect = EffectType.POINT;
                        effectValue = (float)(pd.point - previousPoint);
                    };
                }
                else
                {
                    customAction += () =>
                    {
                        value = Mathf.Max(1, value * 0.5f);
                        double previousPoint = pd.point;
                        pd.point = (float)Math.Round(pd.point * value);
                        effect = EffectType.POINT;
                        effectValue = (float)(pd.point - previousPoint);
                    };
                }
                break;
            case Bonus.AMOREB:

                // Counts letters found in LetterData's vowel and consonant lists. Joins when
                // vowels are at least as many as consonants, so letters in neither list are
                // ignored.
                int vowelCount = NbVowel(tbe.finalWord);
                int consCount = NbConsonant(tbe.finalWord);

                if (vowelCount < consCount)
                {
                    return;
                }
                break;
            case Bonus.ADDCASEENERGY:
                // These four kinds join only when the event's case holds a letter.
                if (!tbe.casesScript._gotLetter)
                {
                    return;
                }
                break;
            case Bonus.SPECIALLETTER:
                if (!tbe.casesScript._gotLetter)
                {
                    return;
                }
                break;
            case Bonus.IMPROVELETTER:
                if (!tbe.casesScript._gotLetter)
                {
                    return;
                }
                break;
            case Bonus.ADDMULT:
                if (!tbe.casesScript._gotLetter)
                {
                    return;
                }
                break;
            case Bonus.IMPROVEMULT:
                // Needs a letter in the case and an ITALIC one. The action adds the party's italic
                // bonus to that case's mult.
                if (!tbe.casesScript._gotLetter || tbe.casesScript.letterData.letterBonus != LetterData.LetterBonus.ITALIC)
                {
                    return;
                }
                customAction = null;
                customAction += () =>
                {
                    tbe.casesScript.AddMultValue(pd.italicBonus);
                    effect = EffectType.BASIC;
                    effectValue = pd.italicBonus;
                };
                break;
            case Bonus.MULT:

                // The letter from GetLetter must equal one of these lowercase strings exactly.
                if (!new List<string>() { "m", "u", "l", "t" }.Contains(tbe.letterScripts.letterData.GetLetter()))
                {
                    return;
                }

                break;
            case Bonus.POINT:

                if (!new List<string>() { "p", "o", "i", "n", "t" }.Contains(tbe.letterScripts.letterData.GetLetter()))
                {
                    return;
                }

                break;
            case Bonus.BIGWORD:
                // BIGWORD joins when the word has at least _value2 letters. LILWORD below joins
                // when it has at most _value2.
                if (tbe.finalWord.Length < _value2)
                {
                    return;
                }
                break;
            case Bonus.LILWORD:
                if (tbe.finalWord.Length > _value2)
                {
                    return;
                }
                break;
            case Bonus.BMOREA:

                // Joins when vowels do not outnumber consonants, the reverse of AMOREB.
                int bMOREAvowelCount = NbVowel(tbe.finalWord);
                int bMOREAconsCount = NbConsonant(tbe.finalWord);

                if (bMOREAvowelCount > bMOREAconsCount)
                {
                    return;
                }

                break;
            case Bonus.MIME:
                List<BonusSO> bso = pd.bonuses;
                // Needs at least two bonuses. The action reads the same list when it runs and
                // clones the entry before the last one at that moment.
                if (bso.Count <= 1)
                {
                    return;
                }
                customAction = null;
                customAction += () =>
                {
                    BonusSO temp = ScriptableObject.CreateInstance<BonusSO>();
                    temp.Setup(bso[bso.Count - 2]);
                    gm.party.AddBonus(temp, null);
                };
                break;
            case Bonus.EMPTYDISCARD:
                // Joins only when the party has no lives left, zero or below.
                if (pd.lives > 0)
                {
                    return;
                }
                break;
            case Bonus.FIRSTLETTER:
                // Needs more than one stored word, and the current word must start with the same
                // character as the last stored word.
                if (pd.words.Count > 1 && tbe.finalWord.Substring(0, 1) == pd.words[pd.words.Count - 1].word.Substring(0, 1))
                {
                    break;
                }
                return;
            case Bonus.SAMELENGTH:
                // Always joins. It records the current word length for DoAction's comparison.
                value4 = tbe.finalWord.Length;
                break;
            case Bonus.SCOREDISCARD:
                // First slot: adds the discarded letters' points to value4. For each full value2
                // points, value grows by value3 and the remainder is kept. With value2 10, value3
                // 1, value4 3 and 15 points discarded, value rises by 1 and value4 ends at 8.
                // Second slot: adds value to points. If both slots hold the same trigger, the
                // second block replaces the first action.
                if (tbe.triggerType == trigger)
                {
                    customAction = null;
                    customAction += () =>
                    {
                        foreach (LetterData letter in tbe.discardedLetters)
                        {
                            value4 += letter.points;
                        }

                        while (value4 >= value2)
                        {
                            value += value3;
                            value4 -= value2;
                        }

                        effect = EffectType.BASIC;
                        effectValue = 0;
                    };
                }

                if (tbe.triggerType == trigger2)
                {
                    customAction = null;
                    customAction += () =>
                    {
                        pd.point += value;
                        effect = EffectType.POINT;
                        effectValue = value;
                    };
                }


                break;
            case Bonus.SINWORD:
                if (pd.words.Count < 1)
                {
                    return;
                }
                // value grows permanently by the length difference with the last stored word: 5
                // then 8 letters adds 3.
                value += Mathf.Abs(pd.words[pd.words.Count - 1].word.Length - tbe.finalWord.Length);
                break;
            case Bonus.SPECIAL:
                bonusLetterData = tbe.letterData;
                break;
            case Bonus.LUCKYSLOT:
                // value is a percent chance: with 25, it joins when the random draw is at most
                // 0.25. It then adds itself to the list and activates the case's bonuses with it.
                // After the break, the common add at the end appends it once more.
                if(MyRandom.Range(0, 1.0f) > value * 0.01f)
                {
                    return;
                }
                tbe.list.Add(this);
                tbe.casesScript.ActivateBonuses(tbe.list);
                break;
            case Bonus.ALONE:
                if (tbe.discardedLetters.Count != 1)
                {
                    return;
                }
                break;
            case Bonus.CASHMACHINE:
                // First slot: the action adds value to mult. Second slot: value grows by value2
                // for each improved discarded letter and by value3 for each special one. A letter
                // that is both counts for both.
                customAction = null;
                if (tbe.triggerType == trigger)
                {
                    customAction += () =>
                    {
                        pd.mult += value;
                        effect = EffectType.MULT;
                        effectValue = value;
                    };
                }

                if (tbe.triggerType == trigger2)
                {
                    customAction += () =>
                    {
                        foreach (LetterData letter in tbe.discardedLetters)
                        {
                            if (letter.IsImprove)
                            {
                                value += value2;
                            }
                            if (letter.IsSpecial)
                            {
                                value += value3;
                            }
                        }
                        effect = EffectType.BASIC;
                        effectValue = value;
                    };
                }

                break;
            case Bonus.CONSECUTIVE:
                // Stores every letter it sees, so a run of equal letters keeps matching. It joins
                // only when the letter repeats the one just before.
                string previousLetter = bonusLetter;
                bonusLetter = tbe.letterScripts.letterData.GetLetter();
                if (previousLetter != bonusLetter)
                {
                    return;
                }
                break;
            case Bonus.IMPROVEMENT:
                // First slot: joins only for an improved or special letter, and grows value by
                // value2 and/or value3 right away. The action only reports. Second slot: the
                // action adds value to points.
                customAction = null;
                if (tbe.triggerType == trigger)
                {
                    if (!tbe.letterScripts.letterData.IsImprove && !tbe.letterScripts.letterData.IsSpecial)
                    {
                        return;
                    }
                    if (tbe.letterScripts.letterData.IsImprove)
                    {
                        value += value2;
                    }
                    if (tbe.letterScripts.letterData.IsSpecial)
                    {
                        value += value3;
                    }
                    customAction += () =>
                    {
                        effect = EffectType.BASIC;
                        effectValue = value;
                    };
                }

                if (tbe.triggerType == trigger2)
                {
                    customAction += () =>
                    {
                        pd.point += value;
                        effect = EffectType.POINT;
                        effectValue = value;
                    };
                }

                break;
            case Bonus.MULTCONSONANT:
                if (!tbe.letterScripts.letterData.IsConsonne)
                {
                    return;
                }
                break;
            case Bonus.MULTVOWEL:
                if (!tbe.letterScripts.letterData.IsVoyelle)
                {
                    return;
                }
                break;
            case Bonus.NRG:
                if (!new List<string>() { "n", "r", "g" }.Contains(tbe.letterScripts.letterData.GetLetter()))
                {
                    return;
                }
                break;
            case Bonus.RESERVE:
                // Sets value to the lowest points among the event's letters, with first seeding it
                // from the first letter. With no letters, value stays 0.
                value = 0;
                bool first = true;
                foreach (LetterData letter in tbe.letters.GetLetters())
                {
                    if(letter.points < value || first)
                    {
                        value = letter.points;
                    }
                    first = false;
                }
                break;
            case Bonus.SERVED:
                // First slot: value grows by value2, then the new value is added to mult. Second
                // slot: value drops by value3, never below 0.
                customAction = null;
                if (tbe.triggerType == trigger)
                {
                    customAction += () =>
                    {
                        value += value2;
                        pd.mult += value;
                        effect = EffectType.MULT;
                        effectValue = value;
                    };
                }
                if (tbe.triggerType == trigger2)
                {
                    customAction += () =>
                    {
                        value -= value3;
                        value = Mathf.Max(0, value);
                        effect = EffectType.BASIC;
                        effectValue = value;
                    };
                }
                break;
            case Bonus.TRIPLE:
                // Queues the letter for DoAction. If the list already holds an ADDPOINT bonus,
                // inserts itself just before the last such entry and returns so it is not added
                // again. Otherwise it reaches the common add at the end.
                letterDataList.Add(tbe.letterScripts.letterData);

                for (int i = tbe.list.Count - 1; i >= 0; i--)
                {
                    if (tbe.list[i].bonus == Bonus.ADDPOINT)
                    {
                        tbe.list.Insert(i, this);
                        return;
                    }
                }

                break;
            case Bonus.ZORRO:
                // First slot only accepts a "z" letter and queues an action that grows value by
                // value2. Second slot queues adding value to mult. Actions pile up until DoAction
                // runs them and clears customAction.
                if (tbe.triggerType == trigger)
                {
                    if (tbe.letterData.GetLetter() != "z")
                    {
                        return;
                    }
                    customAction += () =>
                    {
                        value += value2;
                        effect = EffectType.BASIC;
                        effectValue = value;
                    };
                }

                if (tbe.triggerType == trigger2)
                {
                    customAction += () =>
                    {
                        pd.mult += value;
                        effect = EffectType.MULT;
                        effectValue = value;
                    };
                }

                break;
            case Bonus.TARGET:
                customAction = null;
                // First slot joins only when the word length equals the target in value2. Second
                // slot picks a new target and returns without joining.
                if (tbe.triggerType == trigger)
                {
                    if (tbe.finalWord.Length != value2)
                    {
                        return;
                    }
                }
                if (tbe.triggerType == trigger2)
                {
                    value2 = MyRandom.Range(3, 9);
                    return;
                }
                break;
            case Bonus.PEREC:
                customAction = null;
                // A word without a lowercase "e" queues a mult multiplication by value. A word
                // with one clears trigger for good, so the first slot stops matching, and the
                // action only reports BASIC.
                if (!tbe.finalWord.Contains("e"))
                {
                    customAction += () =>
                    {
                        effectValue = (float)Math.Round(pd.mult * (value - 1.0f));
                        effect = EffectType.MULT;
                        pd.mult *= value;
                    };  
                }
                else
                {
                    trigger = Trigger.NULL;
                    customAction += () =>
                    {
                        effect = EffectType.BASIC;
                    };
                }
                break;
            case Bonus.TEN:
                break;
        }
        // Every case that did not return ends here, so the bonus is added once for this event.
        tbe.list.Add(this);
    }

    /// <summary>
    /// Fills the {4} slot of the translated description. It returns "_" before GameManager exists
    /// and "" for cards that have no live value. The word-based cards read the last stored word,
    /// or "" before the first word.
    /// </summary>
    private string _currently
    {
        get
        {
            if(GameManager.instance == null)
            {
                return "_";
            }

            switch (bonus)
            {
                case Bonus.EXTRABOLD:
                    return pd.boldBonus.ToString();
                case Bonus.HIGHLIGHTED:
                    return "x" + (pd.underlineBonus * 0.01f).ToString();
                case Bonus.HORIZONTAL:
                    return pd.italicBonus.ToString();
                case Bonus.TRASHCAN:
                    return pd.roundDiscardBonusSO._value.ToString();
                case Bonus.BATTERY:
                    return pd.roundLifeBonusSO._value.ToString();
                case Bonus.MORECHOICE:
                    return pd.letterCount.ToString();
                case Bonus.SAVING:
                    return pd.discard.ToString();
                case Bonus.TRIPLE:
                    // Shows progress toward the next third activation: value3 7 displays "1".
                    return (value3 % 3).ToString();
                case Bonus.FIRSTLETTER:
                case Bonus.SAMELENGTH:
                case Bonus.SINWORD:
                    return pd.words.Count > 0 ? pd.words[pd.words.Count - 1].word : "";
            }

            return "";
        }
    }

    /// <summary>
    /// Fills {0} of shortDesc with value, for example "+{0}" with value 3 gives "+3".
    /// </summary>
    public string coockedShortDesc
    {
        get { return string.Format(shortDesc, value); }
    }

    /// <summary>
    /// Uses the enum name, so renaming a Bonus member changes its translation key.
    /// </summary>
    public string nameKey
    {
        get { return $"bonus_name_{bonus}"; }
    }

    public string descKey
    {
        get { return $"bonus_desc_{bonus}"; }
    }

    /// <summary>
    /// Places {0} to {3} take the raw values and {4} takes the live text from _currently.
    /// </summary>
    public string translatedDesc
    {
        get { return string.Format(Translation.Get(descKey), _value, _value2, _value3, _value4, _currently); }
    }

    public string translatedName
    {
        get { return Translation.Get(nameKey); }
    }

    /// <summary>
    /// Every set fires OnValueChange with the new value, even when it is unchanged. Both OnTrigger
    /// and DoAction change value through this setter, so listeners see each step.
    /// </summary>
    public float value
    {
        get { return _value; }
        set 
        {
            _value = value;
            OnValueChange?.Invoke(_value);
        }
    }
    public float value2
    {
        get { return _value2; }
        set 
        { 
            _value2 = value;
            OnValue2Change?.Invoke(_value2);
        }
    }
    public float value3
    {
        get { return _value3; }
        set 
        { 
            _value3 = value;
            OnValue3Change?.Invoke(_value3);
        }
    }
    public float value4
    {
        get { return _value4; }
        set 
        { 
            _value4 = value;
            OnValue4Change?.Invoke(_value4);
        }
    }

    /// <summary>
    /// Compares each character, as a one-character string, with each entry of LetterData.voyelle
    /// and counts one per matching entry. NbConsonant below does the same with the consonant list.
    /// </summary>
    private int NbVowel(string word)
    {
        int count = 0;

        foreach (char c in word)
        {
            foreach (string letter in LetterData.voyelle)
            {
                if (letter == c.ToString())
                {
                    count++;
                }
            }
        }
        return count;
    }

    private int NbConsonant(string word)
    {
        int count = 0;

        foreach (char c in word)
        {
            foreach (string letter in LetterData.consonne)
            {
                if (letter == c.ToString())
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Returns true for NONE, and for NOTFIRST once the party owns at least one bonus.
    /// </summary>
    public bool CanSpawn()
    {
        switch (spawnCondition)
        {
            case SpawnCondition.NONE:
                return true;
            case SpawnCondition.NOTFIRST:
                return pd.bonuses.Count > 0;
        }
        return false;
    }

    /// <summary>
    /// type selects vowels with "voyelle" or consonants with "consonne". Any other string leaves
    /// every letter unchanged.
    /// </summary>
    private void IncreaseAllLetter(string type, int value)
    {
        bool voyelle = type == "voyelle";
        bool conso = type == "consonne";

        foreach (LetterData letter in gm.party.GetAllLetters())
        {
            if (letter.IsVoyelle && voyelle)
            {
                letter.AddPoint(value);
            }
            if (letter.IsConsonne && conso)
            {
                letter.AddPoint(value);
            }
        }
    }

    /// <summary>
    /// Adds value to every party letter showing the same letter as ld, skipping ld itself.
    /// </summary>
    public void IncreaseLetter(LetterData ld, int value)
    {
        string letter = ld.GetLetter();

        foreach (LetterData letterData in gm.party.GetAllLetters())
        {
            if (letterData.GetLetter() == letter && letterData != ld)
            {
                letterData.AddPoint(value);
            }
        }
    }

}
