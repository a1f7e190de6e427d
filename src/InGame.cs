/*
 * Runs a single race. It freezes every racer and plays a 3-2-1-Go countdown, then releases the
 * racers, keeps the race clock and the hero's place, and hands the result to the menu controller
 * once the race ends. Start launches CuentaAtras, which launches StartGame, which launches the
 * self-repeating CheckPosition poll. Update drives the clock, the camera toggle and the end check,
 * and the end check launches FinJugar. CheckPosition and the end check both treat
 * racerPositions[0] as the hero's car. The reto methods record heroPosition at points in the race
 * and unlock stats through MiniJuegos.Stat.
 */
using UnityEngine;
using System.Collections;

public class InGame : MonoBehaviour 
{
	public bool isPlaying;

	public GUIText txtPos;
	
	public Camera cam;
	
	public CamSmoothFollow camScript;

	public CarControl heroCar;

	public DriverAnim driverAnim;
	
	private bool heroFinished;
	
	public RacerPosition[] racerPositions;
	
	public bool isFinish;
	
	public float Timer;
	
	private tk2dTextMesh tfTimeMil;
	
	private tk2dTextMesh tfTimeMin;
	
	private tk2dTextMesh tfTimeSec;
	
	private tk2dSprite tfPos;
	
	private tk2dSprite tfCuentatras;
	
	private float miliseconds;
	
	private float seconds;
	
	private float minutos;
	
	private string TimeTotal;
	
	public bool changecamera;
	
	public GameObject pers;

	public int lapsNum = 1;

	//LOGROS
	public int retoConstant;

	public int posicioInici;

	public int posicioAccident;

	public int posicioPostAccident;

	public bool contraPronosticoOps;

	public int voltes;

	public int posicioinitFinish;

	public int posicioFinal;

	private int heroPosition = 1;

	public bool isFirst = true;

	public int numeroLaps = 3;

	void Start()
	{	
		// Place sprites are looked up with the place number as their name, so sprites named "1",
		// "2" and so on must exist; "6" is shown until the first CheckPosition pass.
		tfPos = (tk2dSprite)GameObject.Find("PositionSprite").GetComponent("tk2dSprite");
		tfPos.spriteId = tfPos.GetSpriteIdByName("6");

		tfTimeMil = (tk2dTextMesh)GameObject.Find("TextMil").GetComponent("tk2dTextMesh");
		tfTimeSec = (tk2dTextMesh)GameObject.Find("TextSec").GetComponent("tk2dTextMesh");
		tfTimeMin = (tk2dTextMesh)GameObject.Find("TextMin").GetComponent("tk2dTextMesh");
		
		tfCuentatras = (tk2dSprite)GameObject.Find("Cuentatras").GetComponent("tk2dSprite");
		
		camScript = (CamSmoothFollow) cam.GetComponent("CamSmoothFollow");
		// The follow camera stays off until StartGame turns it on, 1.1 s after the Go sprite
		// appears.
		camScript.enabled = false;
		voltes = 1;

		driverAnim = (DriverAnim)heroCar.GetComponent("DriverAnim");
		// Every racer is put in its waiting state (AI on the brake, player input off) before the
		// countdown, and StartGame releases them.
		foreach(RacerPosition rp in racerPositions){rp.FinishRace();}
		StartCoroutine("CuentaAtras");
	}
	
	IEnumerator CuentaAtras()
	{
		// The first digit shows at 0.3 s and each next one a second later, with Go at 3.3 s;
		// StartGame begins 0.1 s after Go and the sprite hides 0.9 s after Go.
		yield return new WaitForSeconds(0.3f);
		tfCuentatras.spriteId = tfCuentatras.GetSpriteIdByName("3_cuenta");
		yield return new WaitForSeconds(1.0f);
		tfCuentatras.spriteId = tfCuentatras.GetSpriteIdByName("2_cuenta");
		yield return new WaitForSeconds(1.0f);
		tfCuentatras.spriteId = tfCuentatras.GetSpriteIdByName("1_cuenta");
		yield return new WaitForSeconds(1.0f);
		tfCuentatras.spriteId = tfCuentatras.GetSpriteIdByName("Go");
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("StartGame");
		yield return new WaitForSeconds(0.8f);
		tfCuentatras.transform.renderer.enabled = false;
	}
	
	void Update()
	{
		if(isFinish)
		{
			return;
		}

		//la  condición de fi de la carrera es: que el primer corredor alla hecho la cantidad de laps escojidos.
		if(racerPositions[0].laps == numeroLaps){
			Debug.Log("END GAME Has terminado:" + racerPositions[0].laps+" "+numeroLaps);
			// StartCoroutine runs FinJugar up to its first yield at once, so posicioFinal is
			// already set when FotoFinish reads it on the next line.
			StartCoroutine("FinJugar");
			//---logro foto finish
			FotoFinish();
			// With isFinish set, every later Update returns at once, so this branch runs once and
			// the clock stops.
			isFinish = true;
		}
		if(isPlaying)
		{
			Timer += Time.deltaTime;
			
			calculaTime(Timer);
		}
		else {
			// The clock is held at zero until StartGame sets isPlaying.
			Timer = 0;
		}
		
		
		if(Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl) )
		{	
			Debug.Log ("Aqui");
			if(!changecamera)
			{
				changecamera = true;
				
			}	
			else {
				
				changecamera = false;
				
			}
			
		}
		
		// Either Control key flips changecamera, and the chosen view is written to the follow
		// script every frame: close (distance 0.4, height 1.5) or chase (7, 3).
		if(changecamera)
		{
			camScript.distance = 0.4f;
			
			camScript.height = 1.5f;
			
			camScript.targetHeightRatio = 0.90f;
			
		}
		else {
			
			camScript.distance = 7.0f;
			
			camScript.height = 3.0f;
			
			camScript.targetHeightRatio = 0.90f;
		}
		
	}
	
	void ShowRanking()
	{
	}
	
	void calculaTime(float num){
		
		// Splits elapsed time into zero-padded minute, second and millisecond strings. minutos is
		// kept between calls and only grows, so seconds is the whole seconds minus the minutes
		// already counted; at 60 it shows 00 and minutos goes up. Example: num 75.0423 with
		// minutos 1 gives seconds 15 and mil floor(42.3) = 42, so TimeTotal is "01' 15'' 042".
		miliseconds = num-Mathf.Floor(num);
		seconds = Mathf.Floor(num) - minutos*60;
		if(seconds > 59){
			seconds = 0;
			minutos +=1;
		}
		
		string sec;
		
		if(seconds<10){sec = "0"+seconds.ToString();}
		else{sec = seconds.ToString(); }
		
		string min;

		if(minutos<10){min = "0"+minutos;}
		else{min = minutos.ToString();}

		miliseconds = Mathf.Floor(1000*miliseconds);
		
		string mil;		
		
		if(miliseconds<10){mil = "00"+miliseconds.ToString();}
		else if(miliseconds>9 && miliseconds <100){mil = "0"+miliseconds.ToString();}
		else if(miliseconds> 99 && miliseconds < 1000){mil= miliseconds.ToString();}
		else{mil = "000";}
		TimeTotal = min+"' "+sec+"'' "+mil;
		
		tfTimeMil.text = mil;
		tfTimeSec.text = sec;
		tfTimeMin.text = min;

		tfTimeMil.Commit();
		tfTimeSec.Commit();
		tfTimeMin.Commit();

	}
	
	IEnumerator StartGame()
	{
		yield return new WaitForSeconds(1.0f);
		camScript.enabled = true;

		Debug.Log("START GAME");
		
		tfTimeMil.text = "000";
		tfTimeMil.Commit();
		tfTimeSec.text = "00";
		tfTimeSec.Commit();
		tfTimeMin.text = "00";
		tfTimeMin.Commit();

		StartCoroutine("CheckPosition");
		isPlaying = true;
		foreach(RacerPosition rp in racerPositions){ rp.StartRace(); }
	}
	
	IEnumerator CheckPosition()
	{
		yield return new WaitForSeconds(0.3f);
		// Counts the racers ahead of racerPositions[0]: any with more laps, or with the same laps
		// and a larger totalPercent. Example: two rivals a lap up and one level but further along
		// give pos 4. The result always lies between 1 and the array length.
		int pos = 1;
		for(int i=1; i<racerPositions.Length; i++)
		{
			if(racerPositions[i].laps > racerPositions[0].laps)
			{
				pos++;
			}
			else if(racerPositions[i].laps == racerPositions[0].laps && 
			        racerPositions[i].totalPercent > racerPositions[0].totalPercent)
			{
				pos++;
			}
		}
		
		heroPosition = pos;
		tfPos.spriteId = tfPos.GetSpriteIdByName(heroPosition.ToString());
		
		// Restarting itself keeps the 0.3 s poll running for the rest of the scene.
		StartCoroutine("CheckPosition");
	}

	IEnumerator FinJugar()
	{

		driverAnim.Finish();
		// The place kept here comes from the last CheckPosition pass, which is up to 0.3 s old.
		posicioFinal = heroPosition;

		if(posicioFinal == 1){
			if(contraPronosticoOps){MiniJuegos.Stat("unlock_vs_pronostico",1);Debug.Log("RETO CONTRAPRONOSTICO ");}
			pers.animation.wrapMode = WrapMode.ClampForever;
			pers.animation.CrossFade("Win");
		}
		else{
			pers.animation.wrapMode = WrapMode.ClampForever;
			pers.animation.CrossFade("Lose");
		}
		yield return new WaitForSeconds(3.0f);
		// After 3 seconds of the win or lose animation, the place and times go to the
		// MenuController on the object named Controller.
		MenuController controller = (MenuController)GameObject.Find("Controller").GetComponent("MenuController");
		controller.finJuego(posicioFinal,TimeTotal,Timer);
		
		Debug.Log("FIN Juego-------->");
	}
	//------------METODES RETOS--

	void logroConstante(){
		// RacerPosition sends this each time the player's car completes a lap. It counts laps
		// finished in first place and unlocks the stat on the third, when retoConstant is 2 before
		// its increment; the count is not reset when the hero drops back.
		if(heroPosition == 1){

			if(retoConstant == 2){
				MiniJuegos.Stat("unlock_constante",1);
				Debug.Log("RETO Constante ");
			}
			retoConstant++;
		}
	}


	void iniciPianos(){
		posicioInici = heroPosition;
	}

	void logroPianos(){
		// A lower number than the place saved by iniciPianos means the hero gained places since
		// then.
		if(posicioInici > heroPosition){
			MiniJuegos.Stat("unlock_sin_espacio",1);
			Debug.Log("RETO logroPianos LOGRADO "+heroPosition);
		}
	}

	void accidenteSuave(){
		posicioAccident = heroPosition;
		Debug.Log("RETO accidenteSuave "+posicioAccident);
	}

	void comprovarCondicionesReto(){
		posicioPostAccident = heroPosition;
		// Marks a later win as against the odds when the hero was 5th or worse at the accident and
		// exactly 7th afterwards; FinJugar checks this only on a first-place finish.
		if(posicioPostAccident == 7 && posicioAccident >= 5){
			//comprobar condiciones logro
			Debug.Log("RETO OPCIONES ADEQUADAS CONTRAPRONOSTICO "+"posFi "+posicioPostAccident+" posicioAccident  "+posicioAccident);
			contraPronosticoOps = true;
		}
	}

	void initFotoFinish(){
		posicioinitFinish = heroPosition;
		Debug.Log ("RETO FOTOFINISH COMPROVER ");
	}

	void FotoFinish(){
		if(posicioFinal == 1){
			// The stat unlocks only when the hero was behind at initFotoFinish. If that was never
			// called, posicioinitFinish is 0 and nothing unlocks.
			if(posicioFinal < posicioinitFinish){
				MiniJuegos.Stat("unlock_foto_finish",1);Debug.Log("RETO FOTOFINISH LOGRADO posicioinitFinish"+posicioinitFinish);
			}else{
				Debug.Log("RETO FOTOFINISH NO LOGRADO");
			}
		}
	}

	void voltesActuals(int numLaps){
		voltes	= numLaps;
		Debug.Log("VOLTA!!! "+voltes);
	}
}
