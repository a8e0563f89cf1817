/*
 * Takes the pooled object named after ProjectilePrefab, fires it with the user set as creator,
 * then equips the missile power at index 0.
 */
using UnityEngine;

public class PowerUpTwinMissiles : PowerUpProjectile {
	public PowerUpMissile missile;

	public override void Use (PlayerLogic user) {
		GameObject wp = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name,false);
		projectileToFire = wp.GetComponent<ExplodableObstacleAI>(); 
		Fire(user);
		projectileToFire.MyCreator = user;
		user.EquipPower(0, missile);
	}
}
