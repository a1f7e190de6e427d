using UnityEngine;

public class RacePath : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Renames the waypoints "1", "2", and so on in child order; RacerPosition looks them up by
		// these names and parses them as integers.
		int id = 1;
		GameObject oldGO = null;
		foreach (Transform child in transform) 
		{		
			child.gameObject.name = id + string.Empty;
			id++;
			
			if(oldGO != null)	
			{
			}
			
			oldGO = child.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
