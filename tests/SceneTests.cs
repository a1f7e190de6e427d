/*
 * Each test resets the static engine state, adds one script on its own object and runs a single
 * frame, so that script's Start, Update and LateUpdate each run once. All tests share static
 * state: the object list, the behaviours, PlayerPrefs and the level asked for. For that reason,
 * the assembly attribute turns off parallel test runs.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
	static T Run<T>(string name) where T : MonoBehaviour, new()
	{
		T script = new GameObject(name).AddComponent<T>();
		PlayerLoop.Frame(0.02f);
		return script;
	}

	[Fact]
	public void StartSceneResetsTheSettingsAndOpensHome()
	{
		PlayerLoop.Reset();
		foreach (string key in new[] { GameSettings.IS_FINAL, GameSettings.SOUND, GameSettings.SELECTED_VEHICLE, GameSettings.SELECTED_PERS })
			PlayerPrefs.SetInt(key, 5);
		Run<StartConfig>("Start");
		Assert.Equal(new[] { 0, 1, 0, 0 }, new[] { PlayerPrefs.GetInt(GameSettings.IS_FINAL), PlayerPrefs.GetInt(GameSettings.SOUND),
			PlayerPrefs.GetInt(GameSettings.SELECTED_VEHICLE), PlayerPrefs.GetInt(GameSettings.SELECTED_PERS) });
		Assert.Equal("home", Application.levelAsked);
	}

	[Fact]
	public void LoaderOpensTheSavedCircuitOrCircuit0()
	{
		PlayerLoop.Reset();
		Run<LevelLoaderManager>("Loader");
		Assert.Equal("Circuit0", Application.levelAsked);
		// The reset clears PlayerPrefs, so in the first run GetInt gives 0 for the missing key,
		// which leads to "Circuit0".
		PlayerLoop.Reset();
		PlayerPrefs.SetInt(GameSettings.CIRCUIT_SELECTED, 3);
		Run<LevelLoaderManager>("Loader");
		Assert.Equal("Circuit3", Application.levelAsked);
	}

	[Fact]
	public void RacePathNumbersItsWaypointsInChildOrder()
	{
		PlayerLoop.Reset();
		GameObject path = new GameObject("Path");
		foreach (string name in new[] { "b", "a", "c" }) new GameObject(name).transform.parent = path.transform;
		// The path is added after its children are parented, so its Start sees all three and
		// renames them 1 to 3 in child order.
		path.AddComponent<RacePath>();
		PlayerLoop.Frame(0.02f);
		string names = "";
		foreach (Transform child in path.transform) names += child.name;
		Assert.Equal("123", names);
	}

	[Fact]
	public void SnowStaysSevenUnitsAboveItsMovingTarget()
	{
		PlayerLoop.Reset();
		Transform car = new GameObject("Car").transform;
		new GameObject("Snow").AddComponent<SnowFollow>().target = car;
		foreach (Vector3 at in new[] { new Vector3(1, 2, 3), new Vector3(-4, 0, 9) })
		{
			car.position = at;
			// The snow should follow each move within the same frame.
			PlayerLoop.Frame(0.02f);
			Vector3 snow = GameObject.Find("Snow").transform.position;
			Assert.Equal(new[] { at.x, at.y + 7, at.z }, new[] { snow.x, snow.y, snow.z });
		}
	}
}
