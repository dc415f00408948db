// Stand-in for the Unity engine's services: attributes, Debug, Input (set by the host for one
// frame), Screen, Application, PlayerPrefs (a file in the persistent folder), JsonUtility,
// GUIUtility's clipboard, Cursor and the quality settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string name, bool validate = false, int priority = 0) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { }
	/// <summary>
	/// These keep none of their arguments, unlike Unity's, which store them for the inspector.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type t) { m_Type0 = t; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }

	public static class Debug
	{
		/// <summary>Exceptions logged so far (tests read it).</summary>
		public static readonly List<string> exceptions = new List<string>();
		public static bool quiet = Environment.GetEnvironmentVariable("UNITY_LOG") == "quiet";
		static void Write(string kind, object m) { if (!quiet) Console.Error.WriteLine($"[{kind}] {m}"); }
		public static void Log(object m) => Write("log", m);
		public static void LogWarning(object m) => Write("warning", m);
		public static void LogError(object m) => Write("error", m);
		public static void LogException(Exception e) { exceptions.Add(e.ToString()); Console.Error.WriteLine("[exception] " + e); }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Gizmo calls draw nothing here; Unity draws them in the Scene view.
		/// </summary>
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}

	public struct Matrix4x4 { }

	public enum TouchPhase { Began, Moved, Stationary, Ended }
	public struct Touch { public Vector2 position; public TouchPhase phase; }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly HashSet<string> buttonsDown = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Vector2 mouseScrollDelta;
		public static string inputString = "";
		/// <summary>
		/// Touch count is fixed at 0 and GetTouch gives a default touch, so no touch input ever
		/// arrives, unlike Unity on a touch device.
		/// </summary>
		public static int touchCount => 0;
		public static Touch GetTouch(int i) => default;
		public static bool anyKeyDown => down.Count > 0 || buttonsDown.Count > 0;
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
		public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
		public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? v : 0;

		// Set by the host for the coming frame.
		public static void PressKey(KeyCode k) { held.Add(k); down.Add(k); }
		public static void HoldKey(KeyCode k) => held.Add(k);
		public static void ReleaseKey(KeyCode k) => held.Remove(k);
		public static void PressButton(string name) => buttonsDown.Add(name);
		/// <summary>An axis keeps its value until set again, as a held stick or trigger does.</summary>
		public static void SetAxis(string name, float v) => axes[name] = v;
		internal static void EndFrame()
		{
			foreach (var k in down.ToArray()) if (k < KeyCode.Mouse0) held.Remove(k);
			down.Clear(); buttonsDown.Clear();
			inputString = ""; mouseScrollDelta = Vector2.zero;
		}
		internal static void Reset() { EndFrame(); axes.Clear(); }
	}

	public enum CursorLockMode { None, Locked }
	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
		public static void SetCursor(Texture2D t, Vector2 hotspot, CursorMode m) { }
	}
	public enum CursorMode { Auto, ForceSoftware }

	public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
	public struct RefreshRate { public uint numerator, denominator; public double value => denominator == 0 ? 0 : (double)numerator / denominator; }
	public struct Resolution { public int refreshRate; public RefreshRate refreshRateRatio => new RefreshRate { numerator = (uint)refreshRate, denominator = 1 }; }
	public static class Screen
	{
		public static int width = 1920, height = 1080;
		/// <summary>Kept in PlayerPrefs, as the engine keeps the window mode between starts.</summary>
		public static bool fullScreen { get => PlayerPrefs.GetInt("Screenmanager Fullscreen mode") == 1; set => PlayerPrefs.SetInt("Screenmanager Fullscreen mode", value ? 1 : 0); }
		/// <summary>
		/// The refresh rate is fixed at 60, where Unity reports the display's rate.
		/// </summary>
		public static Resolution currentResolution => new Resolution { refreshRate = 60 };
		/// <summary>
		/// The size and mode change at once here; Unity applies a resolution change when the
		/// current frame ends.
		/// </summary>
		public static void SetResolution(int w, int h, FullScreenMode m) { width = w; height = h; fullScreen = m != FullScreenMode.Windowed; }
	}

	public static class QualitySettings { public static int vSyncCount, antiAliasing; }
	public enum DeviceType { Unknown, Handheld, Console, Desktop }
	/// <summary>
	/// Always Desktop, whatever machine runs it.
	/// </summary>
	public static class SystemInfo { public static DeviceType deviceType => DeviceType.Desktop; }

	public static class Application
	{
		static string dataFolder;
		/// <summary>The folder from the UNITY_PERSISTENT_DATA setting (default ./persistent).</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null) SetPersistentDataPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA") ?? Path.Combine(Environment.CurrentDirectory, "persistent"));
				return dataFolder;
			}
		}
		public static void SetPersistentDataPath(string path) { dataFolder = Path.GetFullPath(path); Directory.CreateDirectory(dataFolder); PlayerPrefs.Load(); }
		/// <summary>
		/// Unlike Unity, where this is the game's own data folder, it lies inside the persistent
		/// folder.
		/// </summary>
		public static string dataPath => Path.Combine(persistentDataPath, "Data");
		public static string version = "1.0";
		public static int targetFrameRate = -1;
		public static bool quitRequested { get; private set; }
		/// <summary>
		/// Only records the request and prints a line, and the process keeps running, while Unity
		/// closes a built player.
		/// </summary>
		public static void Quit() { quitRequested = true; Console.WriteLine("[application] quit"); }
		public static readonly List<string> openedURLs = new List<string>();
		/// <summary>
		/// No browser opens; the address is only recorded and printed.
		/// </summary>
		public static void OpenURL(string url) { openedURLs.Add(url); Console.WriteLine("[open] " + url); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		internal static void Load()
		{
			values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
		}
		/// <summary>
		/// Each set writes the whole file at once; Unity writes PlayerPrefs to disk on Save and on
		/// quit.
		/// </summary>
		static void Put(string key, object v) { _ = Application.persistentDataPath; values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void SetInt(string key, int v) => Put(key, v);
		public static void SetString(string key, string v) => Put(key, v);
		static bool TryGet(string key, out JsonElement e) { _ = Application.persistentDataPath; return values.TryGetValue(key, out e); }
		public static int GetInt(string key, int def = 0) => TryGet(key, out var e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : def;
		public static string GetString(string key, string def = "") => TryGet(key, out var e) && e.ValueKind == JsonValueKind.String ? e.GetString() : def;
		public static bool HasKey(string key) => TryGet(key, out _);
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
	}

	public static class GUIUtility
	{
		/// <summary>An in-process clipboard.</summary>
		public static string systemCopyBuffer = "";
	}

	// Public and [SerializeField] fields, as the engine serializes them. An engine object is
	// written as its name; reading a name looks it up through AssetResolver.
	public static class JsonUtility
	{
		public static Func<Type, string, Object> AssetResolver;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public static string ToJson(object o) => ToJson(o, false);
		public static string ToJson(object o, bool pretty) => Write(o, true).ToJsonString(new JsonSerializerOptions { WriteIndented = pretty });
		public static void FromJsonOverwrite(string json, object o) => Read(JsonNode.Parse(json), ref o);

		static IEnumerable<FieldInfo> Serialized(Type t)
		{
			var chain = new List<Type>();
			for (var k = t; k != null && k != typeof(object) && k != typeof(Object); k = k.BaseType) chain.Insert(0, k);
			foreach (var k in chain)
				foreach (var f in k.GetFields(Fields | BindingFlags.DeclaredOnly))
					if (!f.IsStatic && !f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}
		static JsonNode Write(object v, bool top = false)
		{
			if (v == null) return null;
			var t = v.GetType();
			if (v is Object uo && !top) return uo ? JsonValue.Create(uo.name) : null;
			if (v is string s) return JsonValue.Create(s);
			if (v is bool b) return JsonValue.Create(b);
			if (t.IsEnum) return JsonValue.Create(Convert.ToInt32(v));
			if (t.IsPrimitive || v is decimal) return JsonValue.Create(Convert.ToDouble(v));
			if (v is System.Collections.IList list) { var a = new JsonArray(); foreach (var e in list) a.Add(Write(e)); return a; }
			var obj = new JsonObject();
			// Nested plain objects are written whatever their type, while Unity's JsonUtility
			// writes them only when they are marked [Serializable].
			foreach (var f in Serialized(t)) obj[f.Name] = Write(f.GetValue(v));
			return obj;
		}
		static void Read(JsonNode n, ref object target)
		{
			if (!(n is JsonObject obj)) return;
			foreach (var f in Serialized(target.GetType()))
				if (obj.TryGetPropertyValue(f.Name, out var fn))
				{
					var cur = f.GetValue(target);
					f.SetValue(target, Value(fn, f.FieldType, cur));
				}
		}
		static object Value(JsonNode n, Type t, object cur)
		{
			if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (typeof(Object).IsAssignableFrom(t)) return AssetResolver?.Invoke(t, n.GetValue<string>());
			if (t == typeof(string)) return n.GetValue<string>();
			if (t == typeof(bool)) return n.GetValue<bool>();
			if (t.IsEnum) return n is JsonValue jv && jv.TryGetValue<string>(out var es) ? Enum.Parse(t, es) : Enum.ToObject(t, n.GetValue<long>());
			if (t.IsPrimitive) return Convert.ChangeType(n.GetValue<double>(), t);
			if (t.IsArray)
			{
				var a = n.AsArray(); var r = Array.CreateInstance(t.GetElementType(), a.Count);
				for (int i = 0; i < a.Count; i++) r.SetValue(Value(a[i], t.GetElementType(), null), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (System.Collections.IList)Activator.CreateInstance(t); var et = t.GetGenericArguments()[0];
				foreach (var e in n.AsArray()) l.Add(Value(e, et, null));
				return l;
			}
			var o = cur ?? (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));
			Read(n, ref o);
			return o;
		}
	}
}
