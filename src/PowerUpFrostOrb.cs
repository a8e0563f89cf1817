/*
 * Fires three pooled projectiles, one on each of the startup track's centre, left and right
 * splines, whichever spline the user is on. projectileToFire is reused, so each fetch must be
 * followed by its own Fire before the next fetch.
 */
using UnityEngine;

public class PowerUpFrostOrb : PowerUp {
    public GameObject ProjectilePrefab;
    protected ObstacleAI projectileToFire;

    public override void Use(PlayerLogic user)
    {
        GameObject obj = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name, false);
        projectileToFire = obj.GetComponent<ObstacleAI>();
        Fire(user, GameLogic.Instance.startupTrack.mainTrackCenter);
        obj = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name, false);
        projectileToFire = obj.GetComponent<ObstacleAI>();
        Fire(user, GameLogic.Instance.startupTrack.mainTrackLeft);
        obj = ObjectPool.instance.GetObjectForType(ProjectilePrefab.name, false);
        projectileToFire = obj.GetComponent<ObstacleAI>();
        Fire(user, GameLogic.Instance.startupTrack.mainTrackRight);
    }


    public override void Upgrade(PlayerLogic user)
    {
        base.Upgrade(user);
    }

    /// <summary>
    /// The start position comes from the user's position on its own spline, even when s is a
    /// different lane. The end is the length of s. The creator cannot be hit for the first 2
    /// seconds.
    /// </summary>
    protected void Fire(PlayerLogic user, Spline s)
    {
        projectileToFire.transform.rotation = user.transform.rotation;
        projectileToFire.myTrack = user.characterLogic.MyTrack;
        projectileToFire.spline = s;

        projectileToFire.objectSpeed = GameLogic.Instance.maximumSpeedAllowed * 1.8f;
        projectileToFire.position = user.characterLogic.MySplinePos + user.characterLogic.MySpeed * 0.2f;
        projectileToFire.endPosition = s.Length;
        projectileToFire.timeout = duration;
        projectileToFire.MyCreator = user;
        projectileToFire.canHitCreator = false;
        projectileToFire.Invoke("SetHitCreator", 2.0f);
        projectileToFire.Init();
    }
}
