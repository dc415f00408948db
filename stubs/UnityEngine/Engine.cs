// Stand-in for the Unity engine's player loop: the simulated clock, Start/Update/LateUpdate,
// coroutines, Invoke and the end-of-frame Destroy. The host (and the tests) call Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal class Invocation { public MonoBehaviour target; public string method; public float time; public Action action; }
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		/// <summary>Called before a component's Awake, so the scene stand-in can fill its empty fields.</summary>
		public static Action<Component> SceneStandIn;
		/// <summary>Library stand-ins that run each frame (tweens, call results, chat events).</summary>
		public static event Action OnUpdate, OnReset;

		internal static void AddInvoke(MonoBehaviour t, string m, float time) =>
			invokes.Add(new Invocation { target = t, method = m, time = Time.time + Math.Max(0, time) });
		public static void Schedule(float delay, Action a) => invokes.Add(new Invocation { action = a, time = Time.time + delay });

		/// <summary>Runs one frame of dt simulated seconds.</summary>
		public static void Step(float dt = 1 / 60f)
		{
			// Step calls no FixedUpdate, whereas Unity's frame also runs FixedUpdate on its fixed
			// timestep, so code placed only in FixedUpdate never runs under this stub.
			Time.Advance(dt);
			var all = behaviours.ToArray();
			foreach (var b in all)
				if (!b.started && b.isActiveAndEnabled) { b.started = true; Messages.Call(b, "Start"); }
			foreach (var b in all)
				if (b.started && Messages.Has(b, "Update") && b.isActiveAndEnabled) Messages.Call(b, "Update");
			RunInvokes();
			RunCoroutines(c => c.Ready(false));
			OnUpdate?.Invoke();
			foreach (var b in all)
				if (b.started && Messages.Has(b, "LateUpdate") && b.isActiveAndEnabled) Messages.Call(b, "LateUpdate");
			RunCoroutines(c => c.Ready(true));
			Input.EndFrame();
			FlushDestroy();
		}

		internal static void FlushDestroy()
		{
			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (var o in list) if (!o.destroyed) o.DestroyNow();
			}
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				invokes.Remove(i);
				if (i.action != null) { try { i.action(); } catch (Exception e) { Debug.LogException(e); } }
				else if (!i.target.destroyed)
				{
					// As the engine does, Invoke calls a method that takes no parameter, and only such a one.
					if (Messages.Find(i.target.GetType(), i.method)?.GetParameters().Length == 0) Messages.Call(i.target, i.method);
					else Debug.LogError($"Trying to Invoke method: {i.target.GetType().Name}.{i.method} couldn't be called.");
				}
			}
		}

		static void RunCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (var c in coroutines.ToArray())
				if (!c.done && ready(c)) c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		public static void Run(float seconds, float dt = 1 / 60f)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 1e-6f) Step(dt);
		}

		/// <summary>Destroys every object and clears the loop: a new scene can be built.</summary>
		public static void Reset()
		{
			foreach (var go in objects.Where(g => g.transform.parent == null).ToArray()) go.DestroyNow();
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
			OnReset?.Invoke();
			Time.Reset();
			Input.Reset();
		}

		public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed);
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt)
		{
			deltaTime = dt * timeScale; time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = 0; timeScale = 1; frameCount = 0; }
	}

	public class YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		float waitUntil;
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner; stack.Push(routine);
		}
		internal void Stop() { done = true; owner.coroutines.Remove(this); }
		internal bool Ready(bool endOfFrame)
		{
			switch (waiting)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= waitUntil;
				case Coroutine c: return !endOfFrame && c.done;
				case IEnumerator _: return false;
				default: return !endOfFrame;
			}
		}
		internal void Step()
		{
			waiting = null;
			while (stack.Count > 0)
			{
				if (done || owner.destroyed) { Stop(); return; }
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (!more) { stack.Pop(); continue; }
				var y = top.Current;
				if (y is CustomYieldInstruction cy) { if (cy.keepWaiting) { stack.Push(cy); return; } continue; }
				if (y is IEnumerator nested) { stack.Push(nested); continue; }
				if (y is WaitForSeconds w) { waitUntil = Time.time + w.seconds; waiting = w; return; }
				if (y is Coroutine c && !c.done) { waiting = c; return; }
				if (y is WaitForEndOfFrame) { waiting = y; return; }
				if (y is YieldInstruction) continue;
				return;
			}
			Stop();
		}
	}

	// Copies a GameObject tree for Instantiate: the engine's serialized fields are copied, references
	// to objects inside the tree point at their copies, serializable classes and lists are copied
	// deeply, and the listeners of events held in the tree are bound to the copies.
	internal static class Cloner
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var pairs = new List<(object, object)>();
			var root = Build(src, null, map, pairs);
			foreach (var (s, d) in pairs) CopyFields(s, d, map);
			return root;
		}
		static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map, List<(object, object)> pairs)
		{
			var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
			go.activeSelfFlag = src.activeSelfFlag;
			map[src] = go;
			foreach (var c in src.components)
			{
				var copy = go.CreateComponent(c.GetType());
				map[c] = copy;
				pairs.Add((c, copy));
			}
			if (parent != null) { var t = go.transform; typeof(Transform).GetField("parentT", All).SetValue(t, parent); parent.children.Add(t); }
			foreach (var child in src.transform.children) Build(child.gameObject, go.transform, map, pairs);
			return go;
		}
		static readonly HashSet<string> skip = new HashSet<string> { "destroyed", "pendingDestroy", "id", "objName", "children", "parentT", "components", "awoken", "isEnabledState", "started", "coroutines" };
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(All))
				{
					if (f.IsStatic || f.IsLiteral || skip.Contains(f.Name) || f.Name.Contains("<gameObject>")) continue;
					bool own = t.Assembly != typeof(Object).Assembly;
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
					if (own && (!serialized || f.IsNotSerialized || f.IsInitOnly)) continue;
					f.SetValue(dst, Value(f.GetValue(src), map, f.FieldType));
				}
		}
		internal static object Copy(object src, Dictionary<object, object> map) { var d = Activator.CreateInstance(src.GetType(), true); CopyFields(src, d, map); return d; }
		static object Value(object v, Dictionary<object, object> map, Type ft)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Delegate d) return Rebind(d, map);
			if (map.TryGetValue(v, out var done)) return done;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map, t.GetElementType()), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (var e in list) nl.Add(Value(e, map, null));
				return nl;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly)
			{
				if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return v;
				var n = Activator.CreateInstance(t, true);
				map[v] = n;
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
		/// <summary>
		/// Listeners added at run time are copied into the clone here, and those whose target lies
		/// in the tree are rebound to its copy. Unity's Instantiate carries over only a
		/// UnityEvent's serialized persistent listeners and no plain C# delegate. A listener added
		/// with AddListener, which Unity would drop from the copy, stays attached here. For
		/// example, a listener that the original object registered on its own event is called on
		/// the copy instead of on the original.
		/// </summary>
		static Delegate Rebind(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (var part in d.GetInvocationList())
			{
				var p = part;
				if (part.Target is Object o && map.TryGetValue(o, out var m) && !part.Method.IsStatic)
					p = Delegate.CreateDelegate(part.GetType(), m, part.Method);
				result = Delegate.Combine(result, p);
			}
			return result;
		}
	}
}
