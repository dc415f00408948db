// Stand-in for the Unity engine's Transform and RectTransform: the parent/child hierarchy,
// sibling order and local/world position, rotation and scale, computed for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentT;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		/// <summary>
		/// A root always gives 0 here, and SetSiblingIndex does nothing for it, while Unity orders
		/// root objects among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);
		public void SetSiblingIndex(int i)
		{
			if (parentT == null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(i, 0, parentT.children.Count), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public bool IsChildOf(Transform t) { for (var p = this; p != null; p = p.parentT) if (p == t) return true; return false; }
		public Transform Find(string path)
		{
			Transform cur = this;
			foreach (var part in path.Split('/'))
			{
				cur = cur.children.FirstOrDefault(c => c.name == part);
				if (cur == null) return null;
			}
			return cur;
		}

		internal void TakeHierarchyOf(Transform old)
		{
			parentT = old.parentT;
			if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
			foreach (var c in old.children) { c.parentT = this; children.Add(c); }
		}
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError($"Cannot make {p.name} the parent of its ancestor {name}\n{Environment.StackTrace}"); return; }
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (!wasActive && nowActive) gameObject.Activate();
			else if (wasActive && !nowActive) gameObject.Deactivate();
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		/// <summary>
		/// Gives the type's default value, not the object's local-to-world matrix that Unity
		/// returns.
		/// </summary>
		public Matrix4x4 localToWorldMatrix => default;
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public void Translate(Vector3 v, Space s = Space.Self) { if (s == Space.Self) position += TransformDirection(v); else position += v; }
		public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }
		public void SetLocalPositionAndRotation(Vector3 p, Quaternion r) { localPosition = p; localRotation = r; }

		// The object asked is searched whatever its own state; below it, inactive objects are
		// skipped unless includeInactive.
		internal IEnumerable<Transform> SelfAndDescendants(bool includeInactive)
		{
			yield return this;
			foreach (var c in children.ToArray())
				if (includeInactive || c.gameObject.activeSelf)
					foreach (var d in c.SelfAndDescendants(includeInactive)) yield return d;
		}
		internal T FindInChildren<T>(bool includeInactive)
		{
			foreach (var t in SelfAndDescendants(includeInactive)) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		internal T[] FindAllInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		internal T FindInParent<T>(bool includeInactive)
		{
			for (var p = this; p != null; p = p.parentT)
				if (includeInactive || p.gameObject.activeInHierarchy) { var c = p.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
	}
}
