/*
 * Runs the start scene and then the loader scene for one 0.02 s frame each, printing the level
 * each asks for. It then builds an eight-waypoint circuit with seven cars and steps it in 0.02 s
 * frames. The loop ends when the Controller's GUIText gets a result or 120 s have passed. After
 * each frame it passes the HUD values to Show, which prints a value only when it changes. The left
 * Control key is pressed only in frames whose time lies just past 8 s.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part for one race: runs the start and loader scenes, builds the circuit scene
/// and runs its frames, printing what the player would see as it changes.
/// </summary>
public static class Program
{
	static Dictionary<string, string> shown = new Dictionary<string, string>();
	static float time;

	static void Show(string what, string value)
	{
		string old;
		// The first value under a name always prints; after that, a repeated value is skipped.
		if (shown.TryGetValue(what, out old) && old == value) return;
		shown[what] = value;
		Console.WriteLine(time.ToString("0.00").PadLeft(6) + " s  " + what + ": " + value);
	}

	static void Main()
	{
		new GameObject("Start").AddComponent<StartConfig>();
		PlayerLoop.Frame(0.02f);
		Console.WriteLine("Start scene asks for level " + Application.levelAsked);
		// Saves circuit 1 so that the loader, which reads this key, asks for that circuit.
		PlayerPrefs.SetInt(GameSettings.CIRCUIT_SELECTED, 1);
		new GameObject("Loader").AddComponent<LevelLoaderManager>();
		PlayerLoop.Frame(0.02f);
		Console.WriteLine("Loader asks for level " + Application.levelAsked);

		// The first speed is the player's, at 2.2 waypoints a second; the six AI cars are each 0.1
		// slower than the one before.
		Circuit circuit = new Circuit(8, 2.2f, 2.1f, 2.0f, 1.9f, 1.8f, 1.7f, 1.6f);
		GUIText result = GameObject.Find("Controller").GetComponent<GUIText>();
		// The text stays null until the race result is written; the 120 s cap stops the loop if
		// the race never ends.
		while (result.text == null && time < 120)
		{
			bool ctrl = time > 8 && time <= 8.02f;
			circuit.Step(0.02f, ctrl ? new[] { KeyCode.LeftControl } : new KeyCode[0]);
			time += 0.02f;
			Show("Countdown", Circuit.Shown("Cuentatras"));
			Show("Position", Circuit.Shown("PositionSprite"));
			Show("Laps", circuit.cars[0].laps + " (lap " + circuit.game.voltes + ")");
			if (circuit.game.isPlaying) Show("Time", Circuit.Text("TextMin") + "' " + Circuit.Text("TextSec") + "''");
			if (ctrl) Show("Camera distance", circuit.game.camScript.distance.ToString());
		}
		Show("Result", result.text);
		foreach (KeyValuePair<string, int> stat in MiniJuegos.stats) Show("Stat " + stat.Key, stat.Value.ToString());
	}
}
