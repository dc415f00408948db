/*
 * Drives the built scene by simulated input: a command names an object, Find resolves it among
 * active objects, PointAt moves the mouse onto its screen point through the main camera, and Send
 * hands each mouse message to the object's behaviours while the engine is stepped one Frame at a
 * time. Presses and releases land on separate frames. The hovered object is state shared across
 * commands: it decides which exit and enter messages are sent and which input field receives typed
 * text. Execute parses one line, runs the matching helper and then waits settle seconds, except
 * for wait and show.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;

/// <summary>
/// Does the engine's part for the player: turns the host's commands (DESIGN.md "Host input") into
/// mouse messages, keys and frames. The tests drive the game through it too.
/// </summary>
public class Player
{
	/// <summary>
	/// One engine step of 1/60 s (about 0.0167 s); every helper advances the engine in steps of
	/// this size.
	/// </summary>
	public const float Frame = 1 / 60f;
	/// <summary>
	/// Seconds Execute runs the engine after each acting command, so transitions end before the
	/// next line is read.
	/// </summary>
	public float settle = 1f;
	/// <summary>
	/// Where the simulated pointer last went; PointAt compares against it, and Focused reads its
	/// input field.
	/// </summary>
	GameObject hovered;
	/// <summary>The input field just clicked: its text is selected, so typing replaces it.</summary>
	TMP_InputField selected;
	/// <summary>
	/// The scene's panel roots; PanelOf stops at the first ancestor found in this set.
	/// </summary>
	readonly HashSet<GameObject> panels;

	public Player(SceneBuilder scene) { panels = new HashSet<GameObject>(scene.panels); }

	/// <summary>
	/// The active object of that name, one with a collider first. "tile_a" is a "tile" showing the
	/// text "a" (one in the hand first); "slot3/tile" looks under "slot3".
	/// </summary>
	public static GameObject Find(string name)
	{
		// Resolves the path one part at a time: the first part searches every engine object, and
		// each later part searches only below the previous match.
		GameObject found = null;
		foreach (var part in name.Split('/'))
		{
			// GetComponentsInChildren includes the object's own transform, so the match itself is
			// filtered out.
			var scope = found == null ? Engine.AllObjects : found.GetComponentsInChildren<Transform>().Select(t => t.gameObject).Where(g => g != found);
			// Inactive objects are never candidates; a miss at any part throws with the whole
			// path, which Program prints.
			found = Match(scope.Where(g => g.activeInHierarchy).ToList(), part)
				?? throw new ArgumentException($"no active object named '{name}'");
		}
		return found;
	}

	/// <summary>A prefab's copies answer to the prefab's name.</summary>
	static string Plain(GameObject g) => g.name.Replace("(Clone)", "");

	static GameObject Match(List<GameObject> all, string name)
	{
		var named = all.Where(g => Plain(g) == name).ToList();
		// Only when no exact name matches does it split at the last underscore; requiring an index
		// above 0 keeps a name such as "_x" whole.
		if (named.Count == 0 && name.LastIndexOf('_') > 0)
		{
			// For example, "big_tile_b" gives baseName "big_tile" and text "b".
			string baseName = name.Substring(0, name.LastIndexOf('_')), text = name.Substring(name.LastIndexOf('_') + 1);
			// Texts are compared ignoring case; tiles under a parent tagged LetterZone sort first,
			// then by sibling index, so the leftmost such tile wins.
			named = all.Where(g => Plain(g) == baseName && g.GetComponentsInChildren<TMP_Text>().Any(t => string.Equals(t.text, text, StringComparison.OrdinalIgnoreCase)))
				.OrderBy(g => g.transform.parent != null && g.transform.parent.CompareTag("LetterZone") ? 0 : 1).ThenBy(g => g.transform.GetSiblingIndex()).ToList();
		}
		// Prefers a candidate with a Collider2D, else the first one; the result is null when
		// nothing matched.
		return named.FirstOrDefault(g => g.GetComponent<Collider2D>() != null) ?? named.FirstOrDefault();
	}

	static void Send(GameObject go, string message)
	{
		// ToArray snapshots the components, so handlers that add or remove components do not
		// disturb the loop.
		foreach (var m in go.GetComponents<MonoBehaviour>().ToArray())
			if (m.isActiveAndEnabled) Messages.Call(m, message);
	}

	void PointAt(GameObject go)
	{
		var cam = Camera.main;
		// Without a main camera the mouse position is left where it was.
		if (cam != null) Input.mousePosition = cam.WorldToScreenPoint(go.transform.position);
		if (hovered == go) return;
		// The second test uses the engine's object truth check, so a destroyed previous target
		// gets no OnMouseExit.
		if (hovered != null && hovered) Send(hovered, "OnMouseExit");
		hovered = go;
		Send(go, "OnMouseEnter");
	}

	public void Hover(string name) { PointAt(Find(name)); Engine.Step(Frame); }

	public void Click(string name)
	{
		var go = Find(name);
		PointAt(go);
		Input.PressKey(KeyCode.Mouse0);
		Send(go, "OnMouseDown");
		Engine.Step(Frame);
		Input.ReleaseKey(KeyCode.Mouse0);
		// If the press or that frame deactivated the object, for example a close button, the up
		// messages are skipped.
		if (go.activeInHierarchy) { Send(go, "OnMouseUp"); Send(go, "OnMouseUpAsButton"); }
		Engine.Step(Frame);
		// Remembers the clicked object's input field, so the first typed character replaces its
		// text instead of appending.
		selected = Focused;
	}

	public void RightClick(string name)
	{
		var go = Find(name);
		PointAt(go);
		Input.PressKey(KeyCode.Mouse1);
		// A right click is delivered as OnMouseOver while Mouse1 is down; no up messages follow.
		Send(go, "OnMouseOver");
		Engine.Step(Frame);
		Input.ReleaseKey(KeyCode.Mouse1);
		Engine.Step(Frame);
	}

	public void Drag(string name, string target)
	{
		var go = Find(name);
		var to = Find(target);
		PointAt(go);
		Input.PressKey(KeyCode.Mouse0);
		Send(go, "OnMouseDown");
		Engine.Step(Frame);
		var cam = Camera.main;
		var from = Input.mousePosition;
		// Without a camera the end equals the start and the pointer stays put.
		var end = cam != null ? cam.WorldToScreenPoint(to.transform.position) : from;
		// Five steps at i/5 = 0.2, 0.4 … 1.0, so the last OnMouseDrag is sent with the pointer
		// exactly on the target.
		for (int i = 1; i <= 5; i++)
		{
			Input.HoldKey(KeyCode.Mouse0);
			Input.mousePosition = Vector3.Lerp(from, end, i / 5f);
			if (go.activeInHierarchy) Send(go, "OnMouseDrag");
			Engine.Step(Frame);
		}
		Input.ReleaseKey(KeyCode.Mouse0);
		if (go.activeInHierarchy) Send(go, "OnMouseUp");
		// Moving onto the target after the release sends OnMouseExit to the dragged object and
		// OnMouseEnter to the target.
		PointAt(to);
		Engine.Step(Frame);
	}

	/// <summary>"Return", or keys held together: "LeftShift+A".</summary>
	public void Key(string keys)
	{
		// Names parse ignoring case; an unknown name makes Enum.Parse throw an ArgumentException,
		// which the caller prints.
		var codes = keys.Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
		foreach (var c in codes.Take(codes.Length - 1)) Input.HoldKey(c);
		Input.PressKey(codes.Last());
		// A letter key also sets inputString, in upper case when a shift is held, including one
		// held by this same command: "LeftShift+C" gives 'A' + 2 = 'C'.
		if (codes.Last() >= KeyCode.A && codes.Last() <= KeyCode.Z)
			Input.inputString = ((char)((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 'A' : 'a') + (codes.Last() - KeyCode.A))).ToString();
		Engine.Step(Frame);
		// Every key is released after one frame, and one more frame lets the release be seen.
		foreach (var c in codes) Input.ReleaseKey(c);
		Engine.Step(Frame);
	}

	public void Type(string text)
	{
		foreach (char ch in text)
		{
			var field = Focused;
			// Writes straight into the focused field: a just-clicked field is emptied by the first
			// character, and later characters append.
			if (field != null) field.text = (field == selected ? "" : field.text) + ch;
			selected = null;
			Input.inputString = ch.ToString();
			// ASCII letters map to A..Z through their lower-case offset, digits to Alpha0 onward
			// and space to Space; any other character only sets inputString.
			if (char.IsLetter(ch) && ch < 128) Input.PressKey(KeyCode.A + (char.ToLowerInvariant(ch) - 'a'));
			else if (char.IsDigit(ch)) Input.PressKey(KeyCode.Alpha0 + (ch - '0'));
			else if (ch == ' ') Input.PressKey(KeyCode.Space);
			Engine.Step(Frame);
		}
		Engine.Step(Frame);
	}

	/// <summary>The input field last clicked, which takes the typed text.</summary>
	TMP_InputField Focused => hovered != null && hovered && hovered.activeInHierarchy ? hovered.GetComponentInChildren<TMP_InputField>() : null;

	/// <summary>
	/// Axis and Button give the game two frames; Resize gives one; Wait runs the engine for that
	/// many seconds in Frame steps.
	/// </summary>
	public void Axis(string name, float value) { Input.SetAxis(name, value); Engine.Step(Frame); Engine.Step(Frame); }
	public void Button(string name) { Input.PressButton(name); Engine.Step(Frame); Engine.Step(Frame); }
	public void Resize(int w, int h) { Screen.width = w; Screen.height = h; Engine.Step(Frame); }
	public void Wait(float seconds) => Engine.Run(seconds, Frame);

	/// <summary>The visible texts, grouped by the active panel that holds them.</summary>
	public string Show()
	{
		var sb = new StringBuilder($"screen: {Screen.width}x{Screen.height}\n");
		string panel = null;
		// In the hierarchy's order, as they stand on screen.
		foreach (var t in Engine.AllObjects.Where(g => g.transform.parent == null && g.activeInHierarchy).SelectMany(g => g.GetComponentsInChildren<TMP_Text>()))
		{
			// NUL characters are removed; a null text stays null and is skipped as blank.
			string text = t.text?.Replace("\0", "");
			if (!t.enabled || string.IsNullOrWhiteSpace(text)) continue;
			var p = PanelOf(t.transform);
			// A header is printed only when the panel changes, so a panel whose texts are
			// interleaved with another's appears more than once.
			if (p != panel) { panel = p; sb.AppendLine($"[{panel}]"); }
			// Newlines become " / ", so each text stays on one output line.
			sb.AppendLine($"  {t.name}: {text.Replace("\n", " / ")}");
		}
		return sb.ToString();
	}
	string PanelOf(Transform t)
	{
		var top = t;
		for (; t != null; t = t.parent)
		{
			if (panels.Contains(t.gameObject)) return t.name;
			top = t;
		}
		// With no panel among the ancestors, the name of the topmost object is used.
		return top.name;
	}

	/// <summary>Runs one command line; returns what it prints.</summary>
	public string Execute(string line)
	{
		// Splits once: the remainder stays whole for names and typed text, while args holds its
		// space-separated words; a blank line returns "".
		var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string arg = parts.Length > 1 ? parts[1] : "";
		string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "click": Click(arg); break;
			case "rclick": RightClick(arg); break;
			case "hover": Hover(arg); break;
			case "drag": Need(args, 2, "drag NAME TARGET"); Drag(args[0], args[1]); break;
			case "key": Key(arg); break;
			case "type": Type(arg); break;
			case "axis": Need(args, 2, "axis NAME VALUE"); Axis(args[0], Number(args[1])); break;
			case "button": Button(arg); break;
			case "resize": Need(args, 2, "resize WIDTH HEIGHT"); Resize((int)Number(args[0]), (int)Number(args[1])); break;
			// wait returns at once, so it adds no settle time of its own.
			case "wait": Need(args, 1, "wait SECONDS"); Wait(Number(args[0])); return "";
			case "show": return Show();
			default: return $"unknown command '{parts[0]}'\n";
		}
		// Every other acting command lets the game settle; show and unknown commands return before
		// this point.
		Wait(settle);
		return "";
	}

	static void Need(string[] args, int count, string usage)
	{
		if (args.Length != count) throw new ArgumentException("usage: " + usage);
	}

	/// <summary>
	/// Parsed in the invariant culture, so "0.5" is accepted and "0,5" is rejected.
	/// </summary>
	static float Number(string arg) => float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : throw new ArgumentException($"not a number: '{arg}'");
}
