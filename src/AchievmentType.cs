/// <summary>
/// Names the kinds of achievement condition, from race results to bomb-box events.
/// </summary>
public enum AchievmentType {
	Participate,
	Win,
	Loss,
	Position,
	Use,
	CollectBox,
	CollectBombBox,
	HitWithBombBox,
	DamagedByBombBox
}
