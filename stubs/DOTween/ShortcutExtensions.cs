// Stand-in for DOTween's shortcut methods (DOScale, DOLocalMove, DOPunch..., DOColor, DOFade...) on
// engine types and TextMeshPro texts: each makes a real tween of that property.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static TweenerCore<Vector3, Vector3, VectorOptions> V3(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, AxisConstraint axis = AxisConstraint.None)
		{
			var t = new TweenerCore<Vector3, Vector3, VectorOptions>(target, duration, get, set, end, DOTween.OpsV3);
			t.plugOptions.axisConstraint = axis;
			return t;
		}
		static void SetEuler(Transform t, Vector3 v) => t.localRotation = Quaternion.Euler(v);

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration) =>
			V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration) =>
			target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		/// <summary>
		/// snapping is ignored here and on every other method of this class that takes it, whereas
		/// DOTween rounds the values to whole numbers.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			V3(target, () => target.position, v => target.position = v, endValue, duration);
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
			V3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
			V3(target, () => target.localPosition, v => target.localPosition = new Vector3(v.x, target.localPosition.y, target.localPosition.z), new Vector3(endValue, 0, 0), duration, AxisConstraint.X);
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			V3(target, () => target.localPosition, v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z), new Vector3(0, endValue, 0), duration, AxisConstraint.Y);

		/// <summary>Fast: the shortest way on each axis; FastBeyond360: the full difference of the angles.</summary>
		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, duration, () => target.localEulerAngles, v => SetEuler(target, v), endValue, DOTween.OpsV3);
			if (mode == RotateMode.Fast)
				t.onStartup = c => c.endValue = c.startValue + new Vector3(Mathf.DeltaAngle(c.startValue.x, c.endValue.x), Mathf.DeltaAngle(c.startValue.y, c.endValue.y), Mathf.DeltaAngle(c.startValue.z, c.endValue.z));
			return t;
		}

		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
			new Oscillation(target, duration, () => target.localPosition, v => target.localPosition = v, Oscillation.Punch(punch, vibrato, elasticity));
		public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
			new Oscillation(target, duration, () => target.localScale, v => target.localScale = v, Oscillation.Punch(punch, vibrato, elasticity));
		public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
			new Oscillation(target, duration, () => target.localEulerAngles, v => SetEuler(target, v), Oscillation.Punch(punch, vibrato, elasticity));
		/// <summary>
		/// randomness and randomnessMode are ignored: the offset is a fixed pattern of three
		/// phase-shifted sines, the same on every run, whereas DOTween shakes in random directions.
		/// Here a float strength shakes x and y only.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
			new Oscillation(target, duration, () => target.localPosition, v => target.localPosition = v, Oscillation.Shake(new Vector3(strength, strength, 0), vibrato, fadeOut));
		public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
			new Oscillation(target, duration, () => target.localEulerAngles, v => SetEuler(target, v), Oscillation.Shake(Vector3.one * strength, vibrato, fadeOut));
		public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
			new Oscillation(target, duration, () => target.localScale, v => target.localScale = v, Oscillation.Shake(Vector3.one * strength, vibrato, fadeOut));

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Material target, Color endValue, string property, float duration) =>
			new TweenerCore<Color, Color, ColorOptions>(target, duration, () => target.GetColor(property), c => target.SetColor(property, c), endValue, DOTween.OpsC);
		public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration) =>
			new TweenerCore<float, float, FloatOptions>(target, duration, () => target.GetFloat(property), f => target.SetFloat(property, f), endValue, DOTween.OpsF);

		/// <summary>TextMeshPro module: tweens only the alpha of the text's color.</summary>
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this TMP_Text target, float endValue, float duration) =>
			new TweenerCore<Color, Color, ColorOptions>(target, duration, () => target.color, c => target.color = new Color(target.color.r, target.color.g, target.color.b, c.a), new Color(0, 0, 0, endValue), DOTween.OpsC);
	}
}
