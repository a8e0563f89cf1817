/// <summary>
/// Menu sound cues: moving forward or back, a reward and a purchase.
/// </summary>
public enum MenuSFXCall {
	Forward,
	Backwards,
	Reward,
	Purchase
}
