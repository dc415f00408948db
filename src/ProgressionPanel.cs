/*
 * Drives the between-rounds progression view, a strip of round cards moved by sliding content,
 * with pools of cards, dots and word labels shared by the cards. Build lays out one card per round
 * and, when resuming, restores the past and present cards. Intro runs the opening travel across
 * the strip, which a mouse click can skip, and Show plays the end-of-round timeline that scores
 * the round and slides to the next. OnClick then starts the game after the intro or advances to
 * the next round. Update ties the button to CanInteract and feeds the strip's movement to the
 * background shader.
 */
using System.Collections.Generic;
using DG.Tweening;
using FMODUnity;
using Shapes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProgressionPanel : MonoBehaviour
{
    #region Variables

    [SerializeField] private ProgressionItem prefab;
    [SerializeField] private Disc discPrefab;
    [SerializeField] private WordProgressionItem wordPrefab;
    [SerializeField] private RoundPositionner content;
    [SerializeField] private Button3D button;
    [SerializeField] private Vector3 defaultPos, endPos;
    [SerializeField] private Transform energyInfo, rerollInfo;

    /// <summary>
    /// Scales the accumulated strip movement into the background shader's time offset.
    /// </summary>
    [SerializeField] private float speedMult = .2f;
    
    /// <summary>
    /// Stays true until the player clicks past the intro; a Build that resumes a game sets it false
    /// from the start.
    /// </summary>
    private bool isIntro = true;
    [SerializeField] private MeshRenderer bgMR;

    private ProgressionItem activeProgression;

    /// <summary>
    /// Indexed so that rounds[k] is round k + 1, which makes pd.rounds - 1 the current round's
    /// card.
    /// </summary>
    public List<ProgressionItem> rounds = new List<ProgressionItem>();
    
    private GameManager gm => GameManager.instance;
    private PartyData pd => GameManager.instance.partyData;
    
    /// <summary>
    /// contentSpeed holds the total x movement so far, not a per-frame speed.
    /// </summary>
    float contentLastPosX, contentSpeed;

    FMOD.Studio.EventInstance travelIntroInstance;
    
    #endregion
    
    /// <summary>
    /// Holds only the intro sequence; Show builds its own local one, so Click never skips the
    /// end-of-round timeline.
    /// </summary>
    Sequence seq;
    
    private Pool<ProgressionItem> poolItems;
    private Pool<Shapes.Disc> poolDots;
    private Pool<WordProgressionItem> poolWords;

    public Shapes.Disc GetFreeDisc()
    {
        return poolDots.GetFree();
    }

    public WordProgressionItem GetFreeWord()
    {
        return poolWords.GetFree();
    }
    
    public void Awake()
    {
        travelIntroInstance = FMODUnity.RuntimeManager.CreateInstance(SoundManager.Instance.travelIntro);
    }
    
    [ContextMenu("build")]
    public void Build(bool completeIntro = true)
    {
        // Pools are made once, with capacities 11, 100 and 50, and kept across builds.
        if (poolItems == null)
            poolItems = new Pool<ProgressionItem>(prefab.gameObject, 11, transform);
        if (poolDots == null)
            poolDots = new Pool<Disc>(discPrefab.gameObject, 100, transform);
        if (poolWords == null)
            poolWords = new Pool<WordProgressionItem>(wordPrefab.gameObject,50, transform);
        
        poolItems.Clear();
        poolDots.Clear();
        poolWords.Clear();

        rounds.Clear();

        isIntro = completeIntro;
        button.gameObject.SetActive(false);
        // Setup runs before activation so that each card's OnEnable sees its round number.
        for (int i = 0; i < pd.difficulty.numberOfRound; i++)
        {
            ProgressionItem segment = poolItems.GetFree();
            segment.Setup(i + 1);
            segment.gameObject.SetActive(true);
            content.AddRound(segment);
        }

        if (!isIntro)
        {
            // When resuming, every earlier round gets its words and score at once, while in
            // endless mode the current card skips LoadPresent.
            for (int i = 0; i < pd.rounds - 1; i++)
                rounds[i].LoadPast();
            
            if(!pd.endless)
                rounds[pd.rounds-1].LoadPresent();
        }
    }

    [ContextMenu("Intro")]
    public void Intro()
    {
        gm.party.CanInteract = false;
        gm.party.canInteractOnLetter = false;
        gameObject.SetActive(true);
        pd.AddLives(0);
        pd.AddDiscard(0);

        travelIntroInstance.start();
        
        seq = DOTween.Sequence();
        // Starts with the last card centred, since content sits at minus its position, and travels
        // for 3 s back to the first card at zero.
        seq.Append(content.transform.DOLocalMove(Vector3.zero, 3f).From(-rounds[^1].transform.localPosition).SetEase(Ease.InOutCubic));
        seq.AppendCallback(() =>
        {
            // Shows round 1 in the state its OnEnable worked out.
            rounds[0].ChangeState();
        });
        seq.AppendInterval(0.8f);
        // Both info blocks drop into place from 5 units above, the reroll block 0.2 s later.
        seq.Append(energyInfo.DOLocalMoveY(energyInfo.localPosition.y, 0.4f).From(energyInfo.localPosition.y + 5f));
        seq.Join(rerollInfo.DOLocalMoveY(rerollInfo.localPosition.y, 0.4f).SetDelay(0.2f).From(rerollInfo.localPosition.y + 5f));
        seq.AppendCallback(() => { gm.party.CanInteract = true;});
        
        if (pd.isTuto)
        {
            seq.AppendCallback(() =>
            {
                gm.wordy.PlayTuto("WordyTutoSO00");
            });
        }
        
        seq.Play();
        // Sets the baseline for Update's movement sum.
        contentLastPosX = content.transform.localPosition.x;
        
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("GAMESTATE", 2f); 
        SoundManager.Instance.UpdateRoundState(pd.rounds);
        SoundManager.Instance.UpdateEnergyState();
    }

    void CompleteIntro()
    {
        // Completes the sequence at its end values; the lines after it carry out the same steps as
        // the sequence's callbacks and also stop the travel sound.
        seq.Kill(true);
        if (pd.isTuto)
        {
            gm.wordy.PlayTuto("WordyTutoSO00");
        }
        travelIntroInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        rounds[0].ChangeState();
        gm.party.CanInteract = true;
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("GAMESTATE", 2f); 
        SoundManager.Instance.UpdateEnergyState();
    }
    
    public void Click()
    {
        // Skips only while the intro sequence is still running.
        if (seq != null && seq.IsPlaying())
            CompleteIntro();
    }
    
    public void Show()
    {
        gm.party.CanInteract = false;
        gameObject.SetActive(true);

        // Picks the card in the present state, which is the round being finished.
        for (int i = 0; i < rounds.Count; i++)
        {
            if (rounds[i].GetState == ProgressionItem.State.PRESENT)
                activeProgression = rounds[i];
        }

        // The timeline runs 0.4 s, reveal the card, 0.4 s, end-round bonuses, 0.5 s, hide its
        // reward label, 1.5 s, list its words, then 1.5 s and mark it past. If rounds remain, it
        // slides to the next card and marks that card present, and it ends by allowing interaction
        // again.
        Sequence seq = DOTween.Sequence();

        seq.AppendInterval(0.4f);
        seq.AppendCallback(activeProgression.ChangeState);
        seq.AppendInterval(0.4f);
        seq.AppendCallback(gm.party.DoEndRoundBonuses);
        seq.AppendInterval(0.5f);
        seq.AppendCallback(() =>
        {
            // pd.rounds is read when each callback runs, while the check and slide positions below
            // are fixed when the timeline is built.
            rounds[pd.rounds - 1].HideRoundRewardTMP();
        });
        seq.AppendInterval(1.5f);
        seq.AppendCallback(activeProgression.ShowWords);
        seq.AppendInterval(1.5f);
        seq.AppendCallback(() =>
        {
            rounds[pd.rounds - 1].ChangeState(2);
        });
        seq.AppendCallback(() => { RuntimeManager.PlayOneShot(SoundManager.Instance.tourSwitch);});
        seq.AppendInterval(0.5f);
        if (pd.rounds < pd.difficulty.numberOfRound)
        {
            seq.AppendCallback(() => { RuntimeManager.PlayOneShot(SoundManager.Instance.travelLobby);});
            // Content sits at minus a card's position to centre that card, so this slides from the
            // current card to the next over 0.5 s.
            seq.Append(content.transform.DOLocalMove(-rounds[pd.rounds].transform.localPosition, 0.5f).From(-rounds[pd.rounds - 1].transform.localPosition));
            seq.AppendCallback(() => { RuntimeManager.PlayOneShot(SoundManager.Instance.nextTurnSetUp);});
            seq.AppendInterval(0.5f);
            seq.AppendCallback(() =>
            {
                rounds[pd.rounds].ChangeState(1);
            });
            seq.AppendInterval(0.5f);
        }

        seq.AppendCallback(() => { gm.party.CanInteract = true; });
        
        seq.Play();
        
        FMODUnity.RuntimeManager.StudioSystem.setParameterByName("GAMESTATE", 2f);
        SoundManager.Instance.UpdateEnergyState();
    }
    
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    
    public void OnClick()
    {
        SoundManager.Instance.UpdateEnergyState();
        if (!gm.party.CanInteract)
            return;
        
        // After the intro, the first click only closes the panel, fires the state machine's
        // GameIsInit trigger and sets GAMESTATE to 0.
        if (isIntro)
        {
            gameObject.SetActive(false);
            isIntro = false;
            gm.party.fsm.SetTrigger("GameIsInit");
            FMODUnity.RuntimeManager.StudioSystem.setParameterByName("GAMESTATE", 0f); 
            return;
        }

        Sequence seq = DOTween.Sequence();
        // Hides the panel first, then advances the party to the next round.
        seq.AppendCallback(() =>
        {
            gm.party.progressionPanel.gameObject.SetActive(false);
        });
        seq.AppendCallback(() => { pd.NextRound(); });
        seq.Play();
    }

    public void ToggleButton(bool value)
    {
        button.gameObject.SetActive(value);
        button.interactable = value;
        // On the last round the button moves to endPos.
        button.transform.localPosition = (pd.rounds < pd.difficulty.numberOfRound) ? defaultPos : endPos;
    }
    
    void OnEnable()
    {
        // Update hides the button again on the next frame if interaction is off.
        button.gameObject.SetActive(true);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Click();
        }
        
        // ToggleButton is called only when the button's visibility disagrees with CanInteract, not
        // on every frame.
        if (button.gameObject.activeInHierarchy && !gm.party.CanInteract)
        {
            ToggleButton(false);
        }
        if (!button.gameObject.activeInHierarchy && gm.party.CanInteract)
        {
            ToggleButton(true);
        }
        
        // For example, a slide from x = -6 to x = 0 adds 6, which shifts _TimeOffset by 1.2 at a
        // speedMult of 0.2.
        contentSpeed += content.transform.localPosition.x - contentLastPosX;
        contentLastPosX = content.transform.localPosition.x;
        bgMR.material.SetFloat("_TimeOffset",contentSpeed * speedMult);
    }
}
