/// <summary>
/// Names the six game modes, from Robbery through Walk.
/// </summary>
public enum GameMode
{
	Robbery,
	Defend,
	Attack,
	Survival,
	Endless,
	Walk
}
