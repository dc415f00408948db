/*
 * Slides the bonus content to local x 0.5 with a sound on select, and back to 0 on deselect or
 * enable, each over 0.1s.
 */
using DG.Tweening;
using FMODUnity;
using UnityEngine;

public class BonusPanelClicker : MonoBehaviour
{
    [SerializeField]
    private Transform bonusContent;

    private void OnEnable()
    {
        OnDeselect();
    }
    public void OnSelect()
    {
        bonusContent.DOLocalMoveX(0.5f, 0.1f);
        RuntimeManager.PlayOneShot(SoundManager.Instance.bonusShake);
    }

    public void OnDeselect()
    {
        bonusContent.DOLocalMoveX(0, 0.1f);
    }
}
