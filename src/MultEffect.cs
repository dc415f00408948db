/*
 * Pops up a "+value" label with sprite icon 0 for a multiplier bonus, then deactivates. Particles
 * play only outside sober mode, and SoundManager's CountRedSound plays in every mode.
 */
using UnityEngine;
using DG.Tweening;
using FMODUnity;
using TMPro;

public class MultEffect : Effect
{
    [SerializeField] private TextMeshPro textMeshPro;
    [SerializeField] private ParticleSystem ps;

    /// <summary>
    /// Same flow as LetterEffect: shown at once in sober mode, else fade and scale in, hold 0.4 s,
    /// fade out while moving up 0.2, then deactivate.
    /// </summary>
    public override void Play()
    {
        // Reset is needed because the previous play left the label 0.2 higher.
        textMeshPro.transform.localPosition = Vector3.zero;

        textMeshPro.transform.localScale = soberMode ? Vector3.one : Vector3.zero;
        textMeshPro.alpha = soberMode ? 1 : 0; 

        gameObject.SetActive(true);

        Sequence seq = DOTween.Sequence();

        if (!soberMode)
        {
            seq.Append(textMeshPro.DOFade(1f, 0.2f));
        }

        if (!soberMode)
        {
            seq.Join(textMeshPro.transform.DOScale(1f, 0.2f));
        }

        seq.AppendInterval(0.4f);

        if (!soberMode)
        {
            seq.Append(textMeshPro.DOFade(0f, 0.1f));
        }

        if (!soberMode)
        {
            // The target y is read at build time from the zeroed position, so the label ends at
            // 0.2.
            seq.Join(textMeshPro.transform.DOLocalMoveY(textMeshPro.transform.localPosition.y + 0.2f, 0.1f));
        }

        seq.onComplete = DeActivate;

        seq.Play();

        if (!soberMode)
        {
            ps.Play();
        }

        SoundManager.Instance.CountRedSound();

    }

    public override void Setup(float value)
    {
        // For example, value 1.5 shows "+1.5<sprite=0>".
        textMeshPro.text = $"+{value}<sprite=0>";
    }

    void DeActivate()
    {
        gameObject.SetActive(false);
    }
}
