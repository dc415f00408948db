/*
 * Offers three random bonus cards with a chat-poll readout, where a first click preselects a card
 * and a second click confirms it, and allows paid or free rerolls. Show slides the panel in, draws
 * a hand and rebuilds the icons of owned bonuses. Confirming adds a copy of the chosen bonus to
 * the party, and its callback fires the party state machine's Continue trigger. Votes arriving
 * through twitchManager.onPoll are counted per option and shown as percentages.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using TMPro;

public class BonusPanel : MonoBehaviour
{
    [SerializeField] private BonusItem bonusCardLeft;
    [SerializeField] private BonusItem bonusCardMiddle;
    [SerializeField] private BonusItem bonusCardRight;
    [SerializeField] private BonusPanelClicker[] bonusPanelClickers;
    [SerializeField] private TextMeshPro percentLeft;
    [SerializeField] private TextMeshPro percentMiddle;
    [SerializeField] private TextMeshPro percentRight;
    [SerializeField] private TextMeshPro percentReroll;
    [SerializeField] private TextMeshPro twitchHelp;

    private GameManager gm => GameManager.instance;

    [SerializeField] BonusItem bonusPrefab;
    [SerializeField] Transform[] content;
    [SerializeField] Transform deck;
    [SerializeField] GameObject freeReroll;
    List<GameObject> bonuses = new List<GameObject>();
    List<BonusSO> bonusSOs = new List<BonusSO>();
    /// <summary>
    /// Four vote counters: the left, middle and right cards, then reroll. A poll choice n
    /// increments entry n - 1.
    /// </summary>
    List<int> pollValue = new List<int>();

    /// <summary>
    /// -1 means nothing preselected. Clicking the already preselected card confirms it.
    /// </summary>
    int selectedItem = -1;
    private int total = 0;
    const string percentFormat = "0";

    /// <summary>
    /// Set on confirm and cleared in OnEnable, so each showing accepts one choice only.
    /// </summary>
    bool bonusChosen = false;

    PartyData pd => GameManager.instance.partyData;
    /// <summary>
    /// Copied from party data in Show and decremented only here, so spending a free reroll leaves
    /// the party value unchanged.
    /// </summary>
    int freeRerollValue = 0;

    private void OnEnable()
    {
        gm.twitchManager.onPoll += OnPoll;
        twitchHelp.gameObject.SetActive(gm.twitchManager.isConnected);
        bonusChosen = false;
    }

    private void OnDisable()
    {
        gm.twitchManager.onPoll -= OnPoll;
    }

    private void InitPoll()
    {
        pollValue.Clear();
        pollValue.Add(0);
        pollValue.Add(0);
        pollValue.Add(0);
        pollValue.Add(0);

        // Refreshes the labels without counting a vote. All counts are zero at this point, so
        // every label reads 0% whatever total holds.
        OnPoll(-1);
        total = 0;
    }

    private void PunchSeq(Transform trans)
    {
        Sequence seq = DOTween.Sequence();
        seq.Append(trans.DOPunchScale(Vector3.one * 0.1f, 0.1f, 10));
        // Restores the scale after the punch, so overlapping punches cannot leave a label resized.
        seq.AppendCallback(()=> { trans.localScale = Vector3.one; });
        seq.Play();
    }

    private void OnPoll(int choice)
    {
        PunchSeq(percentLeft.transform);
        PunchSeq(percentMiddle.transform);
        PunchSeq(percentRight.transform);
        PunchSeq(percentReroll.transform);

        if (choice != -1)
        {
            // choice must be 1 to 4 here. Votes are counted even while disconnected, but the
            // labels stay blank.
            pollValue[choice - 1]++;
            total++;
        }

        if (!gm.twitchManager.isConnected)
        {
            percentLeft.text = "";
            percentMiddle.text = "";
            percentRight.text = "";
            percentReroll.text = "";
            return;
        }
        

        int highestValue = GetHighestValue();

        //format
        percentLeft.text = FormatString(0, "1",highestValue);
        percentMiddle.text = FormatString(1, "2", highestValue);
        percentRight.text = FormatString(2, "3", highestValue);
        percentReroll.text = FormatString(3, "R", highestValue);
    }

    private string FormatString(int index,string letter, int highestValue)
    {
        string formatNormal = "<color=#FFF>({0})</color> {1}";
        string formatHighest = "<color=#FFF>({0})</color> <wave>{1}</wave>";

        string formatString = formatNormal;

        // The highlighted format goes to every option tied for the top count, and to none while
        // all counts are zero.
        if (pollValue[index] == highestValue && highestValue != 0)
        {
            formatString = formatHighest;

        }
        
        // Example: option 1 with 3 of 4 votes gives "(1) 75%", with the number in white.
        return string.Format(formatString, letter, GetPercentString(pollValue[index]));
    }

    private string GetPercentString(float value)
    {
        if (total != 0)
        {
            // The "0" format rounds to whole percent: 1 of 3 votes gives 33.33, shown as "33%".
            return (100 * value / total).ToString(percentFormat) + "%";
        }
        else
        {
            return "0%";
        }
    }

    private int GetHighestValue()
    {
        int highest = 0;
        foreach (var bp in pollValue)
        {
            highest = Mathf.Max(highest, bp);
        }
        return highest;
        
    }

    public void Show()
    {
        //TweenShow
        var pos = transform.localPosition;
        // The panel starts at y 15 and moves to 1 over 0.6 s. The deck waits out that delay before
        // sliding from x -13 to -8.45.
        pos.y = 15;
        transform.localPosition = pos;
        transform.DOLocalMoveY(1, 0.6f).SetEase(Ease.InOutSine);

        var posdeck = deck.localPosition;
        posdeck.x = -13f;
        deck.localPosition = posdeck;
        deck.DOLocalMoveX(-8.45f, 0.2f).SetDelay(0.6f);

        freeRerollValue = pd.freeBonusReroll;

        // The first hand excludes no previous cards.
        SetRandomBonuses(new List<BonusSO.Bonus>());
        SetPreviousBonuses();

        //Work on economy bonus
        pd.AddDiscard(0);
        pd.AddLives(0);
    }

    bool GotSame(List<BonusSO> l, BonusSO.Bonus bb)
    {
        if (l == null)
        {
            return false;
        }

        if (l.Count == 0)
        {
            return false;
        }

        foreach (var item in l)
        {
            if (item.bonus == bb)
            {
                return true;
            }
        }

        return false;
    }

    private void SetRandomBonuses(List<BonusSO.Bonus> previous)
    {
        bonusSOs.Clear();

        for (int i = 0; i < 3; i++)
        {
            // Each slot draws one eligible bonus and redraws while it matches a card of the
            // replaced hand or one already in this hand. The three cards are therefore distinct
            // and all new after a reroll, which needs enough eligible bonuses for the loop to
            // finish.
            var bso = gm.gameData.bonusDB.GetRandomBonus(1, pd.bonuses)[0];
            while (previous.Contains(bso.bonus) || GotSame(bonusSOs, bso.bonus))
            {
                bso = gm.gameData.bonusDB.GetRandomBonus(1, pd.bonuses)[0];
            }

            bonusSOs.Add(bso);
        }

        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.bonusArrive);

        bonusCardLeft.Setup(bonusSOs[0]);
        // The cards move in along x to 1 over 0.3 s, each starting 0.2 s after the previous one.
        bonusCardLeft.transform.DOLocalMoveX(1f, 0.3f).From(20, isRelative:true);
        bonusCardMiddle.Setup(bonusSOs[1]);
        bonusCardMiddle.transform.DOLocalMoveX(1f, 0.3f).From(20, isRelative: true).SetDelay(0.2f);
        bonusCardRight.Setup(bonusSOs[2]);
        bonusCardRight.transform.DOLocalMoveX(1f, 0.3f).From(20, isRelative: true).SetDelay(0.4f);

        // The free reroll button shows only while free rerolls remain. A new hand also resets the
        // poll and clears any preselection.
        freeReroll.SetActive(freeRerollValue>0);
        InitPoll();
        PreSelectBonus(-1);
    }
    
    private void SetPreviousBonuses()
    {
        //Delete bonus
        foreach (var item in bonuses)
        {
            Destroy(item);
        }
        bonuses.Clear();

        //Load all bonus into bonus list
        var placed = 0;
        for (int i = 0; i < pd.bonuses.Count; i++)
        {
            if (!pd.bonuses[i].invisible)
            {
                // Three icons per row: placed 0–2 go to content[0] and 3–5 to content[1].
                // Invisible bonuses are skipped and use no slot.
                var newbonus = Instantiate(bonusPrefab, content[Mathf.FloorToInt(placed / 3)]);
                newbonus.Setup(pd.bonuses[i]);
                newbonus.gameObject.SetActive(true);
                bonuses.Add(newbonus.gameObject);
                placed++;
            }
        }

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        //TweenHide
        var pos = transform.localPosition;
        pos.y = 0;
        transform.localPosition = pos;
        transform.DOLocalMoveY(15, 0.3f).SetEase(Ease.InOutSine);

        gameObject.SetActive(false);
    }

    public void SelectTop()
    {
        // The first click on a card preselects it and a second click confirms it. SelectMiddle and
        // SelectBottom do the same for slots 1 and 2.
        if (selectedItem == 0)
        {
            SelectBonus(bonusSOs[0]);
        }
        else
        {
            PreSelectBonus(0);
        }
    }

    public void SelectMiddle()
    {
        if (selectedItem == 1)
        {
            SelectBonus(bonusSOs[1]);
        }
        else
        {
            PreSelectBonus(1);
        }
    }

    public void SelectBottom()
    {
        
        if (selectedItem == 2)
        {
            SelectBonus(bonusSOs[2]);
        }
        else
        {
            PreSelectBonus(2);
        }
    }

    public void SelectBonus(BonusSO bso)
    {
        if (bonusChosen)
        {
            return;
        }
        bonusChosen = true;
        // The party gets a new BonusSO instance set up from the chosen card, not the card's asset
        // itself.
        var dupe = BonusSO.CreateInstance<BonusSO>();
        dupe.Setup(bso);
        gm.party.AddBonus(dupe, ()=>
        {
            // Continue fires only from AddBonus's callback, after the bonus has been added.
            gm.party.fsm.SetTrigger("Continue");
        });

        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.bonusSelect);
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("GAMESTATE", 0f);
        SoundManager.Instance.UpdateRoundState(pd.rounds);
        SoundManager.Instance.UpdateEnergyState();
        gm.gameData.SaveUsedBonus();
    }

    public void PreSelectBonus(int index)
    {
        selectedItem = index;

        // Only the clicker at selectedItem is selected. An index of -1 deselects all of them.
        for (int i = 0; i < bonusPanelClickers.Length; i++)
        {
            if (i == selectedItem)
            {
                bonusPanelClickers[i].OnSelect();
            }
            else
            {
                bonusPanelClickers[i].OnDeselect();
            }
        }
    }

    public void OnClickDiscard()
    {
        // A paid reroll needs at least one discard and spends one. The new hand avoids every card
        // of the current one.
        if (pd.discard <=0)
        {
            return;
        }

        pd.AddDiscard(-1);
        SetRandomBonuses(GetPreviousList());
        FMODUnity.RuntimeManager.PlayOneShot(SoundManager.Instance.bonusButton);

    }

    public void OnClickFreeDiscard()
    {
        // No count check here. The free reroll button is hidden once freeRerollValue reaches zero.
        freeRerollValue--;
        SetRandomBonuses(GetPreviousList());
    }

    private List<BonusSO.Bonus> GetPreviousList()
    {
        List<BonusSO.Bonus> previous = new List<BonusSO.Bonus>();
        foreach (var item in bonusSOs)
        {
            previous.Add(item.bonus);
        }
        return previous;
    }
}
