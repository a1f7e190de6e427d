// Stand-ins for the vehicle physics package's CarControl and its camera script CamSmoothFollow:
// no physics; whoever runs the scene (the example, a test) moves the cars.
using UnityEngine;

public class CarControl : MonoBehaviour
{
	public bool readUserInput;
	public float motorPerformancePeak;
	public float maxSpeed;
}

public class CamSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance;
	public float height;
	public float targetHeightRatio;

	void LateUpdate()
	{
		transform.position = target.position + new Vector3(0, height, -distance);
	}
}
