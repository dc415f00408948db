using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Builds the game's scene in code, as the engine's scene file would hold it: the game's real
/// components on GameObjects, their references wired, the prefabs, and the data from data/.
/// The whole tree is built inactive and switched on at the end, so Awake sees a wired scene.
/// </summary>
public partial class SceneBuilder
{
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	public GameObject root, prefabs;
	public DataLoader data;
	public readonly List<GameObject> panels = new List<GameObject>();
	public GameManager gm;
	public UIManager ui;

	public static SceneBuilder Load(string dataFolder = null)
	{
		Engine.Reset();
		// A new scene: the event buses forget the subscribers of the old one.
		foreach (var t in typeof(IEvent).Assembly.GetTypes().Where(t => typeof(IEvent).IsAssignableFrom(t) && t.IsValueType))
			typeof(EventBus<>).MakeGenericType(t).GetField("actions", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Engine.SceneStandIn = FillEmptyFields;
		var b = new SceneBuilder { data = new DataLoader(dataFolder ?? DataLoader.DataFolder) };
		b.Build();
		return b;
	}

	void Build()
	{
		root = new GameObject("Scene");
		root.SetActive(false);
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		BuildManagers();
		BuildUI();
		foreach (var c in root.GetComponentsInChildren<Component>(true).Concat(prefabs.GetComponentsInChildren<Component>(true)).ToArray())
			FillEmptyFields(c);
		root.SetActive(true);
	}

	// ---- helpers ----

	public static GameObject Obj(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}
	public static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();
	public static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component => Add<T>(Obj(name, parent, x, y));

	/// <summary>Sets a field as the scene file would, public or [SerializeField], on the type or a base.</summary>
	public static T Set<T>(T target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
			if (f == null) continue;
			f.SetValue(target, value);
			return target;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
	public static object Get(object target, string field)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Fields | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(target);
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	public static TextMeshPro Text(string name, Transform parent, string text = "", string key = null, float x = 0, float y = 0)
	{
		var t = Add<TextMeshPro>(name, parent, x, y);
		t.text = text;
		if (key != null) Set(Add<TMPTranslate>(t.gameObject), "key", key);
		return t;
	}

	/// <summary>A clickable Button3D with a collider; its action is wired like a scene's UnityEvent.</summary>
	public static Button3D Button(string name, Transform parent, UnityAction action, string key = null, KeyCode? keyCode = null, float x = 0, float y = 0)
	{
		var go = Obj(name, parent, x, y);
		Add<BoxCollider2D>(go);
		var b = Add<Button3D>(go);
		Set(b, "useKeyCode", keyCode.HasValue);
		if (keyCode.HasValue) Set(b, "keyCode", keyCode.Value);
		var e = new UnityEvent();
		if (action != null) e.AddListener(action);
		Set(b, "onClickAction", e);
		if (key != null) Text(name + "Label", go.transform, "", key);
		return b;
	}

	public GameObject Panel(string name)
	{
		var p = Obj(name, ui.transform);
		panels.Add(p);
		return p;
	}

	public GameObject Prefab(string name)
	{
		var p = Obj(name, prefabs.transform);
		return p;
	}

	/// <summary>A scroll window 16 wide: its collider box and a ScrollContent that scrolls the content object.</summary>
	static (ScrollContent scroll, GameObject content) ScrollWindow(string name, Transform parent, float height, string contentName, float contentY = 0)
	{
		var window = Obj(name, parent);
		var box = Add<BoxCollider2D>(window);
		box.size = new Vector2(16, height);
		var content = Obj(contentName, window.transform, 0, contentY);
		var scroll = Add<ScrollContent>(window);
		Set(scroll, "scroller", content.transform);
		Set(scroll, "boxCollider2D", box);
		return (scroll, content);
	}

	/// <summary>A tile's look: a LetterVisual with its letter text and its points text.</summary>
	static LetterVisual Visual(Transform parent, string name = "visual", string letter = "letter", string points = "points")
	{
		var visual = Add<LetterVisual>(name, parent);
		Set(visual, "letterTMP", Text(letter, visual.transform));
		Set(visual, "valueTMP", Text(points, visual.transform, "", null, 0.3f, -0.3f));
		return visual;
	}

	// ---- the scene stand-in ----

	static readonly Assembly engineTypes = typeof(GameObject).Assembly;

	/// <summary>Fields the scene leaves empty on purpose (set at run time): no blank object for them.</summary>
	static readonly HashSet<(Type, string)> leftEmpty = new HashSet<(Type, string)>
	{
		(typeof(LetterInteractor), "anchor"),
		(typeof(TooltipManager), "testCollider"),
	};

	/// <summary>
	/// As the engine deserializes a scene: serialized strings, arrays, lists and serializable
	/// classes are never null, and an engine- or library-typed reference the builder left empty
	/// gets a blank child object holding that component.
	/// </summary>
	static void FillEmptyFields(Component c) => FillEmptyFields(c, c.transform);
	public static void FillEmptyFields(object c, Transform parent)
	{
		var type = c.GetType();
		if (type.Assembly == engineTypes) return;
		for (var t = type; t != null && t.Assembly != engineTypes; t = t.BaseType)
			foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
			{
				if (f.IsStatic || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsNotSerialized) continue;
				if (f.GetValue(c) is object v && !(v is UnityEngine.Object o && o == null) || leftEmpty.Contains((t, f.Name))) continue;
				var ft = f.FieldType;
				object value = null;
				if (ft == typeof(string)) value = "";
				else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(ft);
				else if (parent != null && ft.Assembly == engineTypes && (typeof(Component).IsAssignableFrom(ft) || ft == typeof(GameObject)))
				{
					if (ft == typeof(Collider2D)) ft = typeof(BoxCollider2D);
					if (ft.IsAbstract) continue;
					var blank = Obj(f.Name, parent);
					value = ft == typeof(GameObject) ? blank : ft == typeof(Transform) ? blank.transform : (object)blank.AddComponent(ft);
				}
				else if (typeof(UnityEventBase).IsAssignableFrom(ft) || (!typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute)) && ft.GetConstructor(Type.EmptyTypes) != null))
					value = Activator.CreateInstance(ft);
				if (value != null) f.SetValue(c, value);
			}
	}
}
