using System;
using UnityEngine;

/// <summary>
/// The circuit scene, built as the Unity scene sets it up, and the part of the engine's physics that
/// the race needs: each car that may move goes round the waypoints at its own speed and gets
/// OnTriggerEnter with each waypoint's Collider as it reaches it.
/// </summary>
public class Circuit
{
	public InGame game;
	public RacerPosition[] cars;
	public Collider[] waypoints;
	private float[] speeds;
	private float[] travelled;

	/// <summary>The player's car first, then the AI cars; speeds in waypoints a second.</summary>
	public Circuit(int waypointCount, params float[] carSpeeds)
	{
		GameObject path = new GameObject("Path");
		path.AddComponent<RacePath>();
		waypoints = new Collider[waypointCount];
		for (int i = 0; i < waypointCount; i++)
		{
			GameObject waypoint = new GameObject("Waypoint");
			waypoint.tag = "Path";
			waypoint.transform.parent = path.transform;
			double angle = 2 * Math.PI * i / waypointCount;
			waypoint.transform.position = new Vector3(30 * (float)Math.Cos(angle), 0, 30 * (float)Math.Sin(angle));
			waypoints[i] = waypoint.AddComponent<Collider>();
		}
		speeds = carSpeeds;
		travelled = new float[speeds.Length];
		cars = new RacerPosition[speeds.Length];
		for (int c = 0; c < cars.Length; c++)
		{
			GameObject car = new GameObject(c == 0 ? "Hero" : "AI " + c);
			car.AddComponent<Collider>();
			car.AddComponent<CarControl>();
			if (c == 0)
			{
				car.AddComponent<Animation>().CrossFade("Drive");
				car.AddComponent<DriverAnim>();
				car.AddComponent<RacerHUD>();
			}
			else
			{
				car.AddComponent<AIDriverController>();
				car.AddComponent<AIMotorMapping>();
				car.AddComponent<AIRespawnController>();
				car.AddComponent<AIDriverMotor>();
			}
			cars[c] = car.AddComponent<RacerPosition>();
			cars[c].racePath = path;
			cars[c].iscomputer = c > 0;
			travelled[c] = -0.3f - 0.05f * c;
			car.transform.position = At(travelled[c]);
		}
		Sprite("PositionSprite", "1", "2", "3", "4", "5", "6", "7");
		Sprite("Cuentatras", "", "3_cuenta", "2_cuenta", "1_cuenta", "Go").gameObject.AddComponent<Renderer>();
		Sprite("WrongWaySprite").gameObject.AddComponent<Renderer>();
		foreach (string text in new[] { "TextMil", "TextSec", "TextMin" }) new GameObject(text).AddComponent<tk2dTextMesh>();
		GameObject cam = new GameObject("Camera");
		cam.AddComponent<CamSmoothFollow>().target = cars[0].transform;
		GameObject pers = new GameObject("pers");
		pers.AddComponent<Animation>();
		GameObject controller = new GameObject("Controller");
		controller.AddComponent<MenuController>().txtResult = controller.AddComponent<GUIText>();
		new GameObject("Snow").AddComponent<SnowFollow>().target = cars[0].transform;
		game = new GameObject("GameManager").AddComponent<InGame>();
		game.cam = cam.AddComponent<Camera>();
		game.heroCar = cars[0].GetComponent<CarControl>();
		game.racerPositions = cars;
		game.pers = pers;
	}

	static tk2dSprite Sprite(string name, params string[] spriteNames)
	{
		tk2dSprite sprite = new GameObject(name).AddComponent<tk2dSprite>();
		sprite.spriteNames = spriteNames;
		return sprite;
	}

	/// <summary>The name of the sprite that a HUD object shows, or "(hidden)".</summary>
	public static string Shown(string name)
	{
		tk2dSprite sprite = GameObject.Find(name).GetComponent<tk2dSprite>();
		return sprite.renderer && !sprite.renderer.enabled ? "(hidden)" : sprite.spriteNames[sprite.spriteId];
	}

	/// <summary>The text that a HUD text mesh shows.</summary>
	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>The point that lies the given number of waypoints past the first one.</summary>
	Vector3 At(float along)
	{
		int i = (int)Math.Floor(along), n = waypoints.Length;
		Vector3 from = waypoints[(i + n) % n].transform.position;
		Vector3 to = waypoints[(i + 1) % n].transform.position;
		return from + (to - from) * (along - i);
	}

	/// <summary>Puts the car on a waypoint, where the waypoint's trigger fires.</summary>
	public void Pass(RacerPosition car, int waypoint)
	{
		car.transform.position = waypoints[waypoint].transform.position;
		car.SendMessage("OnTriggerEnter", waypoints[waypoint]);
	}

	/// <summary>One frame: the physics moves the cars that may move, then the engine runs the scripts.</summary>
	public void Step(float deltaTime, params KeyCode[] keys)
	{
		for (int c = 0; c < cars.Length; c++)
		{
			AIDriverController ai = cars[c].GetComponent<AIDriverController>();
			if (!(ai ? ai.active : cars[c].GetComponent<CarControl>().readUserInput)) continue;
			float from = travelled[c];
			travelled[c] += speeds[c] * deltaTime;
			for (int k = (int)Math.Floor(from) + 1; k <= Math.Floor(travelled[c]); k++) Pass(cars[c], k % waypoints.Length);
			cars[c].transform.position = At(travelled[c]);
		}
		PlayerLoop.Frame(deltaTime, keys);
	}
}
