using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads the game's assets from data/: each data/TYPE/NAME.json becomes a ScriptableObject of the
/// game's type TYPE named NAME, filled with JsonUtility.FromJsonOverwrite. A field that references
/// an asset holds its name; a TextAsset's name is the path of its file (the word lists); art that
/// is not there (sprites, textures, fonts, materials) is a blank placeholder of that name.
/// </summary>
public class DataLoader
{
	readonly Dictionary<string, List<UnityEngine.Object>> assets = new Dictionary<string, List<UnityEngine.Object>>();

	public static string DataFolder => Environment.GetEnvironmentVariable("GAME_DATA") ?? Locate();

	static string Locate()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "data")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
				return Path.Combine(dir.FullName, "data");
		return Path.Combine(Environment.CurrentDirectory, "data");
	}

	public DataLoader(string folder)
	{
		var gameTypes = typeof(GameManager).Assembly;
		var files = Directory.GetDirectories(folder).SelectMany(d => Directory.GetFiles(d, "*.json").Select(f => (type: Path.GetFileName(d), file: f))).ToList();
		var loaded = new List<(ScriptableObject, string)>();
		foreach (var (typeName, file) in files)
		{
			var type = gameTypes.GetType(typeName) ?? typeof(TMPro.TMP_FontAsset).Assembly.GetTypes().First(t => t.Name == typeName);
			var so = ScriptableObject.CreateInstance(type);
			so.name = Path.GetFileNameWithoutExtension(file);
			Add(so);
			loaded.Add((so, File.ReadAllText(file)));
		}
		JsonUtility.AssetResolver = Resolve;
		foreach (var (so, json) in loaded) { JsonUtility.FromJsonOverwrite(json, so); SceneBuilder.FillEmptyFields(so, null); }
	}

	void Add(UnityEngine.Object o)
	{
		if (!assets.TryGetValue(o.name, out var list)) assets[o.name] = list = new List<UnityEngine.Object>();
		list.Add(o);
	}

	public T Get<T>(string name) where T : UnityEngine.Object => (T)Resolve(typeof(T), name);
	public IEnumerable<T> All<T>() where T : UnityEngine.Object => assets.Values.SelectMany(l => l).OfType<T>();

	UnityEngine.Object Resolve(Type type, string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		if (assets.TryGetValue(name, out var list) && list.FirstOrDefault(type.IsInstanceOfType) is UnityEngine.Object found) return found;
		UnityEngine.Object made;
		if (type == typeof(TextAsset)) made = new TextAsset(File.Exists(name) ? File.ReadAllText(name) : "");
		else if (type == typeof(Sprite)) made = new Sprite();
		else if (type == typeof(Texture2D) || type == typeof(Texture)) made = new Texture2D(1, 1);
		else if (type == typeof(Material)) made = new Material((Shader)null);
		else if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract) made = ScriptableObject.CreateInstance(type);
		else return null;
		made.name = name;
		Add(made);
		return made;
	}
}
