using TMPro;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;

/// <summary>
/// Pop-up that shows a gained amount, then hides itself once its tween sequence completes.
/// </summary>
public class PointEffect : Effect
{
	[SerializeField]
	private TextMeshPro textMeshPro;

	[SerializeField]
	private ParticleSystem ps;

	public override void Play()
	{
		textMeshPro.transform.localPosition = Vector3.zero;
		// In sober mode the text shows at full scale and alpha and no tweens touch it, for the
		// sequence's 0.4s interval; otherwise it fades and grows in from zero.
		textMeshPro.transform.localScale = soberMode ? Vector3.one : Vector3.zero;
		textMeshPro.alpha = soberMode ? 1 : 0;
		gameObject.SetActive(value: true);
		Sequence sequence = DOTween.Sequence();
		if (!soberMode) sequence.Append(textMeshPro.DOFade(1.0f, 0.2f));
		if (!soberMode) sequence.Join(textMeshPro.transform.DOScale(1.0f, 0.2f));
		sequence.AppendInterval(0.4f);
		if (!soberMode) sequence.Append(textMeshPro.DOFade(0.0f, 0.1f));
		if (!soberMode) sequence.Join(textMeshPro.transform.DOLocalMoveY(textMeshPro.transform.localPosition.y + 0.2f, 0.1f));
		// Deactivation waits for the sequence, so the object stays active for about 0.8s normally
		// and 0.4s in sober mode.
		sequence.onComplete = delegate
		{
			DeActivate();
		};
		sequence.Play();
		if (!soberMode) ps.Play();
		SoundManager.Instance.CountBlueSound();
	}

	public override void Setup(float value)
	{
		// Renders as "+" then the value then sprite index 1, e.g. 3 gives "+3<sprite=1>".
		textMeshPro.text = $"+{value}<sprite=1>";
	}

	private void DeActivate()
	{
		gameObject.SetActive(value: false);
	}
}
