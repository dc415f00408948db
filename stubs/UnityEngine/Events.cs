// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a);
	public delegate void UnityAction<T0, T1>(T0 a, T1 b);

	[Serializable]
	public abstract class UnityEventBase
	{
		public void RemoveAllListeners() => Clear();
		protected abstract void Clear();
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction a) => calls.Add(a);
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
		protected override void Clear() => calls.Clear();
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a) => calls.Add(a);
		public void Invoke(T0 a) { foreach (var c in calls.ToArray()) c(a); }
		protected override void Clear() => calls.Clear();
	}
}

// The game's scripts name these two namespaces in using directives only: each keeps one type so
// that they resolve.
namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAs : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Video
{
	public class VideoPlayer : Behaviour
	{
		public void Play() { }
	}
}
