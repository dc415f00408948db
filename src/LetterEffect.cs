/*
 * Pops up a "+value" label with a sprite icon for a letter bonus. Setup writes the text, using
 * icon 4 for improved and 5 for special. Play runs a DOTween sequence: fade and scale in, hold,
 * then fade and rise out, before deactivating the object. Particles play only outside sober mode,
 * and the sound depends on bonusLetterType.
 */
using FMODUnity;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class LetterEffect : Effect
{
    [SerializeField] private TextMeshPro textMeshPro;
    [SerializeField] private ParticleSystem ps;

    public enum BonusLetterType
    {
        IMPROVE = 0,
        SPECIAL = 1
    }

    [SerializeField] BonusLetterType bonusLetterType;

    public override void Play()
    {
        // Position is reset on each play because the rise-out moved the label up 0.2 last time.
        textMeshPro.transform.localPosition = Vector3.zero;

        // In sober mode the text shows at once and every tween below is skipped; only the 0.4
        // second interval runs before the effect turns off. Otherwise it fades and grows in.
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
            // The target y is read when the tween is built, while localPosition is zero, so the
            // label ends at y 0.2.
            seq.Join(textMeshPro.transform.DOLocalMoveY(textMeshPro.transform.localPosition.y + 0.2f, 0.1f));
        }

        seq.onComplete = DeActivate;

        seq.Play();

        if (!soberMode)
        {
            ps.Play();
        }

        if (bonusLetterType == BonusLetterType.SPECIAL)
        {
            RuntimeManager.PlayOneShot(SoundManager.Instance.countYellow);
        }
        else
        {
            RuntimeManager.PlayOneShot(SoundManager.Instance.countGreen);
        }
    }

    public override void Setup(float value)
    {
        var spriteIndex = bonusLetterType == BonusLetterType.IMPROVE ? 4 : 5;
        // For example, value 3 on an improved letter gives "+3<sprite=4>".
        textMeshPro.text = $"+{value}<sprite={spriteIndex}>";
    }

    void DeActivate()
    {
        gameObject.SetActive(false);
    }
}
