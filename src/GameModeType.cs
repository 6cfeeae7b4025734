/// <summary>
/// Game modes, numbered 0 to 2: scenario, tutorial and event.
/// </summary>
public enum GameModeType
{
	SCENARIO,
	TUTORIAL,
	EVENT
}
