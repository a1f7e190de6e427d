// Stand-in for the game portal's stats service: keeps the last value of each stat sent in this run
// and logs it; nothing leaves the machine.
using System.Collections.Generic;
using UnityEngine;

public static class MiniJuegos
{
	public static Dictionary<string, int> stats = new Dictionary<string, int>();

	public static void Stat(string name, int value)
	{
		stats[name] = value;
		Debug.Log("Stat " + name + " = " + value);
	}
}
