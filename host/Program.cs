using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the engine's frame loop until the first screen is up, then
/// takes one command a line from standard input (DESIGN.md "Host input").
/// </summary>
public static class Program
{
	public static void Main()
	{
		var scene = SceneBuilder.Load();
		var player = new Player(scene);
		player.Wait(5);
		Console.WriteLine("ready");
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			try { Console.Write(player.Execute(line)); }
			catch (ArgumentException e) { Console.WriteLine(e.Message); }
		}
	}
}
