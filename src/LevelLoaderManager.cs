/*
 * Loads the scene named "Circuit" plus the circuit index saved in PlayerPrefs, so 2 loads
 * "Circuit2".
 */
using UnityEngine;

public class LevelLoaderManager : MonoBehaviour 
{
	void Start () 
	{
		int circIndex = PlayerPrefs.GetInt(GameSettings.CIRCUIT_SELECTED);
		Application.LoadLevel("Circuit" + circIndex);
	}
	
	void Update () 
	{
	
	}
}
