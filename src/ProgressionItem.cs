/*
 * Represents one round's card in the progression view. Setup binds it to a round number and resets
 * it to the future look, and OnEnable then classes the round as past, present or future against
 * the party's current round. The animator draws whichever state is chosen. A finished round either
 * replays its words and score through ShowWords or, on a reloaded game, fills them in at once
 * through LoadPast. Word labels come from the panel's shared pool and are reparented under
 * wordsContent.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FMODUnity;
using TMPro;
using UnityEngine;

public class ProgressionItem : MonoBehaviour
{
    /// <summary>
    /// The order matters: ChangeState() passes the value as an int, and
    /// ProgressionItemAnimation.ChangeState maps 0, 1 and 2 to future, present and past.
    /// </summary>
    public enum State
    {
        FUTUR, PRESENT, PAST
    }


    #region Variables

    
    [SerializeField] private ProgressionPanel progressionPanel;
    
    [SerializeField] private TextMeshPro title;
    [SerializeField] private TextMeshPro target;
    [SerializeField] private TextMeshPro targetTMP;
    [SerializeField] private Transform wordsContent;
    [SerializeField] private RoundRewards roundRewards;
    [SerializeField] private ProgressionItemAnimation animator;
    [SerializeField] private TextMeshPro rewardTMP;
    /// <summary>
    /// Created in Start, then started and stopped around each score count-up in ShowWord.
    /// </summary>
    private FMOD.Studio.EventInstance scoreWritingInstance;

    
    private PartyData pd => GameManager.instance.partyData;

    private int _round;
    public int round => _round;


    State state;

    public State GetState => state;

    #endregion

    private void Start()
    {
        scoreWritingInstance = FMODUnity.RuntimeManager.CreateInstance(SoundManager.Instance.scoreWriting);
    }

    //quand on recharge une game
    public void LoadPast()
    {
        // Sums the points of this round's words; the total replaces the target number in the same
        // text field.
        long score = 0;
        targetTMP.text = Translation.Get("game_SCORE");
        for (int i = 0; i < pd.words.Count; i++)
        {
            WordAndPoint wordAndPoint = pd.words[i];
            if (wordAndPoint.round == _round)
            {                 
                WordProgressionItem item = progressionPanel.GetFreeWord();
                item.transform.SetParent(wordsContent);
                item.Setup(wordAndPoint.word, false);
                item.gameObject.SetActive(true);
                score += wordAndPoint.points;
            }
        }
        target.text = score.ToString();
        state = State.PAST;
        roundRewards.gameObject.SetActive(false);
        // Uses the instant layout, so reloaded rounds appear without tweening.
        animator.SetPast(true);
    }

    public void LoadPresent()
    {
        state = State.PRESENT;
        animator.SetPresent(true);
        roundRewards.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// For example, with the party on round 3, rounds 1 and 2 are past, round 3 is present, and
    /// round 4 and up are future; _round must already be set by Setup when this runs.
    /// </summary>
    private void OnEnable()
    {
        state = State.PAST;
        if(_round == pd.rounds)
            state = State.PRESENT;
        if(_round > pd.rounds)
            state = State.FUTUR;
        bool isActive = state == State.PRESENT;
        roundRewards.SetRoundRewardActivation(isActive);
    }
    
    public void ChangeState()
    {
        animator.ChangeState((int)(state));
    }

    public void ChangeState(int i)
    {
        animator.ChangeState(i);
    }

    public void HideRoundRewardTMP()
    {
        rewardTMP.transform.DOScale(0f, 0.2f).From(1).OnComplete(() =>
        {
            rewardTMP.gameObject.SetActive(false);
        });
    }
    
    public void Setup(int round)
    {
        title.text = round.ToString();
        target.text = string.Format("{0}", pd.GetTargetFromRound(round));

        _round = round;
        roundRewards.Init();
        // 0 is the future look; the real state is applied later through ChangeState().
        ChangeState(0);
    }

    public void ShowWords() => StartCoroutine(ShowWord());
    
    IEnumerator ShowWord()
    {
        long score = 0;
        long tmpScore = 0;
        targetTMP.text = Translation.Get("game_SCORE");
        for (int i = 0; i < pd.words.Count; i++)
        {
            WordAndPoint wordAndPoint = pd.words[i];
            if (wordAndPoint.round == _round)
            {                 
                WordProgressionItem item = progressionPanel.GetFreeWord();
                item.transform.SetParent(wordsContent);
                item.Setup(wordAndPoint.word, false);
                item.gameObject.SetActive(true);
                score += wordAndPoint.points;
                // Each tween counts from the value on screen to the new running total, so words
                // worth 10 then 25 count 0 to 10, then 10 to 35. The 0.35 s tween ends before the
                // 0.4 s wait, so counts never overlap.
                DOTween.To(()=> tmpScore, (v) => { target.text = v.ToString();tmpScore = v;}, score, 0.35f).OnStart(() =>{scoreWritingInstance.start();}).OnComplete(() =>{scoreWritingInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT); });
                yield return new WaitForSeconds(0.4f);
            }
        }
    }
}
