// Stand-ins for the AI driver package: its components only hold the state that RacerPosition sets.
using UnityEngine;

public class AIDriverController : MonoBehaviour
{
	public bool active;
}

public class AIMotorMapping : MonoBehaviour
{
	public float steerInput;
	public float motorInput;
	public float brakeInput;
}

public class AIRespawnController : MonoBehaviour
{
}

public class AIDriverMotor : MonoBehaviour
{
}
