/// <summary>
/// Animation calls by name: a weapon hit, bumps from four sides, a win, a loss, and left and right
/// turns.
/// </summary>
public enum AnimationCalls {
	HitWeapon,
	BumpLeft,
	BumpRight,
	BumpFront,
	BumpBack,
	Win,
	Loss,
	TurnLeft,
	TurnRight
}
