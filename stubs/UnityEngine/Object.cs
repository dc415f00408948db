// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject. Runs the hierarchy, the engine's messages, Instantiate and
// Destroy for real on the simulated frame loop (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, pendingDestroy;
		static int nextId = 1;
		readonly int id = nextId++;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;
		/// <summary>
		/// Uses the short type name, where Unity's ToString shows the namespace-qualified one, such
		/// as UnityEngine.GameObject.
		/// </summary>
		public override string ToString() => $"{name} ({GetType().Name})";

		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			if (t > 0) { Engine.Schedule(t, () => Destroy(o)); return; }
			if (o.pendingDestroy) return;
			o.pendingDestroy = true;
			Engine.toDestroy.Add(o);
		}
		internal virtual void DestroyNow() { destroyed = true; }

		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, (position, rotation));

		static Object Clone(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? pose)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Cloner.Copy(so, new Dictionary<object, object>());
				copy.name = so.name + "(Clone)";
				return copy;
			}
			GameObject srcGo = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var go = Cloner.CloneTree(srcGo, map);
			go.name = srcGo.name + "(Clone)";
			if (parent != null) go.transform.SetParent(parent, worldStays);
			if (pose.HasValue) { go.transform.position = pose.Value.Item1; go.transform.rotation = pose.Value.Item2; }
			go.Activate();
			return original is GameObject ? go : (Object)map[original];
		}
	}

	public enum SendMessageOptions { RequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = (Transform)CreateComponent(typeof(Transform));
			Engine.objects.Add(this);
			foreach (var t in types) AddComponent(t);
		}
		internal GameObject(string name, bool bare) { this.name = name; Engine.objects.Add(this); }
		void UseRectTransform()
		{
			var old = transform;
			var rt = new RectTransform { gameObject = this, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
			components[components.IndexOf(old)] = rt;
			transform = rt;
			rt.TakeHierarchyOf(old);
		}
		internal Component CreateComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is Transform tr) transform = tr;
			return c;
		}
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (!was && now) Activate();
			else if (was && !now) Deactivate();
		}

		// Awake and OnEnable for every component of the tree that became active.
		internal void Activate()
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray())
				if (c is Behaviour b && !b.destroyed) b.OnBecameActive();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) child.gameObject.Activate();
		}
		internal void Deactivate()
		{
			foreach (var c in components.ToArray())
				if (c is Behaviour b && !b.destroyed) b.OnBecameInactive();
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) child.gameObject.Deactivate();
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			{
				var req = r.m_Type0;
				if (req == typeof(RectTransform)) { if (!(transform is RectTransform)) UseRectTransform(); }
				else if (req != null && GetComponent(req) == null) AddComponent(req == typeof(Collider2D) ? typeof(BoxCollider2D) : req);
			}
			var c = CreateComponent(t);
			if (c is Behaviour b && activeInHierarchy) b.OnBecameActive();
			return c;
		}
		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T);
		public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => transform.FindInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.FindAllInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => transform.FindInParent<T>(includeInactive);
		/// <summary>
		/// Only compares the strings here, so a tag that is not defined is simply unequal, while
		/// Unity reports an error for an undefined tag.
		/// </summary>
		public bool CompareTag(string t) => tag == t;
		public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so nothing is reported when no component has the
			// method, unlike Unity, where RequireReceiver logs an error for a message with no
			// receiver.
			foreach (var c in components.ToArray()) if (c is MonoBehaviour m && !m.destroyed) Messages.Call(m, method, value);
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Deactivate();
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyNow();
			foreach (var c in components.ToArray()) if (!(c is Transform)) c.DestroyNow();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = transform.destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(method, value, o);
		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (this is Transform) { if (!gameObject.destroyed) gameObject.DestroyNow(); return; }
			if (this is Behaviour b) b.OnDestroyed();
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		internal bool awoken, isEnabledState, started;
		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (destroyed || !gameObject.activeInHierarchy) return;
				if (value) { if (!awoken) OnBecameActive(); else Enable(); }
				else Disable();
			}
		}
		public bool isActiveAndEnabled => !destroyed && enabledFlag && gameObject.activeInHierarchy;
		internal virtual void OnBecameActive()
		{
			if (!awoken) { awoken = true; Engine.behaviours.Add(this); Engine.SceneStandIn?.Invoke(this); Messages.Call(this, "Awake"); }
			if (destroyed || !gameObject.activeInHierarchy) return;
			if (enabledFlag) Enable();
		}
		internal virtual void OnBecameInactive() { if (isEnabledState) Disable(); }
		void Enable() { if (isEnabledState) return; isEnabledState = true; Messages.Call(this, "OnEnable"); }
		internal virtual void Disable() { if (!isEnabledState) return; isEnabledState = false; Messages.Call(this, "OnDisable"); }
		internal virtual void OnDestroyed()
		{
			if (isEnabledState) Disable();
			if (awoken) Messages.Call(this, "OnDestroy");
			Engine.behaviours.Remove(this);
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning($"Coroutine couldn't be started because the game object '{name}' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			coroutines.Add(c);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }
		public void Invoke(string method, float time) => Engine.AddInvoke(this, method, time);
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
		internal override void OnBecameInactive() { base.OnBecameInactive(); StopAllCoroutines(); }
		internal override void OnDestroyed() { StopAllCoroutines(); CancelInvoke(); base.OnDestroyed(); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type t)
		{
			var so = (ScriptableObject)Activator.CreateInstance(t, true);
			Messages.Call(so, "Awake");
			Messages.Call(so, "OnEnable");
			return so;
		}
	}

	// Calls an engine message (Awake, Update, OnMouseDown...) by name, as the engine does.
	public static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> cache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		public static MethodInfo Find(Type t, string name)
		{
			if (!cache.TryGetValue(t, out var byName)) cache[t] = byName = new Dictionary<string, MethodInfo>();
			if (byName.TryGetValue(name, out var m)) return m;
			for (var k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return byName[name] = m;
		}
		public static bool Has(object target, string name) => Find(target.GetType(), name) != null;
		public static object Call(object target, string name, object arg = null)
		{
			var m = Find(target.GetType(), name);
			if (m == null) return null;
			var ps = m.GetParameters();
			try
			{
				return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
