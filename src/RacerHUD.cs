using UnityEngine;

/// <summary>
/// On the player's car: receives the messages that RacerPosition sends it, shows or hides the
/// wrong-way sprite and hands the lap now driven on to InGame.
/// </summary>
public class RacerHUD : MonoBehaviour 
{
	private tk2dSprite wrongWay;

	void Start()
	{
		wrongWay = (tk2dSprite)GameObject.Find("WrongWaySprite").GetComponent("tk2dSprite");
		wrongWay.renderer.enabled = false;
	}

	void isWrongTrue()
	{
		wrongWay.renderer.enabled = true;
	}

	void isWrongFalse()
	{
		wrongWay.renderer.enabled = false;
	}

	// RacerPosition sends the laps done; the lap now driven is the next one.
	void sumalaps(int laps)
	{
		GameObject.Find("GameManager").SendMessage("voltesActuals", laps + 1);
	}
}
