using UnityEngine;

public class MenuController : MonoBehaviour 
{
	public GUIText txtResult;

	// Shows the result screen: the final position and the race time.
	public void finJuego(int position, string time, float timer)
	{
		txtResult.text = position + "º  " + time;
	}
}
