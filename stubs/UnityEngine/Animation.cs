// Stand-in for the Unity engine's Animator (a controller graph of states, parameters and
// transitions, whose states run their StateMachineBehaviours) and Animation (clips whose events
// call methods by name). The controller asset is built in code by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimatorController
	{
		public class State { public string name; public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>(); public List<Transition> transitions = new List<Transition>(); }
		public class Transition { public State to; public List<Func<Animator, bool>> conditions = new List<Func<Animator, bool>>(); public List<string> triggers = new List<string>(); }
		public State defaultState;
		public State AddState(string name, params StateMachineBehaviour[] behaviours)
		{
			var s = new State { name = name };
			s.behaviours.AddRange(behaviours);
			if (defaultState == null) defaultState = s;
			return s;
		}
		/// <summary>A transition taken when every trigger is set and every condition holds.</summary>
		public Transition AddTransition(State from, State to, string[] triggers, params Func<Animator, bool>[] conditions)
		{
			var t = new Transition { to = to };
			t.triggers.AddRange(triggers);
			t.conditions.AddRange(conditions);
			from.transitions.Add(t);
			return t;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) => stateName == name;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Unity's Animator holds its controller in runtimeAnimatorController; here it is a plain
		/// field.
		/// </summary>
		public AnimatorController controller;
		readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		AnimatorController.State current;

		public void SetTrigger(string n) => triggers.Add(n);
		public void SetBool(string n, bool v) => bools[n] = v;
		public bool GetBool(string n) => bools.TryGetValue(n, out var v) && v;
		public void SetInteger(string n, int v) => ints[n] = v;
		public int GetInteger(string n) => ints.TryGetValue(n, out var v) ? v : 0;
		/// <summary>
		/// The layer argument is ignored, and IsName matches the bare state name only, while Unity
		/// also accepts the full path that starts with the layer name.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { stateName = current?.name };

		void OnEnable() { if (controller != null && current == null) Enter(controller.defaultState); }
		void OnDisable()
		{
			// The engine resets a disabled Animator to its default state.
			if (controller == null) return;
			current = null;
			triggers.Clear(); bools.Clear(); ints.Clear();
		}
		void Exit() { if (current != null) foreach (var b in current.behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0); }
		void Enter(AnimatorController.State s)
		{
			Exit();
			current = s;
			foreach (var b in s.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
		}
		void Update()
		{
			if (controller == null || current == null) return;
			// One transition a frame, first match wins; its triggers are consumed.
			foreach (var t in current.transitions)
				if (t.triggers.All(triggers.Contains) && t.conditions.All(c => c(this)))
				{
					foreach (var tr in t.triggers) triggers.Remove(tr);
					Enter(t.to);
					return;
				}
			foreach (var b in current.behaviours) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
		}
	}

	public sealed class AnimationEvent { public float time; public string functionName; public string stringParameter; }
	public class AnimationClip : Object
	{
		public float length = 1;
		public bool loop;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) => events.Add(e);
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically;
		AnimationClip playing;
		float time;
		public bool isPlaying => playing != null;
		public bool Play() => Play(clip);
		public void Stop() => playing = null;
		bool Play(AnimationClip c)
		{
			if (c == null) return false;
			playing = c; time = 0;
			return true;
		}
		void Start() { if (playAutomatically && clip != null) Play(); }
		void Update()
		{
			if (playing == null) return;
			float before = time;
			time += Time.deltaTime;
			var c = playing;
			// Each event gets only its stringParameter; Unity passes whichever parameter fits the
			// receiving method's signature.
			foreach (var e in c.events.Where(e => e.time > before - (before == 0 ? 1e-6f : 0) && e.time <= time).ToArray())
				gameObject.SendMessage(e.functionName, e.stringParameter);
			if (playing == c && time >= c.length) { if (c.loop) time = 0; else playing = null; }
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public Vector2 offset;
		public virtual Bounds bounds => new Bounds(transform.position + (Vector3)offset, Vector3.zero);
	}
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		/// <summary>
		/// Rotation is ignored, so a turned box keeps its unturned extent; Unity's bounds enclose
		/// the rotated shape.
		/// </summary>
		public override Bounds bounds { get { var s = transform.lossyScale; return new Bounds(transform.TransformPoint(offset), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0)); } }
	}

	public static class Physics2D
	{
		/// <summary>
		/// The angle is ignored, unlike Unity, which rotates the query box.
		/// </summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
		{
			var box = new Bounds(point, size);
			return Engine.AllObjects.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider2D>())
				.Where(c => c.enabled && box.Intersects(c.bounds)).ToArray();
		}
	}
}
