/// <summary>
/// Shared constants: tag strings compared against collider tags (Forcer and ForcerX read
/// TAG_VEHICLE), scene names including "Loading", "MainMenu" and the LEVE_SUFFIX "Level", a level
/// count of 21, a play count of 4, and sound clip names. SFX_RUNNING and SFX_REVERSE name the same
/// clip, "engine_loop".
/// </summary>
public static class Constants {
	#region Tags

	public const string TAG_GOAL = "GOAL";
	public const string TAG_OBSTACLE = "OBSTACLE";
	public const string TAG_VEHICLE = "VEHICLE";

	public const string TAG_LOADING = "LOADING";
	public const string TAG_ROTATING = "ROTATING";

	#endregion

	#region Level Naming

	public const string LEVEL_LOADING = "Loading";
	public const string LEVE_SUFFIX = "Level";
	public const string LEVEL_MAIN_MENU = "MainMenu";
	public const string LEVEL_MAP_CONTAIN = "MapContain";

	public const int LEVEL_COUNT = 21;

	#endregion

	#region Play Counters

	public const int PLAY_COUNT = 4;

	#endregion

	#region SFX Clips

	public const string SFX_VICTORY = "sfx_cheering";
	public const string SFX_RUNNING = "engine_loop";
	public const string SFX_CRASH = "crash";
	public const string SFX_BRAKES = "brakes";
	public const string SFX_ENGINE_START = "sfx_engineStart";
	public const string SFX_REVERSE = "engine_loop";

	#endregion
}
