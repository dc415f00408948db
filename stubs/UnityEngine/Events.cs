// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);
	public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

	[Serializable]
	public abstract class UnityEventBase
	{
		public void RemoveAllListeners() => Clear();
		protected abstract void Clear();
		public abstract int GetPersistentEventCount();
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		public void RemoveListener(UnityAction a) => calls.Remove(a);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
		protected override void Clear() => calls.Clear();
		public override int GetPersistentEventCount() => calls.Count;
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0> a) => calls.Remove(a);
		public void Invoke(T0 a) { foreach (var c in calls.ToArray()) c(a); }
		protected override void Clear() => calls.Clear();
		public override int GetPersistentEventCount() => calls.Count;
	}
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> a) => calls.Add(a);
		public void RemoveListener(UnityAction<T0, T1> a) => calls.Remove(a);
		public void Invoke(T0 a, T1 b) { foreach (var c in calls.ToArray()) c(a, b); }
		protected override void Clear() => calls.Clear();
		public override int GetPersistentEventCount() => calls.Count;
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAs : Attribute { public FormerlySerializedAs(string oldName) { } }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; public int buildIndex; public bool isLoaded; }
	public enum LoadSceneMode { Single, Additive }
	public static class SceneManager
	{
		/// <summary>The host sets what loading a scene does (it rebuilds the scene).</summary>
		public static Action<string> loader;
		public static Scene GetActiveScene() => new Scene { name = "Main", buildIndex = 0, isLoaded = true };
		public static void LoadScene(string name) => loader?.Invoke(name);
		public static void LoadScene(int index) => loader?.Invoke(index.ToString());
	}
}

namespace UnityEngine.Video
{
	public class VideoClip : Object { }
	public class VideoPlayer : Behaviour
	{
		public VideoClip clip;
		public string url;
		public bool isLooping, playOnAwake, isPrepared = true;
		public double time, length;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0; }
		public void Prepare() { }
	}
}
