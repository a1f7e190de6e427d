using UnityEngine;

public class DriverAnim : MonoBehaviour 
{
	// Stops the driving animation on the car, so that the win or lose animation that InGame plays
	// on the character takes over.
	public void Finish()
	{
		animation.Stop();
	}
}
