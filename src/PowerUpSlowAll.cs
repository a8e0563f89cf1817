using UnityEngine;

/// <summary>
/// Slows every other PlayerLogic for duration seconds. If the slowed player is the local player,
/// the camera's hourglass vision runs for the same time. The pick weight uses 0–49 instead of the
/// base 0–99.
/// </summary>
public class PowerUpSlowAll : PowerUp {
    public override void Use(PlayerLogic user)
    {
        PlayerLogic[] players = FindObjectsOfType<PlayerLogic>();
        foreach (PlayerLogic player in players)
        {
            if (player != user)
            {
                player.characterLogic.Slow(duration);
                if (player == GameLogic.Instance.ThePlayer)
                    Singleton<SkateCamera>.instance.HourglassVisionOn(duration);
            }

        }
    }

    public override float GetPicked(int idx)
    {
        return UnityEngine.Random.Range(0, 50) + Singleton<CustomizationManager>.instance.GetCharacter(idx).GetWeaponUpgrade(TypeOfPowerup).currentRank*2;
    }

	public override void Upgrade(PlayerLogic user)
	{
	    base.Upgrade(user);
	}
}
