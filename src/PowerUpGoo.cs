using UnityEngine;

/// <summary>
/// Fires a pooled SlowingObstacleAI through the inherited Fire and credits it to the user.
/// </summary>
public class PowerUpGoo : PowerUpProjectile 
{	
    public override void Use(PlayerLogic user)
    {
        GameObject obj = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name, false);
        projectileToFire = obj.GetComponent<SlowingObstacleAI>();
        Fire(user);
        projectileToFire.MyCreator = user;
    }
}
