/*
 * Each test clears the shared static state, then builds a six-waypoint circuit whose seven cars
 * all have speed 0, so Step never moves them on its own. Run steps 0.02 s frames. Drive puts a car
 * on each given waypoint, firing its trigger, and runs one frame after each. Most tests first run
 * 5 s, which covers the four countdown sprites and Go.
 */
using UnityEngine;
using Xunit;

/// <summary>Races on the example's circuit of six waypoints, whose cars move only where a test drives them.</summary>
public class RaceTests
{
	Circuit c;
	RacerPosition hero;

	public RaceTests()
	{
		PlayerLoop.Reset();
		MiniJuegos.stats.Clear();
		c = new Circuit(6, 0, 0, 0, 0, 0, 0, 0);
		hero = c.cars[0];
	}

	void Run(float seconds)
	{
		// Runs about seconds × 50 frames; a float count such as 0.4 × 50 can give one more.
		for (int i = 0; i < seconds * 50; i++) c.Step(0.02f);
	}

	void Drive(int car, params int[] waypoints)
	{
		// The frame after each pass lets the scripts react before the car reaches the next
		// waypoint.
		foreach (int w in waypoints) { c.Pass(c.cars[car], w); c.Step(0.02f); }
	}

	void Lap(int car = 0)
	{
		// Goes through waypoints 0 to 5 and back to 0, which closes the lap.
		Drive(car, 0, 1, 2, 3, 4, 5, 0);
	}

	// Puts place - 1 rivals a lap ahead, and lets CheckPosition see it.
	void Place(int place)
	{
		for (int i = 1; i < c.cars.Length; i++) c.cars[i].laps = i < place ? 9 : 0;
		Run(0.4f);
	}

	static bool Held(RacerPosition car)
	{
		// An AI car counts as held when its driver is inactive and its brake is fully on; the hero
		// counts as held when it reads no user input.
		return car.iscomputer ? !car.aiDriveControl.active && car.aiMotorMapping.brakeInput == 1 : !car.carControl.readUserInput;
	}

	[Fact]
	public void CountdownHoldsEveryCarAndTheTimerThenGoReleasesThem()
	{
		foreach (string number in new[] { "3_cuenta", "2_cuenta", "1_cuenta", "Go" })
		{
			Run(1);
			Assert.Equal(number, Circuit.Shown("Cuentatras"));
			Assert.All(c.cars, car => Assert.True(Held(car)));
			Assert.Equal(0f, c.game.Timer);
			Assert.False(c.game.camScript.enabled);
		}
		Run(1);
		Assert.All(c.cars, car => Assert.False(Held(car)));
		Assert.True(c.game.camScript.enabled);
		Assert.True(c.game.Timer > 0);
	}

	[Fact]
	public void TimerShowsTheWholeSecondsElapsed()
	{
		Run(5);
		// At 65.4 s, for example, the HUD should show minutes "01", seconds "05" and milliseconds
		// within 2 of 400. This tolerance covers float error and the 0.02 s frame step.
		foreach (float at in new[] { 0.6f, 59.6f, 65.4f })
		{
			while (c.game.Timer < at - 0.01f) c.Step(0.02f);
			Assert.Equal(at < 60 ? "00" : "01", Circuit.Text("TextMin"));
			Assert.Equal(((int)at % 60).ToString("00"), Circuit.Text("TextSec"));
			Assert.InRange(int.Parse(Circuit.Text("TextMil")), (int)(at % 1 * 1000) - 2, (int)(at % 1 * 1000) + 2);
		}
	}

	[Fact]
	public void PositionSpriteCountsTheRivalsAhead()
	{
		Run(5);
		Drive(0, 0, 1, 2);
		Drive(1, 0, 1);
		Run(0.4f);
		Assert.Equal("1", Circuit.Shown("PositionSprite"));
		Drive(1, 2, 3);
		Run(0.4f);
		Assert.Equal("2", Circuit.Shown("PositionSprite"));
		Lap(2);
		Run(0.4f);
		Assert.Equal("3", Circuit.Shown("PositionSprite"));
	}

	[Fact]
	public void CtrlSwitchesTheCameraCloseAndBack()
	{
		Run(5);
		CamSmoothFollow cam = c.game.camScript;
		// The close view is checked only after a few more frames, but the return to 7 and 3 is
		// checked right after the RightControl frame.
		Assert.Equal((7f, 3f), (cam.distance, cam.height));
		c.Step(0.02f, KeyCode.LeftControl);
		Run(0.1f);
		Assert.Equal((0.4f, 1.5f), (cam.distance, cam.height));
		c.Step(0.02f, KeyCode.RightControl);
		Assert.Equal((7f, 3f), (cam.distance, cam.height));
	}

	[Fact]
	public void ForwardLapsAreCountedAndTheHerosReachesInGame()
	{
		Run(5);
		Lap(0);
		Lap(1);
		// Each car's lap is counted on its own RacerPosition, but only the hero's reaches InGame:
		// RacerHUD sends laps + 1, so one lap done gives lap 2.
		Assert.Equal((1, 1), (hero.laps, c.cars[1].laps));
		Assert.Equal(2, c.game.voltes);
	}

	[Fact]
	public void DrivingBackFlagsTheHeroUntilItDrivesForwardsAgain()
	{
		Run(5);
		Renderer sign = GameObject.Find("WrongWaySprite").GetComponent<Renderer>();
		Drive(0, 0, 1, 2);
		Assert.False(sign.enabled);
		// Passing waypoint 1 after 2 is driving backwards.
		Drive(0, 1);
		Assert.True(hero.isWrongDirection && sign.enabled);
		Assert.Equal(0f, hero.totalPercent);
		// Going back through 0, 5 and 0 restores forward driving without counting a lap.
		Drive(0, 0, 5, 0);
		Assert.Equal(0, hero.laps);
		Assert.False(hero.isWrongDirection || sign.enabled);
		Lap();
		Assert.Equal(1, hero.laps);
	}

	[Theory]
	[InlineData(1, "Win")]
	[InlineData(3, "Lose")]
	public void TheLastLapEndsTheRaceAndShowsTheResult(int place, string clip)
	{
		Run(5);
		Place(place);
		// The third lap ends the race: the car's driving clip stops and the character plays Win or
		// Lose.
		Lap(); Lap(); Lap();
		Assert.Null(hero.animation.playing);
		Assert.Equal(clip, c.game.pers.animation.playing);
		float timer = c.game.Timer;
		GUIText result = GameObject.Find("Controller").GetComponent<GUIText>();
		// For about 3 s after the finish, the timer stays frozen and no result is shown yet.
		Run(2.9f);
		Assert.Equal(timer, c.game.Timer);
		Assert.Null(result.text);
		Run(0.2f);
		Assert.Equal(place + "º  " + Circuit.Text("TextMin") + "' " + Circuit.Text("TextSec") + "'' " + Circuit.Text("TextMil"), result.text);
	}

	// Each step is a place to put the hero in, a lap, or a message that a trigger zone sends the GameManager.
	[Theory]
	[InlineData("unlock_constante", "1 lap lap lap", true)]
	[InlineData("unlock_constante", "1 lap 2 lap 1 lap", false)]
	[InlineData("unlock_sin_espacio", "3 iniciPianos 2 logroPianos", true)]
	[InlineData("unlock_sin_espacio", "2 iniciPianos 3 logroPianos", false)]
	[InlineData("unlock_vs_pronostico", "5 accidenteSuave 7 comprovarCondicionesReto 1 lap lap lap", true)]
	[InlineData("unlock_vs_pronostico", "4 accidenteSuave 7 comprovarCondicionesReto 1 lap lap lap", false)]
	[InlineData("unlock_foto_finish", "2 initFotoFinish 1 lap lap lap", true)]
	[InlineData("unlock_foto_finish", "1 initFotoFinish 1 lap lap lap", false)]
	public void AchievementUnlocksOnlyWhenItsConditionHolds(string stat, string steps, bool unlocked)
	{
		Run(5);
		foreach (string step in steps.Split(' '))
		{
			int place;
			if (int.TryParse(step, out place)) Place(place);
			else if (step == "lap") Lap();
			else c.game.SendMessage(step);
		}
		int value;
		// A stat counts as unlocked only when it was sent with the value 1.
		Assert.Equal(unlocked, MiniJuegos.stats.TryGetValue(stat, out value) && value == 1);
	}
}
