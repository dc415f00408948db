/*
 * Queues tutorial letter events and shows them one at a time as an animated pop-up. Each event
 * fills the letter visual, a translated title, subtitle and description, then tweens the panel
 * from its off layout to its on layout. Any key press starts the reverse tween. When the
 * background colour tween ends, the object is deactivated and the next queued event, if any, is
 * shown. The game object's active state acts as the busy flag, so events that arrive while a
 * pop-up is open wait in the list.
 */
using DG.Tweening;
using FMODUnity;
using Shapes;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class TutoReward : MonoBehaviour
{
    [SerializeField] Rectangle background;
    [SerializeField] LetterVisual letterVisual;
    [SerializeField] TextMeshPro title;
    [SerializeField] TextMeshPro subtitle;
    [SerializeField] TextMeshPro description;
    [SerializeField] ParticleSystem ps;

    /// <summary>
    /// size is the tween start for the background; it begins at zero and only becomes offSize after
    /// a first Hide, so the first pop-up grows from zero.
    /// </summary>
    [Space]
    Vector2 size;
    [SerializeField] Vector2 offSize;
    [SerializeField] Vector2 onSize;
    [SerializeField] Color offColor;
    [SerializeField] Color onColor;

    [Space]
    [SerializeField] Vector3 offLetterPosition;
    [SerializeField] Vector3 onLetterPosition;
    [SerializeField] Vector3 offLetterRotation;
    [SerializeField] Vector3 onLetterRotation;

    [Space]
    [SerializeField] Vector3 offTitlePosition;
    [SerializeField] Vector3 onTitlePosition;

    [Space]
    [SerializeField] Vector3 offSubTitlePosition;
    [SerializeField] Vector3 onSubTitlePosition;

    [Space]
    [SerializeField] Vector3 offDescPosition;
    [SerializeField] Vector3 onDescPosition;

    private GameManager gm => GameManager.instance;
    private PartyData pd => GameManager.instance.partyData;

    private void Awake()
    {
        background.Width = offSize.x;
        background.Height = offSize.y;
        background.Color = offColor;
        letterVisual.transform.localPosition = offLetterPosition;
        letterVisual.transform.localRotation = Quaternion.Euler(offLetterRotation);
        title.transform.localPosition = offTitlePosition;
        subtitle.transform.localPosition = offSubTitlePosition;
        description.transform.localPosition = offDescPosition;
        // Subscribed before the object deactivates itself, so events still arrive while the pop-up
        // is hidden.
        EventBus<TutoLetterEvent>.Subscribe(OnTutoLetter);

        // Inactive means free: TryNextEvent shows a queued event only in this state.
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        EventBus<TutoLetterEvent>.Unsubscribe(OnTutoLetter);
    }

    /// <summary>
    /// Events are handled in arrival order; NextEvent always takes index 0.
    /// </summary>
    private List<TutoLetterEvent> tutoLetterEvents = new();
    private void OnTutoLetter(TutoLetterEvent tle)
    {
        tutoLetterEvents.Add(tle);
        TryNextEvent();
    }

    private void TryNextEvent()
    {
        // A pop-up is on screen; Hide calls this again once it has closed.
        if (gameObject.activeInHierarchy)
            return;
        if (tutoLetterEvents.Count > 0)
        {
            NextEvent();
        }
    }

    private void NextEvent()
    {
        var tle = tutoLetterEvents[0];
        tutoLetterEvents.RemoveAt(0);
        letterVisual.Setup(tle.letterData);

        // The bonus type's integer value indexes the translation key table, and the upper-cased
        // letter fills {0}.
        title.text = string.Format(Translation.Get(Translation.letterBonusKey[(int)tle.letterData.letterBonus]), tle.letterData.GetLetter().ToUpper());
        string subtitleKey = tle.letterData.IsImprove ? "game_IMPROVE" : "game_SPECIAL";
        subtitle.text = Translation.Get(subtitleKey);



        string failTooltip = Translation.Get(Translation.tooltipKey[(int)tle.letterData.letterBonus]);
        string bonusFailed = "";
        string bonusWon = "";
        string bonusLetter = "";
        // The tooltip takes {0} as the failed bonus, which stays empty, {1} as the bonus won and
        // {2} as the letter. Underline is scaled by 0.01, so 150 shows as 1.5. SPECIALEXCLAMATION
        // and any type not listed leave {1} and {2} empty.
        switch (tle.letterData.letterBonus)
        {
            case LetterData.LetterBonus.BOLD: bonusWon = pd.boldBonus.ToString(); break;
            case LetterData.LetterBonus.ITALIC: bonusWon = pd.italicBonus.ToString(); break;
            case LetterData.LetterBonus.UNDERLINE: bonusWon = (pd.underlineBonus * 0.01f).ToString(); break;
            case LetterData.LetterBonus.SPECIALLETTER: bonusWon = pd.specialLetterBonus.ToString(); bonusLetter = tle.letterData.GetLetter().ToUpper(); break;
            case LetterData.LetterBonus.SPECIALEXCLAMATION: break;
        }

        description.text = string.Format(failTooltip, bonusFailed, bonusWon, bonusLetter);

        Show();
    }

    private void Show()
    {
        // Re-enables Update so the next key press can close this pop-up.
        enabled = true;
        RuntimeManager.PlayOneShot(SoundManager.Instance.tutoRewardShow);
        this.gameObject.SetActive(true);
        ps.Play();
        // The background grows and recolours over 0.2 s while the letter, title, subtitle and
        // description slide in, with delays staggered from 0.15 to 0.40 s.
        DOTween.To(() => size, v =>
        {
            size = v;
            background.Width = v.x;
            background.Height = v.y;
        }, onSize, 0.2f);
        DOTween.To(() => background.Color, v =>
        {
            background.Color = v;
        }, onColor, 0.2f);

        letterVisual.transform.DOLocalMove(onLetterPosition, 0.4f).SetDelay(0.15f);
        letterVisual.transform.DOLocalRotate(onLetterRotation, 0.4f).SetDelay(0.15f);
        title.transform.DOLocalMove(onTitlePosition, 0.4f).SetDelay(0.3f);
        subtitle.transform.DOLocalMove(onSubTitlePosition, 0.4f).SetDelay(0.35f);
        description.transform.DOLocalMove(onDescPosition, 0.4f).SetDelay(0.40f);


    }

    private void Hide()
    {
        // Keys are not read again until the next pop-up shows, so the close runs once.
        enabled = false;
        RuntimeManager.PlayOneShot(SoundManager.Instance.tutoRewardHide);
        // Closing runs in reverse: the description leaves first and the letter last, at 0.25 s,
        // and the background shrinks only after a 0.40 s delay.
        DOTween.To(() => size, v =>
        {
            size = v;
            background.Width = v.x;
            background.Height = v.y;
        }, offSize, 0.2f).SetDelay(0.40f);
        DOTween.To(() => background.Color, v =>
        {
            background.Color = v;
        }, offColor, 0.2f).SetDelay(0.40f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
            TryNextEvent();
        });

        letterVisual.transform.DOLocalMove(offLetterPosition, 0.4f).SetDelay(0.25f);
        letterVisual.transform.DOLocalRotate(offLetterRotation, 0.4f).SetDelay(0.25f);
        title.transform.DOLocalMove(offTitlePosition, 0.4f).SetDelay(0.1f);
        subtitle.transform.DOLocalMove(offSubTitlePosition, 0.4f).SetDelay(0.05f);
        description.transform.DOLocalMove(offDescPosition, 0.4f);
    }


    private void Update()
    {
        // Runs only while active and not closing.
        if (Input.anyKeyDown)
        {
            // anyKeyDown also counts mouse buttons, so a click closes the pop-up too.
            Hide();
        }
    }
}
