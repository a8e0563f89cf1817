/*
 * Gives every PlayerLogic in the scene except the user a timed bomb built from bombPrefab. Each
 * bomb explodes after timetoblow seconds and is credited to the user.
 */
using UnityEngine;

public class PowerUpBombAll : PowerUp {
    public GameObject bombPrefab;
    public float timetoblow = 3f;

    public override void Use(PlayerLogic user)
    {
        user.soundController.PlayOver(Sounds.BombAll);
        PlayerLogic[] players = FindObjectsOfType<PlayerLogic>();
        foreach(PlayerLogic player in players)
        {
            if (player != user)
            {
                TimeBomb bomb = player.EquipTimedBomb(bombPrefab);
                bomb.timeToBlow = timetoblow;
                bomb.creator = user;
            }
        }
    }

    /// <summary>
    /// Draws from 0–49 instead of the base 0–99, which lowers this power's weight.
    /// </summary>
    public override float GetPicked(int idx)
    {
        return UnityEngine.Random.Range(0, 50) + Singleton<CustomizationManager>.instance.GetCharacter(idx).GetWeaponUpgrade(TypeOfPowerup).currentRank*2;
    }

	public override void Upgrade(PlayerLogic user)
	{
	    base.Upgrade(user);
	}
}
