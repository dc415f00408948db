/*
 * Builds the end-of-run screen each time it is enabled. Refresh decides win or loss, then adds
 * pooled rows for round bonuses, scored words, an optional daily energy bonus and a total, each
 * popping in 0.3 s after the previous one. Each finished row animation makes that row the focus
 * target, which Update scrolls the content toward. In daily mode the total is sent to the
 * leaderboard, and the rank that comes back is counted on screen.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using FMODUnity;

public class VictoryPanel : MonoBehaviour
{
    [SerializeField] private TextMeshPro result;
    [SerializeField] private GameData gameData = default;
    [SerializeField] private Transform content = default;
    [SerializeField] private CustomLayout customLayoutContent = default;
    [SerializeField] private EndItemBonus endItemBonus = default;
    [SerializeField] private EndItemWord endItemWord = default;
    [SerializeField] private Transform wordLine = default;
    [SerializeField] private ScrollContent scroller = default;
    [SerializeField] private GameObject endlessButton = default;
    [SerializeField] private GameObject rank = default;
    [SerializeField] private TextMeshPro numRank = default;

    /// <summary>
    /// The pools are created in Awake, which runs before OnEnable, so they exist when the first
    /// Refresh lists rows.
    /// </summary>
    private Pool<EndItemBonus> poolItemBonus = default;
    private Pool<EndItemWord> poolItemWords = default;
    [SerializeField] private float focusOffset = 0;
    private Transform focusTarget = null;
    [SerializeField] float endOffset = 0;
    [SerializeField] float startOffset = 0;
    /// <summary>
    /// Recomputed in Refresh, and read by ShowResult, ShowEndlessButton and OnClickEnd.
    /// </summary>
    bool isLose = true;

    PartyData pd => GameManager.instance.partyData;

    private void OnEnable()
    {
        Refresh();
    }

    private void Awake()
    {
        EventBus<LeaderboardRankEvent>.Subscribe(OnNewRank);
        poolItemBonus = new Pool<EndItemBonus>(endItemBonus.gameObject, 15, content, true);
        poolItemWords = new Pool<EndItemWord>(endItemWord.gameObject, 50, content, true);
    }

    private void OnDestroy()
    {
        EventBus<LeaderboardRankEvent>.Unsubscribe(OnNewRank);
    }

    private void OnNewRank(LeaderboardRankEvent lre)
    {
        rank.SetActive(true);

        // The displayed rank moves from 10000 to the received rank over 4 s.
        int rankCpt = 10000;
        DOTween.To(() => rankCpt, h =>
        {
            rankCpt = h;
            numRank.text = rankCpt.ToString();
        }, lre.rank, 4f);
    }

    void ClearEndItem()
    {
        poolItemBonus.Clear();
        poolItemWords.Clear();
        result.transform.parent.gameObject.SetActive(false);
    }

    void ListEndItem()
    {
        // A round's bonus rows are listed just before its first word, which is detected when the
        // round differs from the previous word's round. Bonuses for rounds with no words never
        // appear.
        int roundOfLastWord = -1;
        float timer = 0;
        long total = 0;

        for (int i = 0; i < pd.words.Count; i++)
        {
            if (pd.words[i].round != roundOfLastWord)
            {
                List<BonusRound> brs = GetBonusesForRound(pd.words[i].round);

                foreach (BonusRound br in brs)
                {
                    AddEndBonus(br, timer);
                    timer += 0.3f;
                }
            }

            roundOfLastWord = pd.words[i].round;
            AddEndWord(pd.words[i], content, timer);
            // Example: two round-1 words, then one round-2 bonus and word, give delays of 0, 0.3,
            // 0.6 and 0.9. The total and result then come at 1.2, the endless button at 1.6 and
            // AllowMove at 1.9.
            timer += 0.3f;
            total += pd.words[i].points;
        }

        if (pd.gameMode == PartyData.GameMode.DAILY)
        {
            AddEndBonus(new BonusRound("Energy Bonus", pd.rounds), timer);
            timer += 0.3f;

            // The bonus is lives times dailyBonus.value percent of the total, truncated. A value
            // of 5 with 3 lives and a total of 1000 gives a +15% row worth 150.
            long val = (long)(gameData.dailyBonus.value * 0.01f * pd.lives * total);
            AddEndWord(new WordAndPoint($"+{pd.lives * gameData.dailyBonus.value}%", val, pd.rounds), content, timer);
            total += val;
            timer += 0.3f;
        }

        AddTotal(total, timer);
        ShowResult(timer);

        timer += 0.4f;
        ShowEndlessButton(timer);

        // Clearing the focus after the last row stops Update from moving the content.
        Invoke(nameof(AllowMove), timer + 0.3f);

        if (pd.gameMode == PartyData.GameMode.DAILY)
        {
            // The submitted total already includes the daily bonus, and the seed identifies the
            // daily run.
            GameManager.instance.steam.SetLeaderboard(pd.seed, total);
        }
    }

    public void AllowMove()
    {
        SetFocus(null);
    }

    private void ShowResult(float delay)
    {
        result.transform.parent.gameObject.SetActive(true);
        result.transform.parent.SetAsLastSibling();

        result.text = Translation.Get(isLose ? "game_GAMEOVER" : "game_VICTORY");
        // Focus and sound wait for OnComplete, so they happen when the banner's delayed animation
        // ends. The sound is skipped if the panel was hidden in the meantime.
        result.transform.DOScale(1f, 0.2f).SetDelay(delay).From().OnComplete(() =>
        {
            SetFocus(result.transform.parent);

            if (isLose)
            {
                if (this.gameObject.activeSelf) RuntimeManager.PlayOneShot(SoundManager.Instance.defeatTag);
            }
            else
            {
                if (this.gameObject.activeSelf) RuntimeManager.PlayOneShot(SoundManager.Instance.victoryTag);
            }
        });

        // SetFocus, called when the animation ends, recomputes scroller.end from the layout.
        scroller.end.position = result.transform.position;
    }

    private void ShowEndlessButton(float delay)
    {
        // Shown only for a won, non-daily run that allows endless and is not already endless.
        // Refresh sets the same condition again.
        bool active = !pd.endless && pd.allowEndless && !isLose && pd.gameMode != PartyData.GameMode.DAILY;
        endlessButton.SetActive(active);
        if (!active) return;

        endlessButton.transform.SetAsLastSibling();
        endlessButton.transform.DOScale(1f, 0.01f).SetDelay(delay).From().OnComplete(() =>
        {
            SetFocus(endlessButton.transform);
        });
    }

    List<BonusRound> GetBonusesForRound(int round)
    {
        List<BonusRound> brs = new List<BonusRound>();
        for (int i = 0; i < pd.bonusesRound.Count; i++)
        {
            if (pd.bonusesRound[i].round == round)
            {
                brs.Add(pd.bonusesRound[i]);
            }
        }

        return brs;
    }

    void AddEndWord(WordAndPoint wap, Transform container, float delay)
    {
        EndItemWord eiw = poolItemWords.GetFree();
        eiw.Setup(wap);
        eiw.gameObject.SetActive(true);
        eiw.transform.SetParent(container);
        eiw.transform.SetAsLastSibling();
        eiw.transform.DOScale(1f, 0.2f).SetDelay(delay).From().OnComplete(() =>
        {
            SetFocus(eiw.transform);
            if (this.gameObject.activeSelf) RuntimeManager.PlayOneShot(SoundManager.Instance.EndPanelTag);
        });
    }

    void AddTotal(long score, float delay)
    {
        EndItemBonus eib = poolItemBonus.GetFree();
        TextMeshPro text = eib.GetComponentInChildren<TextMeshPro>();
        // A bonus row is reused for the total, with its text replaced and right-aligned.
        text.text = Translation.Get("game_TOTAL") + " " + score;
        text.alignment = TextAlignmentOptions.MidlineRight;
        eib.gameObject.SetActive(true);
        eib.transform.SetParent(content);
        eib.transform.SetAsLastSibling();
        eib.transform.DOScale(1f, 0.2f).SetDelay(delay).From().OnComplete(() =>
        {
            SetFocus(eib.transform);
            if (this.gameObject.activeSelf) RuntimeManager.PlayOneShot(SoundManager.Instance.EndPanelTag);
        });
    }

    void AddEndBonus(BonusRound br, float delay)
    {
        EndItemBonus eib = poolItemBonus.GetFree();
        eib.Setup(br);
        eib.gameObject.SetActive(true);
        eib.transform.SetParent(content);
        eib.transform.SetAsLastSibling();
        eib.transform.DOScale(1f, 0.2f).SetDelay(delay).From().OnComplete(() =>
        {
            SetFocus(eib.transform);
            if (this.gameObject.activeSelf) RuntimeManager.PlayOneShot(SoundManager.Instance.EndPanelTag);
        });
    }

    [ContextMenu("SetContentSize")]
    void SetContentSize()
    {
        // The scroll limits follow the layout's ends vertically, with fixed x values of 5 and -5
        // and the serialized offsets added to y.
        Vector3 ep = customLayoutContent.endPosition;
        ep.x = 5f;
        ep.y += endOffset;
        scroller.end.position = ep;

        Vector3 sp = customLayoutContent.startPosition;
        sp.x = -5f;
        sp.y += startOffset;
        scroller.start.position = sp;
    }

    void SetFocus(Transform target)
    {
        focusTarget = target;
        SetContentSize();
    }

    // Update is called once per frame
    void Update()
    {
        if (focusTarget == null) return;

        // Negating the target's local y moves the content the opposite way so the target nears the
        // panel origin, shifted by focusOffset. x and z are pinned to 0.
        Vector3 dest = focusTarget.localPosition;
        dest.y *= -1;
        dest.y += focusOffset;
        dest.z = 0;
        dest.x = 0;

        // Eases toward dest with rate 15 scaled by frame time instead of snapping.
        content.transform.localPosition = Utils.ExpDecay(content.transform.localPosition, dest, 15, Time.deltaTime);
    }

    public void Refresh()
    {
        rank.SetActive(false);

        // The run is lost when fewer rounds were played than the difficulty requires, or when the
        // score is below the final round's target. For example, 8 of 8 rounds with a score of 900
        // against a target of 1000 is a loss.
        isLose = pd.rounds < pd.difficulty.numberOfRound || pd.score < pd.GetTargetFromRound(pd.difficulty.numberOfRound);

        if (isLose)
        {
            SoundManager.Instance.OpenLoseScreen();
        }
        else
        {
            SoundManager.Instance.OpenWinScreen();
        }

        ClearEndItem();
        ListEndItem();

        endlessButton.SetActive(!pd.endless && pd.allowEndless && !isLose && pd.gameMode != PartyData.GameMode.DAILY);

        // The stored current game is erased from PlayerPrefs and the Steam file once the end panel
        // appears.
        ClearSaveGame();

        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(isLose ? GameAnalyticsSDK.GAProgressionStatus.Fail : GameAnalyticsSDK.GAProgressionStatus.Complete, GameManager.instance.party.wordDictionnary.name, pd.difficulty.difficultyNameKey);
    }

    public void OnClickEnd()
    {
        // Tutorial runs raise no end-of-run achievement event.
        if(!pd.isTuto)
            EventBus<AchEventEnd>.Trigger(new AchEventEnd(!isLose, pd.lives, pd.discard));

        GameManager.instance.achievementsManager.SaveAchievement();
        this.gameObject.SetActive(false);
        if (gameData.IsDemo)
        {
            GameManager.instance.uiManager.GoToDemo();
        }
        else
        {
            GameManager.instance.uiManager.GoToMainMenu();
        }
        SoundManager.Instance.OpenMainMenu();
    }

    public void OnClickEndless()
    {
        this.gameObject.SetActive(false);
        // Setting endless keeps ShowEndlessButton from offering it on later end screens.
        pd.endless = true;
        GameManager.instance.party.fsm.SetTrigger("Endless");
    }

    [ContextMenu("Clear Save")]
    void ClearSaveGame()
    {
        PlayerPrefs.SetString("CURRENTGAME", "");
        GameManager.instance.steam.DeleteFile("currentgame.dat");
    }
}
