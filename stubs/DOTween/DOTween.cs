// Stand-in for DOTween (Demigiant's tweening library): tweens and sequences run for real on the
// engine stand-in's simulated clock (Engine.OnUpdate), with delays, eases, From, Join, intervals,
// callbacks in order and Kill. Only the members the game calls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	/// <summary>
	/// This stub has fewer eases than DOTween and no Unset member. EaseManager.Evaluate relies on
	/// this order in threes after Linear (In, Out, InOut per family), so inserting a value shifts
	/// the curves of every ease after it.
	/// </summary>
	public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InElastic, OutElastic, InOutElastic }
	public enum RotateMode { Fast, FastBeyond360 }
	/// <summary>
	/// DOTween also has Z and W; this stub keeps only None, X and Y, with DOTween's values.
	/// </summary>
	public enum AxisConstraint { None = 0, X = 2, Y = 4 }
	public enum ShakeRandomnessMode { Full, Harmonic }

	public abstract class Tween
	{
		public TweenCallback onStart, onComplete;
		internal object target;
		internal float delay, duration, elapsedDelay, position;
		internal Ease ease = Ease.OutQuad;
		internal bool active = true, started, complete, sequenced;
		internal readonly int frame = Time.frameCount;

		protected Tween() { DOTween.Add(this); }
		internal bool TargetDead => target is UnityEngine.Object o && o == null;
		internal virtual void Startup() { }
		internal abstract void Render(float pos, bool callbacks);

		/// <summary>Moves to a position (0..duration); callbacks false is DOTween's "goto" (Kill(true)).</summary>
		internal void Advance(float to, bool callbacks)
		{
			if (!started)
			{
				started = true;
				Startup();
				if (callbacks) DOTween.Fire(onStart);
				if (!active) return;
			}
			position = Math.Min(to, duration);
			Render(position, callbacks);
			if (!active || position < duration) return;
			complete = true;
			DOTween.Fire(onComplete);
			if (!sequenced) active = false;
		}
	}

	public abstract class Tweener : Tween
	{
		internal virtual void FromEnd() { }
	}

	/// <summary>Punch and shake: an oscillation around the start value that ends on it.</summary>
	sealed class Oscillation : Tweener
	{
		readonly Func<Vector3> get;
		readonly Action<Vector3> set;
		readonly Func<float, Vector3> offset;
		Vector3 start;
		internal Oscillation(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<float, Vector3> offset)
		{
			this.target = target; this.duration = duration; this.get = get; this.set = set; this.offset = offset;
		}
		internal override void Startup() => start = get();
		internal override void Render(float pos, bool callbacks) => set(pos >= duration ? start : start + offset(pos / duration));

		internal static Func<float, Vector3> Punch(Vector3 punch, int vibrato, float elasticity) => t =>
		{
			float s = Mathf.Sin(t * vibrato * Mathf.PI) * (1 - t);
			return punch * (s < 0 ? s * elasticity : s);
		};
		internal static Func<float, Vector3> Shake(Vector3 strength, int vibrato, bool fadeOut) => t =>
		{
			float a = t * vibrato * 2 * Mathf.PI, k = fadeOut ? 1 - t : 1;
			return Vector3.Scale(strength, new Vector3(Mathf.Sin(a), Mathf.Sin(a + 2.1f), Mathf.Sin(a + 4.2f))) * k;
		};
	}

	public sealed class Sequence : Tween
	{
		sealed class Item { internal Tween tween; internal TweenCallback callback; internal float at, end; internal bool done; }
		readonly List<Item> items = new List<Item>();
		float lastInsert;

		internal Sequence() { }

		Sequence Add(float at, Tween t, TweenCallback c)
		{
			var it = new Item { tween = t, callback = c, at = at, end = at };
			if (t != null)
			{
				it.at = at += t.delay;
				it.end = at + t.duration;
				t.delay = 0;
				t.sequenced = true;
			}
			duration = Math.Max(duration, it.end);
			items.Add(it);
			lastInsert = at;
			return this;
		}
		public Sequence Append(Tween t) => Add(duration, t, null);
		public Sequence Join(Tween t) => Add(lastInsert, t, null);
		public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
		public Sequence JoinCallback(TweenCallback callback) => Add(lastInsert, null, callback);
		public Sequence AppendInterval(float interval) { lastInsert = duration; duration += interval; return this; }

		internal override void Render(float pos, bool callbacks)
		{
			for (int i = 0; i < items.Count && active; i++)
			{
				var it = items[i];
				if (it.done || pos < it.at) continue;
				if (it.callback != null) { it.done = true; if (callbacks) DOTween.Fire(it.callback); continue; }
				if (it.tween.TargetDead || !it.tween.active) { it.done = true; continue; }
				it.tween.Advance(pos >= it.end ? it.tween.duration : pos - it.at, callbacks);
				it.done = it.tween.complete;
			}
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;

		internal static void Add(Tween t)
		{
			// Unlike DOTween, which runs tweens from its own update component, tweens here advance
			// only when Engine.OnUpdate is raised. That hook is added once, by the first tween
			// ever made, and Engine.OnReset drops every tween.
			if (!hooked)
			{
				hooked = true;
				Engine.OnUpdate += Update;
				Engine.OnReset += () => { foreach (var x in tweens) x.active = false; tweens.Clear(); };
			}
			tweens.Add(t);
		}

		/// <summary>Once a frame: tweens made in an earlier frame advance by the frame's step.</summary>
		static void Update()
		{
			foreach (var t in tweens.ToArray())
			{
				if (!t.active || t.sequenced || t.frame >= Time.frameCount) continue;
				if (t.TargetDead) { t.active = false; continue; }
				float step = Time.deltaTime;
				if (t.elapsedDelay < t.delay)
				{
					t.elapsedDelay += step;
					if (t.elapsedDelay < t.delay) continue;
					step = t.elapsedDelay - t.delay;
				}
				try { t.Advance(t.position + step, true); }
				catch (Exception e) { Debug.LogException(e); t.active = false; }
			}
			tweens.RemoveAll(t => !t.active || t.sequenced);
		}

		internal static void Fire(TweenCallback c)
		{
			if (c == null) return;
			try { c(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal sealed class Ops<T>
		{
			internal Func<T, T, float, T> lerp;
			internal Func<T, T, T> add;
		}
		internal static readonly Ops<float> OpsF = new Ops<float> { lerp = (a, b, t) => a + (b - a) * t, add = (a, b) => a + b };
		internal static readonly Ops<int> OpsI = new Ops<int> { lerp = (a, b, t) => (int)Math.Round(a + (b - a) * (double)t), add = (a, b) => a + b };
		internal static readonly Ops<long> OpsL = new Ops<long> { lerp = (a, b, t) => (long)Math.Round(a + (b - a) * (double)t), add = (a, b) => a + b };
		internal static readonly Ops<Vector2> OpsV2 = new Ops<Vector2> { lerp = (a, b, t) => a + (b - a) * t, add = (a, b) => a + b };
		internal static readonly Ops<Vector3> OpsV3 = new Ops<Vector3> { lerp = (a, b, t) => a + (b - a) * t, add = (a, b) => a + b };
		internal static readonly Ops<Color> OpsC = new Ops<Color> { lerp = (a, b, t) => a + (b - a) * t, add = (a, b) => a + b };

		public static Sequence Sequence() => new Sequence();
		public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
			new TweenerCore<float, float, FloatOptions>(null, duration, getter.Invoke, setter.Invoke, endValue, OpsF);
		public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
			new TweenerCore<int, int, NoOptions>(null, duration, getter.Invoke, setter.Invoke, endValue, OpsI);
		public static TweenerCore<long, long, NoOptions> To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration) =>
			new TweenerCore<long, long, NoOptions>(null, duration, getter.Invoke, setter.Invoke, endValue, OpsL);
		public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
			new TweenerCore<Vector2, Vector2, VectorOptions>(null, duration, getter.Invoke, setter.Invoke, endValue, OpsV2);
		public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
			new TweenerCore<Color, Color, ColorOptions>(null, duration, getter.Invoke, setter.Invoke, endValue, OpsC);
		public static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 direction, float duration, int vibrato = 10, float elasticity = 1) =>
			new Oscillation(null, duration, getter.Invoke, setter.Invoke, Oscillation.Punch(direction, vibrato, elasticity));
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

		/// <summary>Starts from fromValue (relative: end and start both offset by the current value).</summary>
		public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue, bool setImmediately = true, bool isRelative = false) where TPlugOptions : struct
		{
			t.SetFrom(fromValue, setImmediately, isRelative);
			return t;
		}
		public static TweenerCore<Vector3, Vector3, VectorOptions> From(this TweenerCore<Vector3, Vector3, VectorOptions> t, float fromValue, bool setImmediately = true, bool isRelative = false)
		{
			switch (t.plugOptions.axisConstraint)
			{
				case AxisConstraint.X: return t.From(new Vector3(fromValue, 0, 0), setImmediately, isRelative);
				case AxisConstraint.Y: return t.From(new Vector3(0, fromValue, 0), setImmediately, isRelative);
				default: return t.From(new Vector3(fromValue, fromValue, fromValue), setImmediately, isRelative);
			}
		}
		/// <summary>Goes from the given end value to the current one.</summary>
		public static T From<T>(this T t) where T : Tweener { t.FromEnd(); return t; }
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// Does nothing: tweens here run from the frame after they are made and cannot be paused,
		/// while DOTween's Play resumes a paused tween.
		/// </summary>
		public static T Play<T>(this T t) where T : Tween => t;
		public static bool IsActive(this Tween t) => t != null && t.active;
		public static bool IsPlaying(this Tween t) => t != null && t.active && !t.complete;
		/// <summary>complete: tweens jump to their end and OnComplete fires; a sequence's own callbacks are skipped.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || !t.active) return;
			if (complete && !t.TargetDead) t.Advance(t.duration, false);
			t.active = false;
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public T2 startValue, endValue;
		public TPlugOptions plugOptions;
		readonly Func<T2> get;
		readonly Action<T2> set;
		readonly DOTween.Ops<T2> ops;
		internal Action<TweenerCore<T1, T2, TPlugOptions>> onStartup;
		bool fromSet;

		internal TweenerCore(object target, float duration, Func<T2> get, Action<T2> set, T2 endValue, DOTween.Ops<T2> ops)
		{
			this.target = target; this.duration = duration; this.get = get; this.set = set; this.endValue = endValue; this.ops = ops;
		}
		internal override void Startup()
		{
			if (!fromSet) startValue = get();
			onStartup?.Invoke(this);
		}
		internal override void Render(float pos, bool callbacks) =>
			set(pos >= duration ? endValue : ops.lerp(startValue, endValue, EaseManager.Evaluate(ease, pos / duration)));
		internal void SetFrom(T2 from, bool now, bool relative)
		{
			if (relative) { endValue = ops.add(endValue, get()); from = ops.add(from, endValue); }
			startValue = from;
			fromSet = true;
			if (now) set(from);
		}
		internal override void FromEnd()
		{
			var end = endValue;
			endValue = get();
			SetFrom(end, true, false);
		}
	}
}

namespace DG.Tweening.Core.Easing
{
	public static class EaseManager
	{
		const float Overshoot = 1.70158f;

		/// <summary>Eased progress for t in 0..1: each family's In curve, mirrored for Out, halved for InOut.</summary>
		public static float Evaluate(Ease ease, float t)
		{
			if (ease <= Ease.Linear) return t;
			int family = (ease - Ease.InSine) / 3, kind = (ease - Ease.InSine) % 3;
			if (kind == 0) return In(family, t);
			if (kind == 1) return 1 - In(family, 1 - t);
			return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
		}

		static float In(int family, float t)
		{
			switch (family)
			{
				case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
				case 1: return t * t;
				case 2: return t * t * t;
				default: return 1 - OutElastic(1 - t);
			}
		}

		static float OutElastic(float t)
		{
			if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
			const double p = 0.3;
			double s = p / (2 * Math.PI) * Math.Asin(1 / Overshoot);
			return (float)(Overshoot * Math.Pow(2, -10 * t) * Math.Sin((t - s) * 2 * Math.PI / p) + 1);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions { }
	public struct FloatOptions { }
	public struct VectorOptions { public AxisConstraint axisConstraint; }
	public struct ColorOptions { }
	public struct QuaternionOptions { }
}
