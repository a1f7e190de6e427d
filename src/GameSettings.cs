/// <summary>
/// The PlayerPrefs keys of the game's saved settings.
/// </summary>
public class GameSettings
{
	public const string CIRCUIT_SELECTED = "CIRCUIT_SELECTED";
	public const string IS_FINAL = "IS_FINAL";
	public const string SOUND = "SOUND";
	public const string SELECTED_VEHICLE = "SELECTED_VEHICLE";
	public const string SELECTED_PERS = "SELECTED_PERS";
}
