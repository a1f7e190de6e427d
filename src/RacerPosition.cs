/*
 * Tracks one car's progress around a ring of waypoint triggers, and holds or releases the car for
 * the race. OnTriggerEnter updates the current waypoint id, flags the player going the wrong way
 * and counts laps. Update turns id and the distances to that waypoint and the next into lapPercent
 * and totalPercent, which InGame compares to rank the racers. StartRace and FinishRace, called by
 * InGame, switch between driving and waiting; while waiting, AI cars are forced onto the brake
 * every frame. Waypoints are the children of racePath named "1" up to the child count.
 */
using UnityEngine;
using System.Collections;

public class RacerPosition : MonoBehaviour 
{
	private bool[] isRightCircuit = new bool[3];
	public GameObject racePath;
	
	public int laps;
	
	public float lapPercent;
	
	private float lastLapPercent;
	
	private int percentCounter;
	
	public bool isWrongDirection;
	
	public bool isInit;

	private int racePathCount;
	
	public AIMotorMapping aiMotorMapping;
	
	public AIRespawnController aiRespawn;
	
	public CarControl carControl;
	
	public AIDriverController aiDriveControl;

	public DriverAnim driverAnim;
	
	public bool isFinished;

	//parche para que no acabe cuando vuelve a pasar el primer waypoint para atras
	public int lastpointid;

	public int totalLaps;

	public bool iscomputer = false;

	public float totalPercent;

	private int id = 1;

	public int idWrongEtapa;

	private float lastavance;

	private int penalizacion;

	private bool checkOnEnter = true;

	private float bonusForce = 4.0f;

	private bool ispreparados = true;

	private bool nyapa;

	//LOGROS
	public InGame inGameObj;

	private int count;

	private AIDriverMotor aiDriverMotor;

	private float lapPercentThis;

	private float totalPercentThis;

	private float lastTotalPercentThis;

	void Start () 
	{
		racePathCount = racePath.transform.childCount;
		
		id = 1;
		// Starting at the last waypoint makes the first crossing of waypoint 1 read as forward
		// progress for the player.
		lastpointid = racePathCount;
		
		aiMotorMapping = GetComponent<AIMotorMapping>();
		aiRespawn = GetComponent<AIRespawnController>();
		aiDriveControl = GetComponent<AIDriverController>();
		carControl = GetComponent<CarControl>();

		driverAnim = GetComponent<DriverAnim>();

		aiDriverMotor = GetComponent<AIDriverMotor>();

		if (aiDriveControl) {
			aiDriveControl.active = false;
		} else {
			carControl.readUserInput = false;
		}
	}
	
	void Update () 
	{
		//PARCHE incial
		if (ispreparados) {
			if (aiDriveControl) {
				aiDriveControl.active = false;

				// While waiting, AI input is overwritten every frame with full brake and no
				// steering or throttle.
				aiMotorMapping.steerInput = 0f;
				aiMotorMapping.motorInput = 0f;
				aiMotorMapping.brakeInput = 1f;
			}
		}

		//-----------SISTEMA CELDAS----------------

		if(isInit){
			//variables calculo de percent
			float distanceToId = Vector3.Distance(transform.position,racePath.transform.FindChild(id+"").transform.position);
			//proxima,anterior celda
			int idNext = id+1;
			// Waypoint ids wrap from the last one back to 1.
			if(idNext>racePathCount) idNext = 1;
			float distanceToNext = Vector3.Distance(transform.position,racePath.transform.FindChild(idNext+"").transform.position);
			
			lapPercent = ((float)id / racePathCount); 

			lapPercentThis = ((float)id / racePathCount);

			// This is the share of the way from the current waypoint to the next: 0 at the
			// waypoint, near 1 close to the next.
			float currentLapPercent = distanceToId/(distanceToId+distanceToNext);
			// Example with penalizacion 0, 10 waypoints, id 3, 4 m to it and 12 m to the next: 0.3
			// + 0.25 / 10 = 0.325.
			totalPercent = lapPercent+( currentLapPercent / racePathCount+penalizacion); 
			totalPercentThis = lapPercentThis+( currentLapPercent / racePathCount+penalizacion); 

			if(isWrongDirection)
			{
				// Zeroing both drops a wrong-way car to the back of InGame's ranking.
				totalPercent = 0.0f;
				lapPercent = 0.0f;
			}
		}
	}
	
	
	public void StartRace()
	{	
		ispreparados = false;
		if(aiDriveControl)aiDriveControl.active = true;
		else {
			carControl.readUserInput = true; 
			gameObject.SendMessage("isWrongFalse");
			isWrongDirection = false;
		}
	}
	
	public void FinishRace()
	{
		ispreparados = true;
		if(aiDriveControl){ 
			aiDriveControl.active = false;
			
			aiMotorMapping.steerInput = 0f;
			aiMotorMapping.motorInput = 0f;
			aiMotorMapping.brakeInput = 1f;
		}
		else
		{
			carControl.readUserInput = false;
		}
	}
	
	public string getName()
	{
		return name;
	}
	
	IEnumerator NormalMode()
	{
		yield return new WaitForSeconds(3.0f);
		carControl.motorPerformancePeak -= bonusForce;
		carControl.maxSpeed -= bonusForce;
	}
	
	IEnumerator DoDelay()
	{
		yield return new WaitForSeconds(0.5f);
		checkOnEnter = true;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Path")
		{
			 
			// The id comes from the waypoint object's name, so int.Parse throws on a name that
			// isn't a number.
			id = int.Parse(other.name);


			if(id == 1){ 
				isInit = true;
			}
			if(id != lastpointid )
			{

				// When the player crosses from the last waypoint to 1, lastpointid resets to 0 so
				// the crossing counts as forward.
				if(!iscomputer && lastpointid == racePathCount && id == 1 ){
					lastpointid = 0;
				}
				//logica para restar el percentatge si el sentido no es correco
				if(lastpointid == 1 && id == racePathCount ){
					// Going from 1 back to the last waypoint sets lastpointid above every id, so
					// this move is read as wrong way.
					lastpointid = racePathCount+1;
				}

				if(lastpointid < id)
				{
					if(!iscomputer)
					{
						gameObject.SendMessage("isWrongFalse");
						// Any forward waypoint ends the wrong way: the one where it began is then the last
						// one passed, which the id != lastpointid check above skips.
						if(isWrongDirection)
						{		
							isWrongDirection = false;
						}
					}
				}
				else
				{
					if(!iscomputer)
					{ 
						Debug.Log("Abajo");
						gameObject.SendMessage("isWrongTrue");
						isWrongDirection = true;
						idWrongEtapa = id;
					}
				}

				// lapPercent still holds the value from the last Update, worked out from the
				// previous waypoint, so it is 1 only when the car has left the last waypoint for
				// another one. With 10 waypoints, going from 10 to 1 adds a lap.
				if(lapPercent >= 1 && !isWrongDirection)                
				{ 
						if(!iscomputer){Debug.Log("SUMA LAP para:"+name+"/"+totalPercent);}
					laps++;
					if(!iscomputer){
						//logoros desde el inGameObj ya que este gameobj esta en los gameobjectscar
						inGameObj = (InGame)GameObject.Find("GameManager").GetComponent("InGame");
						inGameObj.SendMessage("logroConstante");
					}
						if(!iscomputer){
							gameObject.SendMessage("sumalaps",laps);
						}
				}

				// lastpointid changes only when id changes, so entering the same trigger again is
				// ignored.
				lastpointid = id;
			}
		}
	}
}
