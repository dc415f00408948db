using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Loads the scene with the host's builder in a temp persistent folder, drives it with the host's
/// input, and tears it down; a test fails if the game threw an exception.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected SceneBuilder scene;
	protected Player player;
	protected readonly string persistent = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Debug.quiet = true;
		Application.SetPersistentDataPath(persistent);
		Start();
	}

	/// <summary>Starts the game again on the same persistent folder, up to its first screen.</summary>
	protected void Start()
	{
		Debug.exceptions.Clear();
		scene = SceneBuilder.Load();
		player = new Player(scene);
		player.Wait(5);
	}

	protected bool Active(string name) => Engine.AllObjects.Any(g => g.activeInHierarchy && g.name == name);
	protected GameManager gm => scene.gm;

	/// <summary>From the first screen to the main menu (the first launch chooses the languages).</summary>
	protected void ToMainMenu()
	{
		if (Active("LanguageSelection")) player.Execute("click select");
		Assert.True(Active("MainMenu"));
	}

	/// <summary>Whether the party's state machine is in the state, asked as the game asks it.</summary>
	protected bool InState(string state) => gm.party.fsm.GetCurrentAnimatorStateInfo(0).IsName(state);
	protected string Hand => gm.party.letter.GetAllLetters();

	/// <summary>From the menu, a classic run on the easy difficulty with a typed seed, up to the first hand.</summary>
	protected void StartClassic(string seed = "test1")
	{
		ToMainMenu();
		foreach (var line in new[] { "click play", "click nextDifficulty", "type lepoulet", "click seed", "type " + seed, "click classic", "wait 5", "click next" })
			player.Execute(line);
		WaitFor("SetWord");
	}

	protected void WaitFor(string state) => Assert.True(RunUntil(() => InState(state), 60), $"not in state {state} after 60 s");

	/// <summary>Runs frames until the condition holds or the simulated time runs out.</summary>
	protected static bool RunUntil(Func<bool> condition, float maxSeconds = 30)
	{
		float end = Time.time + maxSeconds;
		while (!condition())
		{
			if (Time.time >= end) return false;
			Engine.Step();
		}
		return true;
	}

	/// <summary>Types the word's tiles and validates it.</summary>
	protected void PlayWord(string word)
	{
		player.Execute("type " + word);
		Assert.Equal(word, gm.party.cases.text);
		player.Execute("key Return");
	}

	public virtual void Dispose()
	{
		var errors = Debug.exceptions.ToList();
		Engine.Reset();
		Directory.Delete(persistent, true);
		Assert.True(errors.Count == 0, string.Join("\n", errors.Take(3)));
	}
}
