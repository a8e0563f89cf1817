/*
 * Variant of PowerupMine that spawns the mine at the user's own position and gives it a path
 * across the track, from the left edge spline to the right edge spline. Its speed comes from
 * MovSpeed. Use calls Upgrade first, so any weapon bonus is already in MovSpeed when objectSpeed
 * is set.
 */
using UnityEngine;

///<summary>
///Lays mines on the ground that move left then right.
///</summary>
public class PowerupSMine : PowerupMine{
    public float MovSpeed = 5;

    public override void Use(PlayerLogic user) {
        Upgrade(user);
        GameObject mine = ObjectPool.instance.GetObjectForType(MinePrefab.name,false);
        Vector3 mineLanding = user.transform.position;
        //spawn the mine at the player's position
        mine.transform.rotation = user.transform.rotation;
        mine.transform.position = mineLanding;
        user.characterLogic.MyTrack.MountOnSpline(user.characterLogic.MySpline, mine);

        //set the mine settings so that it moves back and forth
        ExplodableObstacleAI mineRef = mine.GetComponent<ExplodableObstacleAI>();
        float usrPos = user.characterLogic.MySplinePos;
        // v1 and v2 are the points on mainTrackLeft and mainTrackRight closest to the landing
        // spot, so the two ends span the track's width at the player.
        mineRef.v1 = user.characterLogic.MyTrack.mainTrackLeft.GetPositionOnSpline(user.characterLogic.MyTrack.mainTrackLeft.GetClosestPointParam(mineLanding, 6, 0f, 1f, 0.01f));
        mineRef.v2 = user.characterLogic.MyTrack.mainTrackRight.GetPositionOnSpline(user.characterLogic.MyTrack.mainTrackRight.GetClosestPointParam(mineLanding, 6, 0f, 1f, 0.01f));
        mineRef.myTrack = user.characterLogic.MyTrack;
        mineRef.spline = user.characterLogic.MySpline;
        // The mine starts 3 units behind the user's spline position, further back than
        // PowerupMine's 1.
        mineRef.position = usrPos - 3f;
        mineRef.objectSpeed = MovSpeed;
        mineRef.timeout = this.duration;
        mineRef.MyCreator = user;
        mineRef.canHitCreator = false;
        mineRef.Invoke("SetHitCreator", 2.0f);
        mineRef.Init();
    }

    public override void Upgrade(PlayerLogic user) {
        // Raises MovSpeed once by the weapon effectiveness as a percentage, for example 20 turns 5
        // into 6. The upgraded flag stops repeated Use calls from compounding the bonus.
        if (!upgraded)
            MovSpeed += MovSpeed * (CustomizationManager.instance.GetCharacter(user.playerId).GetWeaponUpgrade(TypeOfPowerup).GetWeaponEffectiveness()/100f);
        upgraded = true;
    }
}
