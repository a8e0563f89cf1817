/*
 * Fires a pooled NukeObstacleAI through the inherited Fire. The creator is set only after Fire has
 * already called Init.
 */
using UnityEngine;

public class PowerUpAtomicBomb : PowerUpProjectile 
{	

    public override void Use(PlayerLogic user)
    {
        GameObject obj = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name, false);
        projectileToFire = obj.GetComponent<NukeObstacleAI>();
        Fire(user);
        projectileToFire.MyCreator = user;
    }
}
