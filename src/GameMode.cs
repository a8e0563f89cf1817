/// <summary>
/// Selects one of three race modes.
/// </summary>
public enum GameMode {
	ArcadeRace,
	Elimination,
	TimeAttack
}
