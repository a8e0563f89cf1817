/// <summary>
/// Kinds of power-up, with Null as the first value.
/// </summary>
public enum PowerUpType {
	Null,
	Rocket,
	TacticalMine,
	LuckyCharm,
	Boost,
	Special,
	SpecialBallistic,
	ShieldActive,
	MovingMine
}
