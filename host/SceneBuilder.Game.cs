using System;
using UnityEngine;

/// <summary>The game panel: the party, its zones and its state machine.</summary>
public partial class SceneBuilder
{
	public PartyManager party;

	void BuildGame()
	{
		var p = Panel("Game");
		party = Add<PartyManager>(p);
		gm.party = party;
		Set(party, "partyData", gm.partyData);
		party.fsm = Add<Animator>(p);
		party.fsm.controller = PartyGraph();
		Set(ui, "game", p);
	}

	/// <summary>The party's state machine (DESIGN.md "The party state machine").</summary>
	public static AnimatorController PartyGraph()
	{
		var c = new AnimatorController();
		foreach (var t in new[] { "NewGame", "LoadGame", "GameIsInit", "RoundIsInit", "ValidWord", "Continue", "ScoringFinish", "Victory", "Endless" })
			c.parameters[t] = AnimatorControllerParameterType.Trigger;
		c.parameters["Pause"] = c.parameters["RoundEnd"] = AnimatorControllerParameterType.Bool;
		c.parameters["Lives"] = AnimatorControllerParameterType.Int;
		var menu = c.AddState("Menu");
		var init = c.AddState("InitGame", ScriptableObject.CreateInstance<FSM_InitGame>());
		var load = c.AddState("LoadGame", ScriptableObject.CreateInstance<FSMLoadGame>());
		var intro = c.AddState("IntroProgression", ScriptableObject.CreateInstance<FSMIntroProgression>());
		var start = c.AddState("StartRound", ScriptableObject.CreateInstance<FSM_StartRound>());
		var word = c.AddState("SetWord", ScriptableObject.CreateInstance<FSMSetWord>());
		var scoring = c.AddState("Scoring", ScriptableObject.CreateInstance<FSM_Scoring>());
		var endScoring = c.AddState("EndScoring", ScriptableObject.CreateInstance<FSM_EndScoring>());
		var clean = c.AddState("CleanZones", ScriptableObject.CreateInstance<FSM_CleanZones>());
		var endRound = c.AddState("EndRound", ScriptableObject.CreateInstance<FSM_EndRound>());
		var bonus = c.AddState("Bonus", ScriptableObject.CreateInstance<FSM_Bonus>());
		var over = c.AddState("GameOver", ScriptableObject.CreateInstance<FSM_GameOver>());
		Func<Animator, bool> roundEnd = a => a.GetBool("RoundEnd"), notRoundEnd = a => !a.GetBool("RoundEnd");
		c.AddTransition(menu, init, new[] { "NewGame" });
		c.AddTransition(menu, load, new[] { "LoadGame" });
		c.AddTransition(init, intro, new[] { "GameIsInit" });
		c.AddTransition(load, intro, new[] { "GameIsInit" });
		c.AddTransition(intro, start, new[] { "GameIsInit" });
		c.AddTransition(start, word, new[] { "RoundIsInit" });
		c.AddTransition(word, scoring, new[] { "ValidWord" });
		c.AddTransition(scoring, endScoring, new[] { "Continue" });
		c.AddTransition(endScoring, clean, new[] { "Continue" });
		c.AddTransition(clean, endRound, new[] { "ScoringFinish" }, roundEnd);
		c.AddTransition(clean, over, new[] { "ScoringFinish" }, notRoundEnd, a => a.GetInteger("Lives") < 1);
		c.AddTransition(clean, start, new[] { "ScoringFinish" }, notRoundEnd, a => a.GetInteger("Lives") >= 1);
		c.AddTransition(endRound, bonus, new[] { "Continue" });
		c.AddTransition(endRound, over, new[] { "Victory" });
		c.AddTransition(bonus, start, new[] { "Continue" });
		c.AddTransition(over, bonus, new[] { "Endless" });
		return c;
	}
}
