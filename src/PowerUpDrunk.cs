/*
 * Fires a pooled DrunkObstacleAI on the user's spline. Its Fire override sets the same values as
 * the base class: speed 1.8 times the allowed maximum, so a maximum of 20 gives 36, and a start
 * 0.2 times the user's speed ahead of the user.
 */
using UnityEngine;

public class PowerUpDrunk : PowerUpProjectile 
{		
    public override void Use(PlayerLogic user)
    {
        GameObject obj = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name, false);
        projectileToFire = obj.GetComponent<DrunkObstacleAI>();
        Fire(user);
        projectileToFire.MyCreator = user;
    }
    
    protected override void Fire(PlayerLogic user)
    {
        projectileToFire.transform.rotation = user.transform.rotation;
        projectileToFire.myTrack = user.characterLogic.MyTrack;
        projectileToFire.spline = user.characterLogic.MySpline;
        projectileToFire.objectSpeed = GameLogic.Instance.maximumSpeedAllowed * 1.8f;
        projectileToFire.position = user.characterLogic.MySplinePos + user.characterLogic.MySpeed * 0.2f;
        projectileToFire.endPosition = user.characterLogic.MySpline.Length;
        projectileToFire.timeout = duration;
        projectileToFire.canHitCreator = false;
        projectileToFire.Invoke("SetHitCreator",2.0f);
        projectileToFire.Init();
    }
}
