/*
 * Fires a pooled WarpObstacleAI projectile for the user and marks it so it cannot hit the player
 * who launched it.
 */
using UnityEngine;

public class PowerUpWarp : PowerUpProjectile {

	public override void Use (PlayerLogic user) { 

		GameObject wp = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name,false); 
		projectileToFire = wp.GetComponent<WarpObstacleAI>();
		Fire(user);
		projectileToFire.canHitCreator = false;
		projectileToFire.MyCreator = user;
	}
}
