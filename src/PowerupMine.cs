/*
 * Takes a pooled mine, mounts it on the user's current spline and sets up its ExplodableObstacleAI
 * to sit just behind the user until the power-up's duration runs out. The mine keeps track of its
 * creator and starts unable to hit them.
 */
using UnityEngine;

///<summary>
///Creates a mine to stop other players
///</summary>
public class PowerupMine : PowerUp {
    public GameObject MinePrefab;

    public override void Use(PlayerLogic user) {
        GameObject mine = ObjectPool.instance.GetObjectForType(MinePrefab.name, false);
        // forward * -3 puts the landing point 3 units behind the user; v1 and v2 both get this
        // same point, so both ends coincide.
        Vector3 mineLanding = user.transform.position + user.transform.forward * -3f;
        mine.transform.rotation = user.transform.rotation;
        user.characterLogic.MyTrack.MountOnSpline(user.characterLogic.MySpline, mine);
        ExplodableObstacleAI mineRef = mine.GetComponent<ExplodableObstacleAI>();
        float usrPos = user.characterLogic.MySplinePos;
        mineRef.v1 = mineLanding;
        mineRef.v2 = mineLanding;
        mineRef.myTrack = user.characterLogic.MyTrack;
        mineRef.spline = user.characterLogic.MySpline;
        // The start is one unit behind the user's spline position, and the end is two units past
        // the spline's length.
        mineRef.position = usrPos - 1f;
        mineRef.endPosition = user.characterLogic.MySpline.Length + 2f;
        mineRef.timeout = this.duration;
        mineRef.MyCreator = user;
        mineRef.canHitCreator = false;
        // Invoke finds SetHitCreator by its name at run time, so the string must match a method on
        // ExplodableObstacleAI; it runs 2 seconds after laying.
        mineRef.Invoke("SetHitCreator", 2.0f);
        mineRef.Init();
    }

    public override void Upgrade(PlayerLogic user) {
        base.Upgrade(user);
    }
}
