/*
 * Lays out a round card in one of three looks. Future shows only the number and a small round
 * label, present adds the main block with target and reward, and past shrinks the number, moves it
 * aside and tilts it. SetPresent and SetPast tween over 0.2 s, or snap into place when called with
 * instant or when the chill-mode option is on. SetFutur always snaps.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ProgressionItemAnimation : MonoBehaviour
{
    #region InEditor

    [SerializeField] private TextMeshPro roundTMP;
    [SerializeField] private Transform numberTF;
    [SerializeField] private TextMeshPro numberTMP;
    [SerializeField] private Transform mainTF;
    [SerializeField] private TextMeshPro targetTMP;
    [SerializeField] private TextMeshPro scoreTMP;
    [SerializeField] private TextMeshPro rewardTMP;

    #endregion

    /// <summary>
    /// False when no GameManager exists, in which case the tweened branches are used.
    /// </summary>
    bool soberMode => GameManager.instance != null &&GameManager.instance.options.chillMode;

    /// <summary>
    /// Any other value leaves the card unchanged.
    /// </summary>
    public void ChangeState(int i)
    {
        if (i == 0)
            SetFutur();
        if(i == 1)
            SetPresent();
        if(i == 2)
            SetPast();
    }


    [ContextMenu("Set Futur")]
    public void SetFutur()
    {
        mainTF.gameObject.SetActive(false);
        // Zero scale lets SetPresent grow the main block from nothing.
        mainTF.localScale = Vector3.zero;
        numberTF.localScale = Vector3.one;
        // The past state's tilt is undone too, as items are reused.
        numberTF.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
        roundTMP.transform.localPosition = new Vector3(0, 1.2f, -0.03f);
        roundTMP.transform.localScale = Vector3.one * 0.7f;
        rewardTMP.gameObject.SetActive(true);
    }
    
    [ContextMenu("Set Present")]
    public void SetPresent(bool instant = false)
    {
        // delay is used as the main block's scale duration and has the same value as duration.
        float duration = 0.2f;
        float delay = 0.2f;
        mainTF.gameObject.SetActive(true);
        rewardTMP.gameObject.SetActive(true);
        targetTMP.text = Translation.Get("game_SCORETARGET");
        
        Vector3 roundPos = new Vector3(0f, 2f, -0.03f);
        float roundScale = 0.7f;
        Vector3 numberPos = Vector3.up * 1.2f;
        float numberScale = 1f;
        float mainScale = 1f;
        
        // The snap branch sets exactly the end values that the tweens reach.
        if (instant || soberMode)
        {
            roundTMP.transform.localPosition = roundPos;
            roundTMP.transform.localScale = roundScale * Vector3.one;
            numberTF.localScale = numberScale * Vector3.one;
            numberTF.SetLocalPositionAndRotation(numberPos, Quaternion.identity);
            mainTF.transform.localScale = mainScale * Vector3.one;
        }
        else
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(roundTMP.transform.DOLocalMove(roundPos, duration, false));
            seq.Join(roundTMP.transform.DOScale(roundScale, duration));
            seq.Join(numberTF.DOScale(numberScale, duration));
            seq.Join(numberTF.DOLocalMove(numberPos, duration, false));
            // Rotating back to zero removes the past tilt when a card returns to present.
            seq.Join(numberTF.DOLocalRotate(Vector3.zero, duration));
            seq.Join(mainTF.transform.DOScale(mainScale, delay));
        
            seq.Play();
        }   
        
    }
    
    public void SetPast(bool instant = false)
    {
        float duration = 0.2f;

        
        Vector3 roundPos = new Vector3(-.77f, 0.75f, -.02f);
        float roundScale = 0.7f;
        float mainScale = 1f;
        Vector3 numberPos = new Vector3(1.1f, 1f);
        // Equals (0, 0, -7), a 7 degree tilt about the z axis.
        Vector3 numberRot = Vector3.back * 7f;
        float numberScale = 0.75f;
        
        if (instant || soberMode)
        {
            // Only this branch shows the main block, sets its scale and hides the reward label;
            // the tweened branch moves only the round label and the number.
            mainTF.gameObject.SetActive(true);
            mainTF.localScale = Vector3.one * mainScale;
            rewardTMP.gameObject.SetActive(false);
            roundTMP.transform.localPosition = roundPos;
            roundTMP.transform.localScale = Vector3.one * roundScale;
            numberTF.localScale = Vector3.one * numberScale;
            numberTF.SetLocalPositionAndRotation(numberPos, Quaternion.Euler(numberRot));
        }
        else
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(roundTMP.transform.DOLocalMove(roundPos, duration, false));
            seq.Join(roundTMP.transform.DOScale(roundScale, duration));
            seq.Join(numberTF.DOScale(numberScale, duration));
            // The elastic ease makes the number overshoot and then settle at its past spot.
            seq.Join(numberTF.DOLocalMove(numberPos, duration, false).SetEase(Ease.OutElastic));
            seq.Join(numberTF.DOLocalRotate(numberRot, duration));
        
            seq.Play();
        }
    }
}
